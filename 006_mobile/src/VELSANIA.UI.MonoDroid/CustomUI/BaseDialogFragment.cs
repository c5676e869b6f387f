/*
 * Serves as the base for dialog fragments whose title and button captions arrive either as literal
 * strings or as string resource ids. These values are read from the arguments bundle on first
 * creation and from the saved state after recreation. Dismiss calls made while no activity is
 * attached are recorded and replayed in OnStart. Objects that cannot go into a bundle are kept in
 * a per-instance FragmentsManagedDataManager, and that manager is parked by id in a static manager
 * shared by all instances; the id is written on save, reclaimed in OnCreate and released on
 * dismissal. RunOnUiThread runs work directly on the thread that ran OnCreate, or posts it there.
 */
using System;
using System.Linq;
using System.Text;

using Android.OS;
using Android.Views;
using Android.Content;
using Android.Support.V4.App;
using Java.Lang;
using Common.Util;
using VELSANIA.UI.Main;

namespace VELSANIA.UI
{
    public abstract class BaseDialogFragment : DialogFragment
    {
        public EventHandler<DialogClickEventArgs> PositiveButtonEventHandler { get; set; }
        public EventHandler<DialogClickEventArgs> NegativeButtonEventHandler { get; set; }
        public EventHandler<DialogClickEventArgs> NeutralButtonEventHandler { get; set; }
        public EventHandler<DialogDismissEventArgs> DismissedEventHandler { get; set; }
        /// <summary>
        /// OnDismiss raises this event first and then the DismissedEventHandler property.
        /// </summary>
        public event EventHandler<DialogDismissEventArgs> Dismissed;

        protected static readonly string PARAMS_TITLE_RES_ID = "TitleResId";
        /// <summary>
        /// For every caption the literal string field takes precedence over its resource id field,
        /// and -1 in an id field means no resource was given.
        /// </summary>
        protected int mTitleResId;
        protected static readonly string PARAMS_TITLE = "Title";
        protected string mTitle;
		protected static readonly string PARAMS_TITLE_IMAGE_RES = "TitleImageRes";
		/// <summary>
		/// No factory method here writes this key, so it stays -1 unless a caller puts
		/// TitleImageRes into the arguments itself.
		/// </summary>
		protected int mTitleImageResource;
        protected static readonly string PARAMS_POSITIVE_BUTTON_TEXT_RES_ID = "PositiveButtonTextResId";
        protected int mPositiveButtonTextResId;
        protected static readonly string PARAMS_POSITIVE_BUTTON_TEXT = "PositiveButtonText";
        protected string mPositiveButtonText;
        protected static readonly string PARAMS_NEGATIVE_BUTTON_TEXT_RES_ID = "NegativeButtonTextResId";
        protected int mNegativeButtonTextResId;
        protected static readonly string PARAMS_NEGATIVE_BUTTON_TEXT = "NegativeButtonText";
        protected string mNegativeButtonText;
        protected static readonly string PARAMS_NEUTRAL_BUTTON_TEXT_RES_ID = "NeutralButtonTextResId";
        protected int mNeutralButtonTextResId;
        protected static readonly string PARAMS_NEUTRAL_BUTTON_TEXT = "NeutralButtonText";
        protected string mNeutralButtonText;
        protected bool AllowStateLoss { get; set; }
        /// <summary>
        /// ShouldDismiss records a dismiss requested while detached, and AllowStateLoss records
        /// which dismiss variant OnStart should replay.
        /// </summary>
        protected bool ShouldDismiss { get; set; }

        /// <summary>
        /// Captured in OnCreate. Until then it is null, so RunOnUiThread posts every action to the
        /// handler.
        /// </summary>
        private System.Threading.Thread mUiThread;
        private FragmentsManagedDataManager mFragmentsManagedDataManager;
        /// <summary>
        /// Created lazily and named after the Java class's simple name. After recreation OnCreate
        /// replaces it with the instance restored from the static manager.
        /// </summary>
        public FragmentsManagedDataManager FragmentsManagedDataManager
        {
            get
            {
                if (mFragmentsManagedDataManager == null)
                {
                    mFragmentsManagedDataManager = new FragmentsManagedDataManager(Class.SimpleName);
                }
                return mFragmentsManagedDataManager;
            }
            set
            {
                if (mFragmentsManagedDataManager != value)
                {
                    mFragmentsManagedDataManager = value;
                }
            }
        }

