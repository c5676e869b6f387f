/*
 * Shows a per-action summary of one key value's registrations. On resume it subscribes to the
 * controller's data event and requests the registrations. The handler groups them by Action, sums
 * each group's Value, and binds the result to the list through DashboardKvRegSummaryItemAdapter.
 * The same handler reads the registration setting to decide whether the title bar's info button
 * appears, and it caches the headline and the top and bottom info sections. Initialize must run
 * before the view is created, because OnCreateView copies the value into its text view and the
 * title uses the display name. Row, info and add clicks replace the content with another fragment.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using android.slidingmenu.lib;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Collections.ObjectModel;
using Android.Graphics;
using Android.Content;

using VELSANIA.Core.Resources.Strings;
using VELSANIA.Plugins.Common.KeyValues.Core;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.UI.Helper;
using VELSANIA.UI;
using VELSANIA.Core;

namespace VELSANIA.Plugins.Common.KeyValues.UI
{
    public class DashboardKvRegSummaryFragment : VELSANIA.UI.Main.BaseFragment
    {
        #region Fields

        /// <summary>
        /// Created once in the constructor. Its data event is subscribed only between OnResume and
        /// OnPause, so results are handled only while the fragment is resumed.
        /// </summary>
        private KeyValuesController mController = null;

		private string mKeyValueGuid = null;
        private string mDisplayName = null;
        private string mValue = null;

		/// <summary>
		/// Set from the registration setting on each successful callback; if the setting comes back
		/// null it keeps its previous value.
		/// </summary>
		private bool mHasInfos = false;
		private string mInfoHeadline = null;
        private string mTopInfoSection = null;
        private string mBottomInfoSection = null;
        /// <summary>
        /// Each pair holds an info's display name and its value joined with its unit.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> mTopInfos = null;
        private ObservableCollection<KeyValuePair<string, string>> mBottomInfos = null;

        /// <summary>
        /// Bundle keys for the guid and display name; mValue has no key, so it is only ever set
        /// through Initialize.
        /// </summary>
        private const string KEYVALUE_GUID = "KeyValueGuid";
        private const string KEYVALUE_DISPLAYNAME = "KeyValueDisplayName";
        private TextView mDisplayKeyValue = null;
        private TextView mDisplayValue = null;

        private ImageButton mInfoButton = null;
        private ImageButton mRegistrationButton = null;
        private ListView mListView = null;
        private View mView = null;

        #endregion

        #region Construction

        /// <summary>
        /// Configures the base fragment without side menus but with a title bar, and gives it its
        /// own controller.
        /// </summary>
        public DashboardKvRegSummaryFragment()
            : base()
        {
            HasLeftMenu = false;
            HasRightMenu = false;
            HasTitle = true;
            IsContentFragment = true;
            mController = new KeyValuesController();
        }

        /// <summary>
        /// Must be called before the fragment's view is created: OnCreateView writes value into its
        /// text view and InitializeTitleBar uses displayName as the title.
        /// </summary>
        public void Initialize(string keyValueGuid, string displayName, string value)
        {
            mKeyValueGuid = keyValueGuid;
            mDisplayName = displayName;
            mValue = value;
        }

        #endregion

        #region BaseFragment Overrides

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // we use this for pusing the app from memory!!
            if (savedInstanceState != null)
            {
                // Each key is checked on its own, so a bundle missing one key leaves that field as
                // Initialize set it.
                if (savedInstanceState.ContainsKey(KEYVALUE_GUID))
                {
                    mKeyValueGuid = savedInstanceState.GetString(KEYVALUE_GUID);
                }
                if (savedInstanceState.ContainsKey(KEYVALUE_DISPLAYNAME))
                {
                    mDisplayName = savedInstanceState.GetString(KEYVALUE_DISPLAYNAME);
                }
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            mView = CreateView(inflater, container, savedInstanceState, Resource.Layout.dashboard_reg_summary_view);
            // Cleared so that OnResume looks the list up again in the newly inflated view and
            // attaches the click handler once per view.
            mListView = null;

			mDisplayKeyValue = mView.FindViewById<TextView>(Resource.Id.dashboard_reg_summary_keyvalue);
			mDisplayValue = mView.FindViewById<TextView>(Resource.Id.dashboard_reg_summary_value);
            mDisplayValue.Text = mValue;

			InitializeTitleBar();

			return mView;
        }

		/// <summary>
		/// The adapter's GetItem wraps the row as a Java object, which is converted back here.
		/// Since rows are grouped, the detail fragment receives the row's Action rather than a
		/// single registration.
		/// </summary>
		private void OnRegistrationController_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            int selectedItem = e.Position;
            var listView = (ListView)e.Parent;
			var item = listView.Adapter.GetItem(selectedItem);

			var summaryRegItem = JavaTypeConverter.ToNetObject<RegistrationsCacheTable>(item);

			// A failed conversion leaves the click without effect.
			if (summaryRegItem != null)
			{
                int.TryParse(summaryRegItem.Id.ToString(), out int regId);
                var fragment = new DashboardKvRegDetailFragment();
                fragment.Initialize(mKeyValueGuid, mDisplayName, summaryRegItem.Action);
				ParentActivity.SwitchContent (fragment, BaseSlidingActivity.EChangeFragmentType.eFade); 
			}
        }

        #endregion

        #region TitleBarMenu initialization

        /// <summary>
        /// The info button is added hidden and only shown by the data handler when the setting has
        /// an info section. Guest users get no add button at all.
        /// </summary>
        private void InitializeTitleBar()
        {
            TitleBarTitle = mDisplayName;
            TitleBarIcon = Resource.Drawable.ic_menu_main_change_log;
			mInfoButton = TitleBarView.AddActionItem(Resource.Id.Registration_Menu_ShowInfo, Resource.Drawable.ic_menu_changelog, Strings.App_Dialog_Info, OnInfoActionItemClicked);
            ShowInfoButton(false);
			if (!VELSANIA.Core.Main.Security.Controller.SecurityAccessController.IsGuestUser())
			{
                mRegistrationButton = TitleBarView.AddActionItem(Resource.Id.Registration_Menu_AddNew, Resource.Drawable.ic_menu_add, Strings.AppBar_MenuItem_Add, OnRegistrationAddActionItemClicked);
			}
        }

        public override void OnResume()
        {
            base.OnResume();
            SetSubTitle(CoreManager.Instance.ServerSettings.ServerName);

            if (mController != null)
            {
                // Only looked up once per inflated view; later resumes reuse it and skip adding a
                // second click handler.
                if (mListView == null)
                {
                    mListView = mView.FindViewById<ListView>(Resource.Id.dashboard_reg_recyclerview_summary);
                    mListView.ItemClick += OnRegistrationController_ItemClick;
                }

                // The handler is subscribed before the request so a quickly raised result is not
                // missed; true is passed through as the refresh flag.
                RegisterModelEvents();
                GetKeyValuesRegistrations(true);
            }
        }

        public override void OnPause()
        {
            base.OnPause();

            if (mController != null)
            {
                UnregisterModelEvents();
            }
        }

         // Info action item
		 public void OnInfoActionItemClicked(object sender, EventArgs e)
		 {
			// mInfoHeadline is null until a data callback has found infos, so an early click
			// passes a null headline.
			RunOnUiThread(() =>			 		 
			{
				var fragment = new KeyValueRegistrationInfoListFragment();
				fragment.Initialize(mKeyValueGuid, mInfoHeadline);
				ParentActivity.SwitchContent (fragment, BaseSlidingActivity.EChangeFragmentType.eFade); 
			});
        }

		// Registration add action item
		public void OnRegistrationAddActionItemClicked(object sender, EventArgs e)
		{
			RunOnUiThread(() =>			 		 
			{
				// Write access is checked at click time: non-guests see the button, but those
				// without write access get the denial alert instead.
				if (VELSANIA.Core.Main.Security.Controller.SecurityAccessController.HasWriteAccess())
				{
					var fragment = new KeyValueRegistrationAddEditFragment();
					fragment.Initialize(true, mKeyValueGuid, 0);
					ParentActivity.SwitchContent (fragment, BaseSlidingActivity.EChangeFragmentType.eFade); 
				}
				else
				{
                    UserAccessDeniedAlert();
				}
			});
        }

        private void UserAccessDeniedAlert()
        {
            // Pressing OK calls PopBackStack on the current activity.
            RunOnUiThread(() =>
            {
                EventHandler<Android.Content.DialogClickEventArgs> posOnClick = delegate (object ss, Android.Content.DialogClickEventArgs ee)
                    {
                        AppState.Instance.CurrentActivity.PopBackStack();
                    };
                // The app name inserted into the permission message depends on which app
                // CoreManager reports.
                string appName = CoreManager.Instance.IsMELVORIOPoultryApp() ? Strings.MELVORIO_AppName : Strings.BD_AppName;
                string message = string.Format(Strings.Error_SetDataNoPermission, appName);
                AppState.Instance.CurrentActivity.CreateAndShowAlert(
                    Strings.App_Dialog_Error_Title,
                    message,
                    Strings.App_Dialog_Ok,
                    posOnClick);
            });
        }

        #endregion

        #region Helpers

        private void GetKeyValuesRegistrations(bool refresh)
        {
            mController.GetKeyValueRegistrations(mKeyValueGuid, refresh);
        }

        private void RegisterModelEvents()
        {
            mController.OnKeyValuesRegistrationData += RegistrationController_OnKeyValuesRegistrationData;
        }

        /// <summary>
        /// May be raised off the UI thread, so every view change below goes through RunOnUiThread;
        /// a result without success changes nothing.
        /// </summary>
        private void RegistrationController_OnKeyValuesRegistrationData(object sender, KeyValueRegistrationsEventArgs e)
        {
            if (e.IsSuccess)
            {
                var regSetting = mController.GetRegistrationSetting(mKeyValueGuid);
                if (regSetting != null)
                {
                    mHasInfos = regSetting.HasInfoSection;
                }

                if (mHasInfos)
                {
                    ShowInfoButton(true);
                    var infos = mController.GetRegistrationInfos(mKeyValueGuid);
                    if (infos != null)
                    {
                        mInfoHeadline = regSetting.InfoHeadline;

                        // Top info section
                        if (!string.IsNullOrEmpty(regSetting.TopInfoSection))
                        {
                            mTopInfoSection = regSetting.TopInfoSection;
                            // Example: value 12 with unit "kg" gives "12 kg"; with an empty unit,
                            // "12 " is trimmed to "12".
                            var topInfosGetter = infos.Where(i => i.Section == RegistrationsInfoCacheTable.InfoSection.Top).Select(i => new KeyValuePair<string, string> (i.DisplayName, string.Format("{0} {1}", i.Value, i.DisplayUnit).Trim()));
                            mTopInfos = new ObservableCollection<KeyValuePair<string, string>>(topInfosGetter);
                        }

                        // Bottom info section
                        if (!string.IsNullOrEmpty(regSetting.BottomInfoSection))
                        {
                            mBottomInfoSection = regSetting.BottomInfoSection;
                            var bottomInfosGetter = infos.Where(i => i.Section == RegistrationsInfoCacheTable.InfoSection.Bottom).Select(i => new KeyValuePair<string, string> (i.DisplayName, string.Format("{0} {1}", i.Value, i.DisplayUnit).Trim()));
                            mBottomInfos = new ObservableCollection<KeyValuePair<string, string>>(bottomInfosGetter);
                        }
                    }
                }

                var list = new ObservableCollection<RegistrationsCacheTable>(e.Registrations);
                // With no registrations the list is hidden and returns early; any previous adapter
                // stays attached but unseen.
                if (list.Count() < 1)
                {
                    RunOnUiThread(() =>
                    {
                        mListView.Visibility = ViewStates.Gone;
                    });
                    
                    return;
                }

                // Example: actions A, A, B with values 2, 3, 4 give rows A 5 and B 4, in order of
                // first appearance. The new items carry only Action and Value.
                List<RegistrationsCacheTable> newRegList = (from x in list
                                        group x by x.Action into xp
                                        select new RegistrationsCacheTable
                                        {
                                        Action = xp.Key,
                                        Value = xp.Sum(x => x.Value)
                                        }).ToList();
                
                RunOnUiThread(() =>
                {
                    // A fresh adapter is built on every successful callback instead of updating
                    // the old one.
                    mListView.Adapter = new DashboardKvRegSummaryItemAdapter(Activity, newRegList);
                    mListView.Visibility = ViewStates.Visible;
                });
            }
        }

        /// <summary>
        /// Relies on mInfoButton having been created in InitializeTitleBar before any call.
        /// </summary>
        private void ShowInfoButton(bool isVisible)
        {
            RunOnUiThread(() =>
            {
                mInfoButton.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
            });
        }

        private void UnregisterModelEvents()
        {
            mController.OnKeyValuesRegistrationData -= RegistrationController_OnKeyValuesRegistrationData;
        }

        #endregion

        #region OnSaveInstanceState

        /// <summary>
        /// Saves only the guid and display name, which OnCreate reads back when the fragment is
        /// recreated.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            // we use this for pusing the app from memory!!
            outState.PutString(KEYVALUE_GUID, mKeyValueGuid);
            outState.PutString(KEYVALUE_DISPLAYNAME, mDisplayName);
        }

        #endregion
    }
}
