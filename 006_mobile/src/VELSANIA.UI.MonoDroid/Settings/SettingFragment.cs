/*
 * Shows the app's settings as a list and edits each entry through a single-choice dialog or the
 * system ringtone picker, saving into CoreManager.Instance.AppSettings. SettingFragment owns a
 * SettingsListAdapter whose rows are fixed when the adapter is built, and a tapped row's resource
 * id chooses the handler. Each dialog handler keeps the pending choice in a captured local and
 * writes it only on OK, then calls AppSettings.Update, refreshes the list and restarts any timer
 * that depends on the value. Language changes may go through LanguageController, whose OnLoading
 * and OnSetLocale events are subscribed only between OnResume and OnPause. Those events drive
 * IsLoading, which shows the progress bar and disables every row until the result arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using VELSANIA.Core;
using VELSANIA.UI.Main.LeftMenu;
using VELSANIA.Core.Main;
using VELSANIA.Core.Main.Language;
using VELSANIA.Core.Resources.Strings;
using Android.Support.V4.App;
using android.slidingmenu.lib;
using Android.Media;
using Android.Bluetooth;
using Common.Plugins;
using VELSANIA.UI.Plugins;
using Plugin.Clipboard;

using D = Common.Util.D;

namespace VELSANIA.UI.Main.Settings
{
    // Settings Fragment
    public class SettingFragment : BaseFragment
    {
        /// <summary>
        /// Request code sent with the ringtone picker intent; OnActivityResult acts only on results
        /// that carry this code.
        /// </summary>
        const int ALARM_NOTIFICATION_SOUND_REQUEST = 1;

        // member variables
        const string BUNDLE_TAG_DLG_SETTING = "Setting";

        ListView mList;
        ProgressBar mProgressBar;
        SettingsListAdapter mAdapter;
        /// <summary>
        /// True from the controller's OnLoading event until OnSetLocale arrives; read through
        /// IsLoading.
        /// </summary>
        bool mIsLoading = false;
        LanguageController mController;
        /// <summary>
        /// Locale this screen displays; it can differ from AppSettings.SelectedLocale until
        /// UpdateUiCurrentLocale applies it.
        /// </summary>
        string mCurrentLocale;
        /// <summary>
        /// Created lazily in GetRightMenuFragment, so it stays null if no right menu was requested
        /// and callers check it.
        /// </summary>
        SettingRightMenuFragment mRightMenu;

        // UI states
        public bool IsLoading
        {
            get
            {
                return mIsLoading;
            }

            set
            {
                // The UI is refreshed only on a real change, so repeated true or false assignments
                // from events do no extra work.
                if (mIsLoading != value)
                {
                    mIsLoading = value;
                    UpdateUiIsLoading();
                }
            }
        }

        public string CurrentLocale
        {
            get
            {
                return mCurrentLocale;
            }

            set
            {
                // Assigning the same locale again is ignored; a new value is pushed to the UI and
                // to saved settings by UpdateUiCurrentLocale.
                if (mCurrentLocale != value)
                {
                    mCurrentLocale = value;
                    UpdateUiCurrentLocale();
                }
            }
        }

        /// <summary>
        /// Maps locale key to display name; the order of Keys gives the item positions in the
        /// language dialog. Filled in OnCreate.
        /// </summary>
        private Dictionary<string, string> SupportedLanguages { get; set; }

        // UI update
        private void UpdateUiIsLoading()
        {
            // Work is marshalled to the UI thread and skipped while the fragment is not resumed;
            // OnResume calls this again so a state set earlier is still shown.
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    mProgressBar.Visibility = (IsLoading) ? ViewStates.Visible : ViewStates.Gone;

                    // The adapter is null until OnCreateView runs, so only the progress bar is
                    // updated before then.
                    if (mAdapter != null)
                    {
                        mAdapter.IsItemEnabled = !IsLoading;
                    }
                }
            });
        }

        private void UpdateUiCurrentLocale()
        {
            // Not resumed means nothing happens; OnResume calls this again, so a locale set while
            // paused is applied then.
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    // change if different
                    if (CurrentLocale != CoreManager.Instance.AppSettings.SelectedLocale)
                    {
                        // update UI
                        UpdateLocale(CurrentLocale);

                        // update settings
                        mController.UpdateCurrentLocale(CurrentLocale);

                        // force refresh UI that appear before settings saved
                        mAdapter.NotifyDataSetChanged();

                        // force ui update
                        if (mRightMenu != null)
                        {
                            mRightMenu.UpdateRightMenuItems();
                        }
                    }
                }
            });
        }

        //--------------- Constructor ----------------------------

        public SettingFragment()
        {
            // setting
            HasLeftMenu = true;
            // The right menu is offered only when the company constant matches this type;
            // otherwise GetRightMenuFragment is not expected to be used.
            HasRightMenu = AppConstants.COMPANY == ApplicationInfo.AppCompanyType.BD;
            HasTitle = true;
            IsContentFragment = true;
            // Created in the constructor because OnCreate already needs it to build
            // SupportedLanguages.
            mController = new LanguageController();
        }

        #region Fragment Cycle

        //--------------- Fragment Cylce ----------------------------

        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // init
            UISettingsHelper.Initialize(Context);

            // loc supported languages
            SupportedLanguages = mController.GetSupportedLocale(Strings.Locale.Split('|'));
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
        {
            View view = CreateView(inflater, viewGroup, bundle, Resource.Layout.setting_view);
            // The adapter exists before CurrentLocale is assigned below, because that setter's UI
            // update touches mAdapter.
            mAdapter = new SettingsListAdapter(Context);

            mProgressBar = view.FindViewById<ProgressBar>(Resource.Id.ProgressBar);
            mList = view.FindViewById<ListView>(Resource.Id.Setting_List);
            mList.Adapter = mAdapter;
            mList.ItemClick += HandleSettingClick;

            // load cached locale
            CurrentLocale = CoreManager.Instance.AppSettings.SelectedLocale;

            // title bar
            UpdateTitleBar();

            return view;
        }

        public override void OnStart()
        {
            base.OnStart();
            UpdateUiIsLoading();
        }

        public override void OnResume()
        {
            base.OnResume();

            // add events
            mController.OnLoading += HandleOnLoading;
            // Subscribed here and removed in OnPause, so controller results are only handled while
            // the fragment is in the foreground.
            mController.OnSetLocale += HandleOnSetLocale;

            // update UI
            UpdateUiIsLoading();
            // Reapplies loading and locale state that may have changed while the handlers were
            // detached.
            UpdateUiCurrentLocale();
        }

        public override void OnPause()
        {
            base.OnPause();

            // remove event
            mController.OnLoading -= HandleOnLoading;
            mController.OnSetLocale -= HandleOnSetLocale;
        }

        //--------------- Fragment Cycle End ----------------------------

        #endregion

        private void HandleOnLoading(object sender)
        {
            // Raised when a remote locale update starts; rows stay disabled until
            // HandleOnSetLocale clears the flag.
            IsLoading = true;
        }

        private void HandleOnSetLocale(object sender, SetLocaleEventArgs e)
        {
            // Loading is cleared first whatever the outcome; if the result is neither success nor
            // error, this is all that happens.
            IsLoading = false;

            if (e.IsSuccess)
            {
                RunOnUiThread(() =>
                {
                    // update UI
                    CurrentLocale = e.Locale;
                    ReloadUI();

                    ShowLanguageChangeAlert();

                });
            }
            else if (e.HasError)
            {
                RunOnUiThread(() =>
                {
                    var errorHelper = new CommonErrorHelper();
                    // Shows the message derived from the error data, falling back to the generic
                    // language-update failure text.
                    string error = errorHelper.GetErrorMessage(e.ErrData, Strings.Setting_Language_Update_Failed);
                    Toast.MakeText(Context, error, ToastLength.Short).Show();
                });
            }
        }

        //--------------- Menu ----------------------------------

        public override Android.Support.V4.App.Fragment GetLeftMenuFragment()
        {
            // A new left menu fragment is built on every call.
            return new LeftMenuFragment(PluginsHost);
        }

        public override Android.Support.V4.App.Fragment GetRightMenuFragment()
        {
            // Cached so UpdateUiCurrentLocale can refresh the same instance the activity shows.
            if (mRightMenu == null)
            {
                mRightMenu = new SettingRightMenuFragment(this);
            }
            return mRightMenu;
        }

        /// <summary>
        /// Used after a locale change or a reset so the title, the left menu and the helper's
        /// cached texts follow the new strings.
        /// </summary>
        private void ReloadUI()
        {
            // update title
            UpdateTitleBar();

            // update left menu
            ParentActivity.ShowHideLeftMenu(this);

            // update cached settings
            UISettingsHelper.Initialize(Context);
        }

        //--------------- Setting Events ----------------------------

        // event - no launch pad, back is done in activity
        void HandleSettingClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // get setting 
            long id = mAdapter.GetItemId(e.Position);
            // Dispatch is by row id, not position, because the adapter's rows vary with the app
            // variant; ids matching no branch do nothing.
            if (id == Resource.Id.Setting_Language)
            {
                HandleLanguageClick();
            }
            else if (id == Resource.Id.Setting_RefreshRate)
            {
                HandleRefreshRateClick();
            } 
            else if (id == Resource.Id.Setting_AlarmTone)
            {
                HandleAlarmNotificationClick();
            }
            else if (id == Resource.Id.Setting_PingRate)
            {
                HandlePingRateClick();
            }
            else if (id == Resource.Id.Setting_ResponseTimeout)
            {
                HandleResponseTimeoutClick();
            }
            else if (id == Resource.Id.Setting_AutoLogout)
            {
                HandleAutoLogoutRateClick();
            }
            else if (id == Resource.Id.Setting_Bluetooth)
            {
                HandleBluetoothClick();
            }
        }
    
        private void HandleLanguageClick()
        {
            var dialog = new GeneralDialogFragment(this.Activity);
            string localeString = CurrentLocale;
            // IndexOf gives -1 when the current locale is not among the supported ones, and
            // Android's single-choice list then shows no item checked.
            int selectedLocalePosition = SupportedLanguages.Keys.ToList().IndexOf(localeString);
            dialog.Builder.SetTitle(Strings.Setting_Language);
            dialog.Builder.SetSingleChoiceItems(SupportedLanguages.Values.ToArray(), selectedLocalePosition, (o, e) =>
            {
                // Keys and Values of the same dictionary enumerate in the same order, so the
                // tapped index maps back to its key; pressing OK without tapping keeps the current
                // locale.
                localeString = SupportedLanguages.Keys.ToArray()[e.Which];
            });
            dialog.Builder.SetPositiveButton(Android.Resource.String.Ok, (o, e) =>
            {
                // The locale is applied locally when the API major version is 1, the machine is a
                // mock, or the product type is one of the two listed; otherwise the controller
                // performs the change.
                if ((CoreManager.Instance.VersionManager.APIVersion.Major == 1 || CoreManager.Instance.Machine.IsMock) ||
                     AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.BDLink || AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.IDCenter)
                {
                    //LProduct without Internet
                    CurrentLocale = localeString;
                    ReloadUI();
                }
                else
                {
                    // The outcome comes back through OnSetLocale, handled by HandleOnSetLocale,
                    // which saves and reloads on success.
                    mController.SetCurrentLocale(localeString);
                }
            });
            dialog.Builder.SetNegativeButton(Android.Resource.String.Cancel, (o, e) =>
            {
                // No selection
            });
            D.LogD("ShowDialog: {0}", BUNDLE_TAG_DLG_SETTING);
            ParentActivity.ShowDialog(dialog, BUNDLE_TAG_DLG_SETTING);
        }

        private void HandleRefreshRateClick()
        {
            // load setting
            int intervalRate = CoreManager.Instance.AppSettings.RefreshRateInterval;
            // Position of the saved interval, used to preselect it in the dialog.
            int position = UISettingsHelper.GetRefreshRatePosition(intervalRate);

            // dialog
            var dialog = new GeneralDialogFragment(this.Activity);
            dialog.Builder.SetTitle(Strings.Setting_RefreshRate);
            dialog.Builder.SetSingleChoiceItems(UISettingsHelper.GetRefreshRateDisplayTexts(), position, (o, e) =>
            {
                // The tapped value is only held in the captured local; Cancel discards it because
                // only OK writes it back.
                intervalRate = UISettingsHelper.GetRefreshRateValue(e.Which);
            });
            dialog.Builder.SetPositiveButton(Android.Resource.String.Ok, (o, e) =>
            {
                // save Refresh Rate
                CoreManager.Instance.AppSettings.RefreshRateInterval = intervalRate;
                // Saved before the list refresh so the refresh-rate row re-reads the new value;
                // ResetExpiry then makes the scheduler use it.
                CoreManager.Instance.AppSettings.Update();

                // update UI adapter
                mAdapter.NotifyDataSetChanged();
                // update scheduler rate
                CoreManager.Instance.TaskScheduler.ResetExpiry();
            });
            dialog.Builder.SetNegativeButton(Android.Resource.String.Cancel, (o, e) =>
            {
                // No Change
            });
            D.LogD("ShowDialog: {0}", BUNDLE_TAG_DLG_SETTING);
            ParentActivity.ShowDialog(dialog, BUNDLE_TAG_DLG_SETTING);
        }

        private void HandleAlarmNotificationClick()
        {
            // get current selection
            Android.Net.Uri defaultNotificationUri = null;
            string alarmSound = CoreManager.Instance.AppSettings.AlarmNotificationSound;
            NotificationHelper notificationHelper = new NotificationHelper(Context);
            // An empty setting is treated as the helper's default sound.
            if (string.IsNullOrEmpty(alarmSound))
            {
                alarmSound = notificationHelper.DefaultNotificationSound;
            }
            // The default maps to the system default notification URI, the silent marker leaves no
            // URI so nothing is preselected, and any other value is parsed as a URI.
            if (alarmSound == notificationHelper.DefaultNotificationSound)
            {
                defaultNotificationUri = Android.Provider.Settings.System.DefaultNotificationUri;
            }
            else if (alarmSound != notificationHelper.SilentNotification)
            {
                defaultNotificationUri = Android.Net.Uri.Parse(alarmSound);
            }

            // RingtoneManager returns default notification sound if uri is wave file.
            var intent = new Intent(RingtoneManager.ActionRingtonePicker);
            // The picker lists notification sounds, preselects the current one, and shows a
            // default entry that points to the app's raw new_alarm resource.
            intent.PutExtra(RingtoneManager.ExtraRingtoneType, (int)RingtoneType.Notification);
            intent.PutExtra(RingtoneManager.ExtraRingtoneTitle, Strings.Setting_AlarmTone_Dialog);
            intent.PutExtra(RingtoneManager.ExtraRingtoneExistingUri, defaultNotificationUri);
            intent.PutExtra(RingtoneManager.ExtraRingtoneShowDefault, true);
            intent.PutExtra(RingtoneManager.ExtraRingtoneDefaultUri, 
                            Android.Net.Uri.Parse("android.resource://" + Context.PackageName + "/" + Resource.Raw.new_alarm));
            // The choice comes back in OnActivityResult under ALARM_NOTIFICATION_SOUND_REQUEST.
            StartActivityForResult(intent, ALARM_NOTIFICATION_SOUND_REQUEST);
        }

        private void HandlePingRateClick()
        {
            // dialog
            var dialog = new GeneralDialogFragment(this.Activity);
            int intervalRate = CoreManager.Instance.AppSettings.PingInterval;
            // Current ping interval converted to its list position for preselection.
            int position = UISettingsHelper.GetPingRatePosition(intervalRate);

            dialog.Builder.SetTitle(Strings.Setting_PingRate);
            dialog.Builder.SetSingleChoiceItems(UISettingsHelper.GetPingRateDisplayTexts(), position, delegate (object o, DialogClickEventArgs e)
            {
                // update local variable for saving
                intervalRate = UISettingsHelper.GetPingRateValue(e.Which);
            });
            dialog.Builder.SetPositiveButton(Android.Resource.String.Ok, delegate
            {
                // save setting
                CoreManager.Instance.AppSettings.PingInterval = intervalRate;
                // Saving must happen before ResetTimerInterval so the connection's ping timer
                // restarts with the new interval.
                CoreManager.Instance.AppSettings.Update();

                // restart ping timer
                CoreManager.Instance.Machine.Connection.ResetTimerInterval();

                // update UI adapter
                mAdapter.NotifyDataSetChanged();
            });
            dialog.Builder.SetNegativeButton(Android.Resource.String.Cancel, delegate
            {
                // No Change
            });
            D.LogD("ShowDialog: {0}", BUNDLE_TAG_DLG_SETTING);
            ParentActivity.ShowDialog(dialog, BUNDLE_TAG_DLG_SETTING);

        }

        private void HandleResponseTimeoutClick()
        {
            // dialog
            var dialog = new GeneralDialogFragment(this.Activity);
            int intervalRate = CoreManager.Instance.AppSettings.ResponseTimeOut;
            // Current timeout converted to its list position; unlike the ping rate, saving it
            // restarts no timer here.
            int position = UISettingsHelper.GetResponseTimeoutPosition(intervalRate);

            dialog.Builder.SetTitle(Strings.Setting_ResponseTimeout);
            dialog.Builder.SetSingleChoiceItems(UISettingsHelper.GetResponseTimeoutDisplayTexts(), position, delegate (object o, DialogClickEventArgs e)
            {
                // update local variable for saving
                intervalRate = UISettingsHelper.GetResponseTimeoutValue(e.Which);
            });
            dialog.Builder.SetPositiveButton(Android.Resource.String.Ok, delegate
            {
                // save setting
                CoreManager.Instance.AppSettings.ResponseTimeOut = intervalRate;
                // Persisted before the list refresh so the timeout row shows the new text.
                CoreManager.Instance.AppSettings.Update();

                // update UI adapter
                mAdapter.NotifyDataSetChanged();
            });
            dialog.Builder.SetNegativeButton(Android.Resource.String.Cancel, delegate
            {
                // No Change
            });
            D.LogD("ShowDialog: {0}", BUNDLE_TAG_DLG_SETTING);
            ParentActivity.ShowDialog(dialog, BUNDLE_TAG_DLG_SETTING);
        }

        private void HandleAutoLogoutRateClick()
        {
            int intervalRate = CoreManager.Instance.AppSettings.AutoLogoutRate;
            // Current auto-logout rate converted to its list position for preselection.
            int position = UISettingsHelper.GetAutoLogoutRatePosition(intervalRate);

            // dialog
            var dialog = new GeneralDialogFragment(this.Activity);
            dialog.Builder.SetTitle(Strings.Setting_AutoLogoutRate);
            dialog.Builder.SetSingleChoiceItems(UISettingsHelper.GetAutoLogoutRateDisplayTexts(), position, (o, e) =>
            {
                 intervalRate = UISettingsHelper.GetAutoLogoutRateValue(e.Which);
            });
            dialog.Builder.SetPositiveButton(Android.Resource.String.Ok, (o, e) =>
            {
                // save AutoLogoutRate
                CoreManager.Instance.AppSettings.AutoLogoutRate = intervalRate;
                // After saving and refreshing, the inactivity timer is restarted so the new rate
                // takes effect immediately.
                CoreManager.Instance.AppSettings.Update();

                // update UI adapter
                mAdapter.NotifyDataSetChanged();

                // update UI should reset timer
                CoreManager.Instance.Machine.RestartUserInactivityTimer(true);
            });
            dialog.Builder.SetNegativeButton(Android.Resource.String.Cancel, (o, e) =>
            {
                // No Change
            });
            D.LogD("ShowDialog: {0}", BUNDLE_TAG_DLG_SETTING);
            ParentActivity.ShowDialog(dialog, BUNDLE_TAG_DLG_SETTING);
        }

        private void HandleBluetoothClick()
        {
            PluginsHost host = CoreManager.Instance.PluginHost;
            // Does nothing when no plugin is registered under the "Bluetooth" key.
            if (host.Plugins.ContainsKey("Bluetooth"))
            {
                // Cast through object because the plugin dictionary's value type is not statically
                // a BaseUIPlugin.
                var bluetoothPlugin = (BaseUIPlugin)(object)host.Plugins["Bluetooth"];
                bluetoothPlugin.Invoke(host,
                    new PluginInvokeParam(ParentActivity, BaseSlidingActivity.EChangeFragmentType.eAddDialog));
            }
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent intent)
        {
            // Cancelled picker results are ignored and the saved sound stays as it was.
            if (resultCode == (int)Result.Ok)
            {
                if (requestCode == ALARM_NOTIFICATION_SOUND_REQUEST)
                {
                    // A null picked URI means the user chose silent; saving the silent marker lets
                    // HandleAlarmNotificationClick map it back to no preselection next time.
                    Android.Net.Uri pickedUri = (Android.Net.Uri) intent.GetParcelableExtra(RingtoneManager.ExtraRingtonePickedUri);
                    string alarmSound = null;
                    if (pickedUri != null)
                    {
                        alarmSound = pickedUri.ToString();
                    }
                    else
                    {
                        // default should be silent
                        NotificationHelper notificationHelper = new NotificationHelper(Context);
                        alarmSound = notificationHelper.SilentNotification;
                    }
                    CoreManager.Instance.AppSettings.AlarmNotificationSound = alarmSound;
                    CoreManager.Instance.AppSettings.Update();         
                }
            }
        }

        #region TitleBar

        private void UpdateTitleBar()
        {
            TitleBarTitle = Strings.Setting_Title;
            TitleBarIcon = Resource.Drawable.ic_menu_settings;
        }

        /// <summary>
        /// Public entry point for a settings reset; it only asks for confirmation, and the reset
        /// happens in that alert's OK handler.
        /// </summary>
        public void ResetSetting()
        {
            ShowResetSettingAlert();
        }

        #endregion

        #region Alert Dialog

        /// <summary>
        /// Cancel passes a null handler, so declining leaves every setting unchanged.
        /// </summary>
        private void ShowResetSettingAlert()
        {
            // alert - no
            EventHandler < DialogClickEventArgs> onOk = (sender, e) =>
            {
                // remove fragment
                PopBackStack();

                // Reset Upd Ping thread time before resetting UI Settings.
                int prePingValue = CoreManager.Instance.AppSettings.PingInterval;
                CoreManager.Instance.AppSettings.UIReset();
                
                // update Upd Ping thread time if there is change
                if (prePingValue != CoreManager.Instance.AppSettings.PingInterval)
                {
                    CoreManager.Instance.Machine.Connection.ResetTimerInterval();
                }

                // force refresh UI that appear before settings saved
                if (mAdapter != null)
                {
                    mAdapter.NotifyDataSetChanged();
                }

                // update UI
                ReloadUI();
            };

            ParentActivity.CreateAndShowAlert(
                Strings.App_Dialog_Confirmation,
                Strings.Setting_Reset_Confirmation_Message,
                Strings.App_Dialog_Ok, onOk,
                Strings.App_Dialog_Cancel, null);
        }

        private void ShowLanguageChangeAlert()
        {
            // Information-only alert with a single OK button and no handler.
            ParentActivity.CreateAndShowAlert(
               Strings.Setting_Language,
               Strings.Setting_Language_Updated,
               Strings.App_Dialog_Ok, null);
        }

        #endregion
    }
    #region Data Model
    // List Adapter
    public class SettingsListAdapter : BaseAdapter
    {
        /// <summary>
        /// One list entry: its resource id for click dispatch and stable ids, its view type, and
        /// the binder that fills a view holder.
        /// </summary>
        class SettingRow
        {
            public int Id { get; set; }
            public int ViewType { get; set; }
            public Action<SettingBaseViewHolder> SetView { get; set; }
        }

        /// <summary>
        /// Base holder stored in a row view's Tag; ViewType lets GetView tell whether a recycled
        /// view fits the row.
        /// </summary>
        class SettingBaseViewHolder
        {
            public int ViewType { get; set; }
        }

        class TwoRowViewHolder : SettingBaseViewHolder
        {
            public TextView Text1 { get; set; }
            public TextView Text2 { get; set; }
            public TwoRowViewHolder()
            {
                ViewType = TWO_ROW_VIEWTYPE;
            }
        }

        class ToggleViewHolder : SettingBaseViewHolder
        {
            public TextView Text1 { get; set; }
            public TextView Text2 { get; set; }
            public CompoundButton CompoundButton { get; set; }
            public ToggleViewHolder()
            {
                ViewType = TOGGLE_ROW_VIEWTYPE;
            }
        }

        /// <summary>
        /// View type values written into each row and each holder and compared in GetView.
        /// </summary>
        const int TWO_ROW_VIEWTYPE = 0;
        const int TOGGLE_ROW_VIEWTYPE = 1;

        const int VIEW_TYPE_COUNT = 1;

        private Context mContext;
        private LayoutInflater mInflater;
        List<SettingRow> mSettings;

        // items should be disabled while processing
        public bool IsItemEnabled 
        { 
            get;
            set;
        }

        /// <summary>
        /// Returning false makes the ListView ask IsEnabled per position, which gives every row the
        /// same IsItemEnabled flag, so all rows are enabled or disabled together.
        /// </summary>
        public override bool AreAllItemsEnabled()
        {
            return false;
        }

        public override bool IsEnabled(int position)
        {
            return IsItemEnabled;
        }

        public override int Count
        {
            get { return mSettings.Count; }
        }

        public override int ViewTypeCount
        {
            get { return VIEW_TYPE_COUNT; }
        }

        /// <summary>
        /// Ids are fixed resource ids per row, so they stay stable across refreshes.
        /// </summary>
        public override bool HasStableIds
        {
            get { return true; }
        }

        public SettingsListAdapter(Context context)
        {
            mContext = context;
            mInflater = LayoutInflater.From(context);

            // menu list
            bool isBDPigApp = CoreManager.Instance.IsBDPigApp();
            mSettings = new List<SettingRow>();
            mSettings.Add(new SettingRow() { Id = Resource.Id.Setting_Language, ViewType = TWO_ROW_VIEWTYPE, SetView= SetLanguageView});
            mSettings.Add(new SettingRow() { Id = Resource.Id.Setting_RefreshRate, ViewType = TWO_ROW_VIEWTYPE, SetView = SetRefreshRateView });
      
            if (isBDPigApp)
            {
                mSettings.Add(new SettingRow() { Id = Resource.Id.Setting_PingRate, ViewType = TWO_ROW_VIEWTYPE, SetView = SetPingRateView });
                mSettings.Add(new SettingRow() { Id = Resource.Id.Setting_ResponseTimeout, ViewType = TWO_ROW_VIEWTYPE, SetView = SetResponseTimeoutView });
            }
          
            mSettings.Add(new SettingRow() { Id = Resource.Id.Setting_AlarmTone, ViewType = TWO_ROW_VIEWTYPE, SetView = SetAlarmToneView });


            if (isBDPigApp)
            {
                mSettings.Add(new SettingRow() { Id = Resource.Id.Setting_AutoLogout, ViewType = TWO_ROW_VIEWTYPE, SetView = SetAutoLogoutRateView });
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // Wraps the .NET row into a Java object because the adapter API returns Java objects.
            return JavaTypeConverter.ToJavaObject<SettingRow>(mSettings[position]);
        }

        public override long GetItemId(int position)
        {
            return mSettings[position].Id;
        }

        public override int GetItemViewType(int position)
        {
            return mSettings[position].ViewType;
        }

        /// <summary>
        /// Reuses a recycled view only when its holder has the row's view type; otherwise a new
        /// layout is inflated and its holder saved in the Tag. The row's binder runs for new and
        /// reused views alike, so text always reflects current settings.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            SettingBaseViewHolder viewHolder;

            var setting = mSettings[position];

            if (convertView == null)
            {
                if (setting.ViewType == TWO_ROW_VIEWTYPE)
                {
                    viewHolder = new TwoRowViewHolder();
                }
                else if (setting.ViewType == TOGGLE_ROW_VIEWTYPE)
                {
                    viewHolder = new ToggleViewHolder();
                }
                else
                {
                    // Any view type other than the two constants is rejected with an exception.
                    throw new Exception("View type not handled.");
                }

            }
            else
            {
                // The holder comes back from the Tag, where it was stored by the inflation branch
                // below.
                viewHolder = JavaTypeConverter.ToNetObject<SettingBaseViewHolder>(convertView.Tag);
                // incorrect type
                if (viewHolder.ViewType != setting.ViewType)
                {
                    // Clearing convertView forces the inflation branch below to build a layout
                    // matching the new holder.
                    convertView = null;

                    if (setting.ViewType == TWO_ROW_VIEWTYPE)
                    {
                        viewHolder = new TwoRowViewHolder();
                    }
                    else if (setting.ViewType == TOGGLE_ROW_VIEWTYPE)
                    {
                        viewHolder = new ToggleViewHolder();
                    }
                    else
                    {
                        throw new Exception("View type not handled.");
                    }
                }
            }

            // new view setup
            if(convertView == null)
            { 
                // populate view
                if (setting.ViewType == TWO_ROW_VIEWTYPE)
                {
                    convertView = mInflater.Inflate(Resource.Layout.setting_list_row_twoline, parent, false);
                    var twoRowViewHolder = viewHolder as TwoRowViewHolder;
                    twoRowViewHolder.Text1 = convertView.FindViewById<TextView>(Resource.Id.setting_row_text1);
                    twoRowViewHolder.Text2 = convertView.FindViewById<TextView>(Resource.Id.setting_row_text2);
                }
                else if (setting.ViewType == TOGGLE_ROW_VIEWTYPE)
                {
                    convertView = mInflater.Inflate(Resource.Layout.setting_list_row_toggle_switch, parent, false);
                    var toggleViewHolder = viewHolder as ToggleViewHolder;
                    toggleViewHolder.Text1 = convertView.FindViewById<TextView>(Resource.Id.setting_row_text1);
                    toggleViewHolder.Text2 = convertView.FindViewById<TextView>(Resource.Id.setting_row_text2);
                    toggleViewHolder.CompoundButton = convertView.FindViewById<CompoundButton>(Resource.Id.setting_row_compoundview1);
                }
                // Stores the holder in the view's Tag so later GetView calls can reuse it without
                // FindViewById.
                convertView.Tag = JavaTypeConverter.ToJavaObject<SettingBaseViewHolder>(viewHolder);
            }

            // set view per ui settings
            setting.SetView(viewHolder);

            return convertView;
        }

        private void SetLanguageView(SettingBaseViewHolder viewHolder)
        {
            var rowViewHolder = viewHolder as TwoRowViewHolder;
            rowViewHolder.Text1.Text = Strings.Setting_Language;
            // A new controller is created on each bind to read the display name of the current
            // locale.
            rowViewHolder.Text2.Text = new LanguageController().GetCurrentLocaleDisplayName();
        }

        private void SetRefreshRateView(SettingBaseViewHolder viewHolder)
        {
            var rowViewHolder = viewHolder as TwoRowViewHolder;
            rowViewHolder.Text1.Text = Strings.Setting_RefreshRate; 
            // get setting
            int intervalRate = CoreManager.Instance.AppSettings.RefreshRateInterval;
            // The saved refresh interval is turned into its display text by the helper.
            rowViewHolder.Text2.Text = UISettingsHelper.GetRefreshRateText(intervalRate);
        }

        private void SetAlarmToneView(SettingBaseViewHolder viewHolder)
        {
            var rowViewHolder = viewHolder as TwoRowViewHolder;
            rowViewHolder.Text1.Text = Strings.Setting_AlarmTone;
            rowViewHolder.Text2.Text = Strings.Setting_AlarmTone_Description;
        }

        private void SetAutoLogoutRateView(SettingBaseViewHolder viewHolder)
        {
            var rowViewHolder = viewHolder as TwoRowViewHolder;
            rowViewHolder.Text1.Text = Strings.Setting_AutoLogoutRate;
            // The saved auto-logout rate is turned into its display text by the helper.
            rowViewHolder.Text2.Text = UISettingsHelper.GetAutoLogoutRateText(CoreManager.Instance.AppSettings.AutoLogoutRate);
        }

        private void SetPingRateView(SettingBaseViewHolder viewHolder)
        {
            var rowViewHolder = viewHolder as TwoRowViewHolder;
            rowViewHolder.Text1.Text = Strings.Setting_PingRate;
            int intervalRate = CoreManager.Instance.AppSettings.PingInterval;
            // The saved ping interval is turned into its display text by the helper.
            rowViewHolder.Text2.Text = UISettingsHelper.GetPingRateText(intervalRate);
        }

        private void SetResponseTimeoutView(SettingBaseViewHolder viewHolder)
        {
            var rowViewHolder = viewHolder as TwoRowViewHolder;
            rowViewHolder.Text1.Text = Strings.Setting_ResponseTimeout;
            int intervalRate = CoreManager.Instance.AppSettings.ResponseTimeOut;
            // The saved response timeout is turned into its display text by the helper.
            rowViewHolder.Text2.Text = UISettingsHelper.GetResponseTimeoutText(intervalRate);
        }

        private void SetBluetoothView(SettingBaseViewHolder viewHolder)
        {
            var rowViewHolder = viewHolder as TwoRowViewHolder;
            rowViewHolder.Text1.Text = Strings.Setting_Bluetooth;
            rowViewHolder.Text2.Text = Strings.Setting_Bluetooth_Description;
        }
    }

    #endregion
}