        /// <summary>
        /// Id under which this instance's manager is held in sFragmentsManagedDataManager. It is 0
        /// before the first save, and only positive ids count as saved.
        /// </summary>
        private int FragmentsManagedDataManagerSavedId { get; set; }

        /// <summary>
        /// Being static, it outlives individual fragment instances and holds each instance's
        /// manager between save and restore.
        /// </summary>
        private static FragmentsManagedDataManager sFragmentsManagedDataManager = new FragmentsManagedDataManager("SFDMD");

        public static Bundle CreateDialogArgument(string titleText, string positiveButtonText, string negativeButtonText)
        {
            // The string and resource-id variants write different keys, so one bundle can carry
            // both; the getters then prefer the string.
            return AppendDialogArgument(new Bundle(), titleText, positiveButtonText, negativeButtonText, null);
        }

        public static Bundle CreateDialogArgument(int titleTextResId, int positiveButtonTextResId, int negativeButtonTextResId)
        {
            return AppendDialogArgument(new Bundle(), titleTextResId, positiveButtonTextResId, negativeButtonTextResId, -1);
        }

        /// <summary>
        /// A null neutral text is stored as a null string, which the getters treat as absent before
        /// falling back to the resource id.
        /// </summary>
        public static Bundle AppendDialogArgument(Bundle bundle, string titleText, string positiveButtonText, string negativeButtonText, string neutralText = null)
        {
            bundle.PutString(PARAMS_TITLE, titleText);
            bundle.PutString(PARAMS_POSITIVE_BUTTON_TEXT, positiveButtonText);
            bundle.PutString(PARAMS_NEGATIVE_BUTTON_TEXT, negativeButtonText);
            bundle.PutString(PARAMS_NEUTRAL_BUTTON_TEXT, neutralText);
            return bundle;
        }

        public static Bundle AppendDialogArgument(Bundle bundle, int titleTextResId, int positiveButtonTextResId, int negativeButtonTextResId, int neutralTextResId = -1)
        {
            bundle.PutInt(PARAMS_TITLE_RES_ID, titleTextResId);
            bundle.PutInt(PARAMS_POSITIVE_BUTTON_TEXT_RES_ID, positiveButtonTextResId);
            bundle.PutInt(PARAMS_NEGATIVE_BUTTON_TEXT_RES_ID, negativeButtonTextResId);
            bundle.PutInt(PARAMS_NEUTRAL_BUTTON_TEXT_RES_ID, neutralTextResId);
            return bundle;
        }

        /// <summary>
        /// Handler() binds to the looper of the thread constructing the fragment, and posted
        /// actions run there.
        /// </summary>
        private Handler mHandler = new Handler();

