/*
 * Shows the registrations of one key value, narrowed to a single action. The guid, display name
 * and action are set through Initialize, written to the Bundle in OnSaveInstanceState, and read
 * back in OnCreate when the fragment is recreated. OnResume subscribes to the controller's
 * registration-data event and requests a refreshed load, and OnPause unsubscribes, so the handler
 * is attached only while the fragment is resumed. When data arrives, the handler either hides the
 * list or attaches a new adapter holding the filtered rows. All view changes go through
 * RunOnUiThread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using VELSANIA.UI;
using VELSANIA.UI.Main;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Resources.Strings;
using VELSANIA.Core;

namespace VELSANIA.Plugins.Common.KeyValues.UI
{
	public class DashboardKvRegDetailFragment : BaseFragment
	{
        /// <summary>
        /// Created once in the constructor and reused across every resume and pause cycle.
        /// </summary>
        private KeyValuesController mController;

        private string mKeyValueGuid;
        private string mDisplayName;
        private string mAction;
        private bool mHasInfos;

        /// <summary>
        /// Bundle keys shared by OnSaveInstanceState and OnCreate.
        /// </summary>
        private const string KEYVALUE_GUID = "KeyValueGuid";
        private const string KEYVALUE_DISPLAYNAME = "KeyValueDisplayName";
        private const string KEYVALUE_ACTION = "KeyValueAction";

		private ImageButton mInfoButton;

		private ListView mListView;

        private View mView;

		public DashboardKvRegDetailFragment () : base()
		{
			HasLeftMenu = false;
			HasRightMenu = false;
			HasTitle = true;

            IsContentFragment = true;

            mController = new KeyValuesController();
		}

        /// <summary>
        /// Must be called before the fragment is shown: OnCreateView uses the display name as the
        /// title, OnResume loads data by the guid, and the data handler filters on the action.
        /// </summary>
        public void Initialize(string keyValueGuid, string displayName, string action)
        {
            mKeyValueGuid = keyValueGuid;
            mDisplayName = displayName;
            mAction = action;
        }

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			// Only keys present in the Bundle are restored; any missing key keeps the value set by
			// Initialize.
			if (savedInstanceState != null)
			{
				if (savedInstanceState.ContainsKey (KEYVALUE_GUID))
				{
                    mKeyValueGuid = savedInstanceState.GetString(KEYVALUE_GUID);
				}
                if (savedInstanceState.ContainsKey(KEYVALUE_DISPLAYNAME))
                {
                    mDisplayName = savedInstanceState.GetString(KEYVALUE_DISPLAYNAME);
                }
                if (savedInstanceState.ContainsKey(KEYVALUE_ACTION))
                {
                    mAction = savedInstanceState.GetString(KEYVALUE_ACTION);
                }
			}
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
            // The root view is kept so OnResume can look up the list view later.
            mView = CreateView(inflater, container, savedInstanceState, Resource.Layout.dashboard_reg_detail_view);

			InitializeTitleBar ();

            return mView;
		}

		private void InitializeTitleBar()
		{
			TitleBarTitle = mDisplayName;
			TitleBarIcon = Resource.Drawable.ic_menu_main_change_log;

			// Adds an info action to the title bar, wired to OnInfoActionItemClicked.
			mInfoButton = TitleBarView.AddActionItem (Resource.Id.Registration_Menu_ShowInfo, Resource.Drawable.ic_menu_changelog, Strings.App_Dialog_Info, OnInfoActionItemClicked);
		}

		public override void OnResume ()
		{
			base.OnResume ();

			SetSubTitle (CoreManager.Instance.ServerSettings.ServerName);

            if (mController != null)
            {
                // The list view is looked up only once and cached for later resumes.
                if (mListView == null)
                {
					mListView = mView.FindViewById<ListView>(Resource.Id.dashboard_reg_listview_detail);
                }

                // Subscribing before the request means the response event has a handler when it is
                // raised. Pairing this with the unsubscribe in OnPause avoids stacking duplicate
                // handlers.
                RegisterModelEvents();

                // Passing true asks the controller for a refreshed load on every resume.
                GetKeyValuesRegistrations(true);
            }
		}

		public override void OnPause ()
		{
			base.OnPause ();
            if (mController != null)
                UnregisterModelEvents();
		}

		private void UserAccessDeniedAlert ()
        {
			RunOnUiThread (() => {
	            EventHandler<DialogClickEventArgs> okButtonClicked = delegate(object ss, DialogClickEventArgs ee)
	            {
	                AppState.Instance.CurrentActivity.PopBackStack ();
	            };

				// The application name shown in the message depends on which app CoreManager
				// reports. It is formatted into the no-permission text.
				string appName = CoreManager.Instance.IsMELVORIOPoultryApp() ? Strings.MELVORIO_AppName : Strings.BD_AppName;
	            string message = string.Format(Strings.Error_SetDataNoPermission, appName);

	            AppState.Instance.CurrentActivity.CreateAndShowAlert (
	                Strings.App_Dialog_Error_Title,
	                message,
	                Strings.App_Dialog_Ok,
	                okButtonClicked);
            }, "");
        }

		private void GetKeyValuesRegistrations(bool refresh)
        {
			mController.GetKeyValueRegistrations (mKeyValueGuid, refresh);            
        }

		private void RegisterModelEvents()
		{
			mController.OnKeyValuesRegistrationData += RegistrationController_OnKeyValuesRegistrationData;
		}

		private void RegistrationController_OnKeyValuesRegistrationData (object sender, KeyValueRegistrationsEventArgs e)
		{
			// Failed loads are ignored here and leave the list as it was.
			if (e.IsSuccess)
			{
                RegistrationSettingsCacheTable regSettings = mController.GetRegistrationSetting(mKeyValueGuid);
                if (regSettings != null)
                {
                    // Records whether the key value's registration setting has an info section. If
                    // no setting is found, the previous value is kept.
                    mHasInfos = regSettings.HasInfoSection;
                }

                ObservableCollection<RegistrationsCacheTable> items = new ObservableCollection<RegistrationsCacheTable>(e.Registrations);

				// Emptiness is checked on the full result before filtering. For example, three
				// registrations that all have action "A" while mAction is "B" pass this check, and
				// the list is shown with zero rows.
				if (items.Count() < 1)
				{
					// the data is empty, hide the list
					RunOnUiThread (() => {
						mListView.Visibility = ViewStates.Gone;
					}, "");

					return;
				}

                // Matches on exact, case-sensitive string equality with the action passed to
                // Initialize.
                List<RegistrationsCacheTable> newRegList = items.Where(reg => reg.Action == mAction).ToList();

				RunOnUiThread (() => {
					// Each load replaces the adapter with a new one instead of updating the
					// existing adapter.
					mListView.Adapter = new DashboardKvRegDetailAdapter (Activity, newRegList);
					mListView.Visibility = ViewStates.Visible;
				}, "");
			}
		}

        private void ShowInfoButton(bool isVisible)
        {
            RunOnUiThread(() => {
				// Changes the title bar button's visibility on the UI thread.
				mInfoButton.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
            }, "");
        }

		public void OnInfoActionItemClicked (object sender, EventArgs e)
        {
            
        }

		private void UnregisterModelEvents()
		{
			mController.OnKeyValuesRegistrationData -= RegistrationController_OnKeyValuesRegistrationData;
		}

		public override void OnSaveInstanceState (Bundle outState)
		{
			base.OnSaveInstanceState (outState);

            // These three values are what OnCreate reads back when the fragment is recreated.
            outState.PutString (KEYVALUE_GUID, mKeyValueGuid);
            outState.PutString (KEYVALUE_DISPLAYNAME, mDisplayName);
            outState.PutString(KEYVALUE_ACTION, mAction);
		}

	}
}