        public BaseDialogFragment()
        {
            AllowStateLoss = false;
            ShouldDismiss = false;
            mTitleResId = -1;
            mTitle = null;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            D.LogD("*************** OnCreate : {0}:{1}", Class.Name, this);
            base.OnCreate(savedInstanceState);

            mUiThread = System.Threading.Thread.CurrentThread;

            // After recreation every value comes from the saved state and the arguments are not
            // read. The manager is restored first, so subclasses must call base.OnCreate before
            // restoring their own managed objects; otherwise the lazy getter would build an empty
            // manager.
            if (savedInstanceState != null)
            {
                FragmentsManagedDataManagerSavedId = savedInstanceState.GetInt("FragmentsManagedDataManagerSavedId");
                FragmentsManagedDataManager = (FragmentsManagedDataManager)RestoreManagedData(sFragmentsManagedDataManager, savedInstanceState, FragmentsManagedDataManagerSavedId);
                // This read has no -1 default because OnSaveInstanceState always writes the key.
                mTitleResId = savedInstanceState.GetInt(PARAMS_TITLE_RES_ID);
                mTitle = savedInstanceState.GetString(PARAMS_TITLE);
				mTitleImageResource = savedInstanceState.GetInt(PARAMS_TITLE_IMAGE_RES, -1);
				mPositiveButtonTextResId = savedInstanceState.GetInt(PARAMS_POSITIVE_BUTTON_TEXT_RES_ID, -1);
                mPositiveButtonText = savedInstanceState.GetString(PARAMS_POSITIVE_BUTTON_TEXT);
                mNegativeButtonTextResId = savedInstanceState.GetInt(PARAMS_NEGATIVE_BUTTON_TEXT_RES_ID, -1);
                mNegativeButtonText = savedInstanceState.GetString(PARAMS_NEGATIVE_BUTTON_TEXT);
                mNeutralButtonTextResId = savedInstanceState.GetInt(PARAMS_NEUTRAL_BUTTON_TEXT_RES_ID, -1);
                mNeutralButtonText = savedInstanceState.GetString(PARAMS_NEUTRAL_BUTTON_TEXT);
            }
            else
            {
                if (Arguments != null)
                {
                    mTitleResId = Arguments.GetInt(PARAMS_TITLE_RES_ID, -1);
                    mTitle = Arguments.GetString(PARAMS_TITLE);
					mTitleImageResource = Arguments.GetInt(PARAMS_TITLE_IMAGE_RES, -1);
					mPositiveButtonTextResId = Arguments.GetInt(PARAMS_POSITIVE_BUTTON_TEXT_RES_ID, -1);
                    mPositiveButtonText = Arguments.GetString(PARAMS_POSITIVE_BUTTON_TEXT);
                    mNegativeButtonTextResId = Arguments.GetInt(PARAMS_NEGATIVE_BUTTON_TEXT_RES_ID, -1);
                    mNegativeButtonText = Arguments.GetString(PARAMS_NEGATIVE_BUTTON_TEXT);
                    mNeutralButtonTextResId = Arguments.GetInt(PARAMS_NEUTRAL_BUTTON_TEXT_RES_ID, -1);
                    mNeutralButtonText = Arguments.GetString(PARAMS_NEUTRAL_BUTTON_TEXT);
                }
            }

            // to avoid a framework bug on Froyo that causes no callback
            // to be invoked on dismissal if a fragment is a non-dialog
            // fragment.
            // http://code.google.com/p/android/issues/detail?id=17423
            RetainInstance = true;
        }

        public override void OnDestroy()
        {
            D.LogD("*************** OnDestroy : {0}:{1}", Class.Name, this);
            base.OnDestroy();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            D.LogD("*************** OnSaveInstanceState : {0}:{1}", Class.Name, this);
            base.OnSaveInstanceState(outState);
            outState.PutInt(PARAMS_TITLE_RES_ID, mTitleResId);
            outState.PutString(PARAMS_TITLE, mTitle);
            outState.PutInt(PARAMS_TITLE_IMAGE_RES, mTitleImageResource);
            outState.PutString(PARAMS_POSITIVE_BUTTON_TEXT, mPositiveButtonText);
            outState.PutInt(PARAMS_POSITIVE_BUTTON_TEXT_RES_ID, mPositiveButtonTextResId);
            outState.PutString(PARAMS_NEGATIVE_BUTTON_TEXT, mNegativeButtonText);
            outState.PutInt(PARAMS_NEGATIVE_BUTTON_TEXT_RES_ID, mNegativeButtonTextResId);
            outState.PutString(PARAMS_NEUTRAL_BUTTON_TEXT, mNeutralButtonText);
            outState.PutInt(PARAMS_NEUTRAL_BUTTON_TEXT_RES_ID, mNeutralButtonTextResId);

            // The first save registers this instance's manager and gets a new id. Later saves
            // update the entry under the same id, so repeated saves do not pile up entries.
            FragmentsManagedDataManagerSavedId = SaveManagedObject(sFragmentsManagedDataManager, FragmentsManagedDataManager, FragmentsManagedDataManagerSavedId);
            outState.PutInt("FragmentsManagedDataManagerSavedId", FragmentsManagedDataManagerSavedId);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            D.LogD("*************** OnCreateView : {0}:{1}", Class.Name, this);
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnDestroyView()
        {
            D.LogD("*************** OnDestroyView : {0}:{1}", Class.Name, this);
            // This is a workaround for the bug with the retain instance and the
            // dialog's dismiss listener. The cancel and dismiss calls are forwarded
            // on from the hosting dialog to the dialog that is hosting the view.
            // to proper track this and allow the listeners to be called, we need to
            // clear the dialogs dismiss handler so it does not get call twice
            // during a configuration change
            if (Dialog != null && RetainInstance)
            {
                Dialog.SetDismissMessage(null);
            }
            base.OnDestroyView();
        }

        public override void OnStart()
        {
            D.LogD("*************** OnStart : {0}:{1}", Class.Name, this);
            base.OnStart();
            // Replays a dismiss requested while the fragment had no activity. Now that Activity is
            // set, the call goes through and clears ShouldDismiss.
            if (ShouldDismiss)
            {
                if (AllowStateLoss) DismissAllowingStateLoss();
                else Dismiss();
            }
        }

        public override void OnStop()
        {
            D.LogD("*************** OnStop : {0}:{1}", Class.Name, this);
            base.OnStop();
        }

        public override void OnResume()
        {
            D.LogD("*************** OnResume : {0}:{1}", Class.Name, this);
            base.OnResume();
        }

        public override void OnPause()
        {
            D.LogD("*************** OnPause : {0}:{1}", Class.Name, this);
            base.OnPause();

            // Lets the shared manager release entries no longer in use; this runs on every pause
            // of any dialog fragment.
            sFragmentsManagedDataManager.RemoveUnusedReferences();
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            D.LogD("*************** OnDismiss : {0}:{1}", Class.Name, this);
            base.OnDismiss(dialog);
            // Listeners run after the framework's own dismissal handling, and this fragment's
            // entry in the shared manager is released only after they return.
            OnDismiss(new DialogDismissEventArgs(this));

            sFragmentsManagedDataManager.UnregisterUsage(FragmentsManagedDataManagerSavedId);
        }

        protected virtual void OnDismiss(DialogDismissEventArgs e)
        {
            Dismissed?.Invoke(this, e);
            DismissedEventHandler?.Invoke(this, e);
        }

        /// <summary>
        /// Without an attached activity the base dismiss is skipped, and OnStart repeats the
        /// request later. A Dismiss call also turns a pending DismissAllowingStateLoss back into a
        /// normal dismiss.
        /// </summary>
        public override void Dismiss()
        {
            if (Activity != null)
            {
                ShouldDismiss = false;
                base.Dismiss();
            }
            else
            {
                ShouldDismiss = true;
                AllowStateLoss = false;
            }
        }

        public override void DismissAllowingStateLoss()
        {
            if (Activity != null)
            {
                ShouldDismiss = false;
                base.DismissAllowingStateLoss();
            }
            else
            {
                AllowStateLoss = ShouldDismiss = true;
            }
        }

        /// <summary>
        /// The literal title wins, then the resource id looked up through context, otherwise null;
        /// a lookup that throws, such as one with an unknown id, also yields null. Only this getter
        /// is virtual, so subclasses can build the title differently, while the three button
        /// getters below resolve in the same order.
        /// </summary>
        protected virtual string GetTitle(Context context)
        {
            if (mTitle != null)
            {
                return mTitle;
            } else if (mTitleResId != -1)
            {
                try
                {
                    return context.GetString(mTitleResId);
                }
                catch (System.Exception ex)
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        protected string GetPositiveText(Context context)
        {
            if (mPositiveButtonText != null)
            {
                return mPositiveButtonText;
            }
            else if (mPositiveButtonTextResId != -1)
            {
                try
                {
                    return context.GetString(mPositiveButtonTextResId);
                }
                catch (System.Exception ex)
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        protected string GetNegativeText(Context context)
        {
            if (mNegativeButtonText != null)
            {
                return mNegativeButtonText;
            }
            else if (mNegativeButtonTextResId != -1)
            {
                try
                {
                    return context.GetString(mNegativeButtonTextResId);
                }
                catch (System.Exception ex)
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        protected string GetNeutralText(Context context)
        {
            if (mNeutralButtonText != null)
            {
                return mNeutralButtonText;
            }
            else if (mNeutralButtonTextResId != -1)
            {
                try
                {
                    return context.GetString(mNeutralButtonTextResId);
                }
                catch (System.Exception ex)
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Compares against the thread captured in OnCreate. On that thread the action runs
        /// synchronously before returning; from any other thread it is queued on mHandler and runs
        /// later, so callers cannot assume it has finished.
        /// </summary>
        public void RunOnUiThread(Action action)
        {
            if (System.Threading.Thread.CurrentThread != mUiThread)
            {
                if (mHandler != null)
                {
                    mHandler.Post(action);
                }
            }
            else
            {
                action.Invoke();
            }
        }

        /// <summary>
        /// Same dispatch as the Action overload, for Java IRunnable callbacks.
        /// </summary>
        public void RunOnUiThread(IRunnable action)
        {
            if (System.Threading.Thread.CurrentThread != mUiThread)
            {
                if (mHandler != null)
                {
                    mHandler.Post(action);
                }
            }
            else
            {
                action.Run();
            }
        }

        /// <summary>
        /// Stores into this instance's manager and never writes outState. The caller must put the
        /// returned id into the bundle itself and pass it back on the next save.
        /// </summary>
        protected int SaveManagedObject(Bundle outState, object data, int dataSavedId)
        {
            return SaveManagedObject(this.FragmentsManagedDataManager, data, dataSavedId);
        }

        /// <summary>
        /// Call only after base.OnCreate has restored FragmentsManagedDataManager, passing the id
        /// the subclass saved in its own bundle.
        /// </summary>
        protected object RestoreManagedData(Bundle savedInstanceState, int dataSavedId)
        {
            return RestoreManagedData(this.FragmentsManagedDataManager, savedInstanceState, dataSavedId);
        }

        /// <summary>
        /// Returns the id to store. An existing positive id is kept and its data replaced, data
        /// without an id is registered under a new id, and null data releases any existing id and
        /// returns EMPTY_DATA_ID.
        /// </summary>
        static int SaveManagedObject(FragmentsManagedDataManager dataManager, object data, int dataSavedId)
        {
            if (data != null)
            {
                // 已经有ID
                if (dataSavedId > 0)
                {
                    // Update the reference sFragmentsManagedDataManager
                    dataManager.UpdateData(dataSavedId, data);
                }
                else
                {
                    dataSavedId = dataManager.RegisterUsage(data);
                }
            }
            else
            {
                if (dataSavedId > 0)
                {
                    dataManager.UnregisterUsage(dataSavedId);
                }
                dataSavedId = FragmentsManagedDataManager.EMPTY_DATA_ID;
            }
            return dataSavedId;
        }

        /// <summary>
        /// Registers one more usage of the id before reading it; for the fragment's own entry this
        /// pairs with the UnregisterUsage in OnDismiss. An id of 0 or less means nothing was saved
        /// and returns null.
        /// </summary>
        static object RestoreManagedData(FragmentsManagedDataManager dataManager, Bundle savedInstanceState, int dataSavedId)
        {
            if (dataSavedId > 0)
            {
                // 恢复内存数据管理器的数据
                dataManager.RegisterUsage(dataSavedId);

                return dataManager.GetData(dataSavedId);
            }

            return null;
        }

        /// <summary>
        /// Writes the clock ticks under name and the offset ticks under name + ".Offset". For
        /// example, 10:00 at +02:00 saves the ticks of 10:00 and the ticks of two hours, which
        /// restore the same instant and offset.
        /// </summary>
        protected static void SaveDateTimeOffset(Bundle outState, string name, DateTimeOffset datetimeOffset)
        {
            outState.PutLong(name, datetimeOffset.Ticks);
            outState.PutLong(name + ".Offset", datetimeOffset.Offset.Ticks);
        }

        protected static DateTimeOffset RestoreDateTimeOffset(Bundle savedInstanceState, string name)
        {
            // Missing keys read as 0, which gives tick 0 with a zero offset instead of an error.
            var ticks = savedInstanceState.GetLong(name);
            var ticksOff = savedInstanceState.GetLong(name + ".Offset");
            return new DateTimeOffset(ticks, new TimeSpan(ticksOff));
        }
    }
}
