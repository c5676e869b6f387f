/*
 * Runs the login screen. It builds the form from localized strings, fills the server, username and
 * password fields from the selected server profile or from saved state, and starts a connection
 * through the core state machine. While resumed, it listens to the machine's StateChanged event.
 * Each new state passes through the CoreState setter into UpdateUiCoreState, which hides the login
 * button, shows or dismisses a progress dialog, and after connecting saves credentials and moves
 * on. A login click can first open a terms dialog, whose positive button then calls PerformLogin.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Android.App;
using Android.OS;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;
using Common.Plugins;
using Common.Util;
using VELSANIA.Core;
using VELSANIA.Core.Error;
using VELSANIA.Core.Main.Profile.Controller;
using VELSANIA.Core.Main.Profile.Model;
using VELSANIA.Core.Main.Setting;
using VELSANIA.Core.Plugins;
using VELSANIA.Core.States;
using VELSANIA.UI.Helpers;
using VELSANIA.UI.Main.Policy;
using VELSANIA.UI.Main.Profile;

using Android.Content;

using AndroidApp = Android.App.Application;

using VELSANIA.Core.DataProvider.Mock;

namespace VELSANIA.UI.Main.Login
{
	/// <summary>
	/// Content fragment with no side menus or title. OnCreateView assigns the view fields that
	/// OnResume, the click handlers and UpdateUiCoreState all use, so it must run before them.
	/// </summary>
	public class LoginFragment : BaseFragment
	{
		#region Constants

		/// <summary>
		/// Intent extra key. When this extra is non-empty after a successful connect, the Alarm
		/// plugin opens instead of the first view.
		/// </summary>
		static readonly string ALERTMSG = "alertmsg";
		/// <summary>
		/// Tag for the progress dialog shown through the parent activity. It is also passed to
		/// IsDialogDisplayed so the dialog is not shown twice.
		/// </summary>
		static string BUNDLE_TAG_PROGRESS = "ProgressDialog";
		static string BUNDLE_TAG_TERM = "TermAndConditionDialog";

		#endregion



		#region Private Fields
		
		/// <summary>
		/// Localized texts, loaded by InitializeStaticString in OnCreate before OnCreateView reads
		/// them.
		/// </summary>
		string mTermsAndCondition;
		string mPrivacyPolicy;
		string mNoSelectedProfile;
		string mMockDataError;

		/// <summary>
		/// Credentials restored from saved state. In OnResume a non-empty value here takes priority
		/// over the profile's stored value, and selecting a profile clears both.
		/// </summary>
		string mUsername;
		string mPassword;

		/// <summary>
		/// Saved and restored with the instance, so after a recreation the profile selector does
		/// not reopen by itself.
		/// </summary>
		private bool mIsFirstLoad = true;
		/// <summary>
		/// Id of the view to refocus in OnResume. -1 means none.
		/// </summary>
		private int mFocusId = -1;

		/// <summary>
		/// Kept so that HandleProfileSelectorClosed can unsubscribe from the same instance it
		/// subscribed to.
		/// </summary>
		ProfileSelectorFragment mProfileSelectorFragment;
		/// <summary>
		/// Non-null while this fragment owns a progress dialog. ShowProgressDialog builds one only
		/// when this is null, and DismissProgressDialog resets it.
		/// </summary>
		LoginProgressDialogFragment mDialog;

		#endregion



		#region Private child fragment Fields
		
		TextView mTxtServer;
		TextView mTxtUserName;
		TextView mTxtPassword;
		Button mButtonLogin;
		TextView mTermsAndCondition2;
		TextView mTermsAndCondition3;
		#endregion



		#region Cached Core's State

		/// <summary>
		/// Last core state the UI was drawn for. OnResume writes it directly.
		/// </summary>
		SystemCoreState mCoreState;

		public SystemCoreState CoreState
		{
			get { return mCoreState; }
			set
			{
				// An unchanged value is ignored, so repeated notifications of the same state do
				// not redraw or reopen the dialog.
				if (mCoreState != value)
				{
                    mCoreState = value;
                    UpdateUiCoreState();
				}
		    }
		}

		/// <summary>
		/// Posts to the UI thread and does nothing unless the fragment is resumed. OnResume calls
		/// it again, so a state that arrives while paused is applied later.
		/// </summary>
		protected virtual void UpdateUiCoreState()
		{
            RunOnUiThread(() =>
			{
				if (this.IsResumed)
				{
					switch (CoreState)
					{
						// Not connected, so the progress dialog is closed and the login button is
						// shown again.
						case SystemCoreState.UNDEFINED:
							DismissProgressDialog();
                            mButtonLogin.Visibility = ViewStates.Visible;
                            break;

                        case SystemCoreState.IDLE:
							mButtonLogin.Visibility = ViewStates.Invisible;
							ShowProgressDialog();
							break;

						case SystemCoreState.CONNECTING:
						case SystemCoreState.DISCONNECTING:
						case SystemCoreState.DOWNLOAD_DATA:
						case SystemCoreState.RESET_DATA:
						case SystemCoreState.INITIALIZING:
							mButtonLogin.Visibility = ViewStates.Invisible;
							// On API level 10 and below, the locale is applied again before the
							// dialog's strings are shown.
							if(Build.VERSION.SdkInt <= BuildVersionCodes.GingerbreadMr1)
								ResourceHelper.UpdateLocale(Context, CoreManager.Instance.AppSettings.SelectedLocale);
							ShowProgressDialog();
							break;

						// Login has succeeded. The dialog stays up while the app moves to the next
						// screen.
						case SystemCoreState.CONNECTED:
						case SystemCoreState.INITIALIZED:
							mButtonLogin.Visibility = ViewStates.Invisible;
                                ShowProgressDialog();
                                ApplicationSetting appSettings = CoreManager.Instance.AppSettings;

							var serverSettings = CoreManager.Instance.ServerSettings;

							var serverProfileController = new ServerProfileController();
							var selectedServerProfile = serverProfileController.GetSelectedProfile();

                            // The assert only flags a missing profile in debug builds, and the
                            // check below still guards release builds.
                            D.Assert(selectedServerProfile != null);

							if (selectedServerProfile != null)
							{
								UpdateLocale(appSettings.SelectedLocale);
								// With SaveAuth set, the typed credentials are written back to the
								// profile, so the next OnResume can prefill them and auto-login
								// can use them.
								if (selectedServerProfile.SaveAuth)
								{
									selectedServerProfile.Username = this.mTxtUserName.Text;
									selectedServerProfile.Password = this.mTxtPassword.Text;
									serverProfileController.Edit(selectedServerProfile.Id.Value, selectedServerProfile);
								}
							}
						
							string alertMessage = Activity.Intent.GetStringExtra(ALERTMSG);
							if (!string.IsNullOrEmpty(alertMessage))
							{
								PluginsHost pluginHost = CoreManager.Instance.PluginHost;
								if (pluginHost != null&&pluginHost.HasPlugin("Alarm"))
								{
									IUIPlugin alarmPlugin = (IUIPlugin)pluginHost.Plugins["Alarm"];
									alarmPlugin.Invoke(CoreManager.Instance.PluginHost, new PluginInvokeParam(this.ParentActivity, android.slidingmenu.lib.BaseSlidingActivity.EChangeFragmentType.ReplaceBack));
								}
							}
							else
							{
								// Without an alert extra, the first view opens and the dialog is
								// closed here. On the alert path the dialog is left to the
								// plugin's navigation.
								ParentActivity.InvokeFirstView();
								DismissProgressDialog();
							}
							break;

                        case SystemCoreState.IDENTITYVERIFICATION:
								mButtonLogin.Visibility = ViewStates.Invisible;
								ShowProgressDialog();
								break;

						// Only hides the button and leaves any progress dialog as it is.
						case SystemCoreState.TIMEOUT:
							mButtonLogin.Visibility = ViewStates.Invisible;
							break;
					}
				}
			});
		}

		#endregion



		#region Constructors

		public LoginFragment()
		{
			RetainInstance = false;

			HasLeftMenu = false;
			HasRightMenu = false;
            HasTitle = false;
			IsContentFragment = true;
		}

		public static LoginFragment NewInstance()
		{
			return new LoginFragment();
		}

		#endregion

		#region Oveerride Methods

		/// <summary>
		/// Keys match those read in OnCreate. The activity's focused view is preferred, and the
		/// view's own focus is used only when there is no activity.
		/// </summary>
		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			outState.PutBoolean("mIsFirstLoad", mIsFirstLoad);
			outState.PutInt("CoreState", (int)CoreState);
            outState.PutString("mTxtUserName", (mTxtUserName!=null) ? mTxtUserName.Text : string.Empty);
            outState.PutString("mTxtPassword", (mTxtPassword != null) ? mTxtPassword.Text : string.Empty);
            if (Activity != null)
            {
                if (Activity.CurrentFocus != null)
                {
                    mFocusId = Activity.CurrentFocus.Id;
                }
            }
            else if (View != null)
            {
                mFocusId = View.FindFocus().Id;
            }
            outState.PutInt("mFocusId", mFocusId);
		}

		/// <summary>
		/// Setting CoreState here goes through the setter, but UpdateUiCoreState does nothing yet
		/// because the fragment is not resumed.
		/// </summary>
		public override void OnCreate(Bundle savedInstanceState)
		{
            base.OnCreate(savedInstanceState);

			if (savedInstanceState != null)
			{
				mIsFirstLoad = savedInstanceState.GetBoolean("mIsFirstLoad");
				CoreState = (SystemCoreState)savedInstanceState.GetInt("CoreState");
                mUsername = savedInstanceState.GetString("mTxtUserName");
                mPassword = savedInstanceState.GetString("mTxtPassword");
                mFocusId = savedInstanceState.GetInt("mFocusId");
            }

			InitializeStaticString();
		}

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

		/// <summary>
		/// COMPANY_A builds fill the EULA labels. Other builds inflate the same layout with a light
		/// theme and show a connection error label.
		/// </summary>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
		{
			ApplicationInfo.AppCompanyType company = AppConstants.COMPANY;
		    

            View theFragmentView;
			if (company == ApplicationInfo.AppCompanyType.COMPANY_A)
			{
                theFragmentView = CreateView(inflater, viewGroup, bundle, Resource.Layout.login_view);
				
				var lblEULA1 = theFragmentView.FindViewById<TextView>(Resource.Id.login_lbl_eula1);
				lblEULA1.Text = VELSANIA.Core.Resources.Strings.Strings.Login_Lbl_TermsAndCondition1;
				
				var lblEULA2 = theFragmentView.FindViewById<TextView>(Resource.Id.login_lbl_eula2);
				lblEULA2.Text = VELSANIA.Core.Resources.Strings.Strings.Login_TermsAndCondition;
			
				var lblEULA3 = theFragmentView.FindViewById<TextView>(Resource.Id.login_lbl_eula3);
				lblEULA3.Text = VELSANIA.Core.Resources.Strings.Strings.Login_PrivacyPolicy;
			    
			}
            else
            {
                // Wrapping the parent activity in a ContextThemeWrapper makes only this inflation
                // use Theme.Light.
                const int themeLight = Android.Resource.Style.ThemeLight;
                var contextThemeWrapper = new ContextThemeWrapper(this.ParentActivity, themeLight);
                var localInflater = inflater.CloneInContext(contextThemeWrapper);

                theFragmentView = CreateView(localInflater, viewGroup, bundle, Resource.Layout.login_view);

                var lblErrorMessage = theFragmentView.FindViewById<TextView>(Resource.Id.login_lbl_error);
                lblErrorMessage.Text = VELSANIA.Core.Resources.Strings.Strings.Login_Lbl_ConnectionError;
            }

			var lblServer = theFragmentView.FindViewById<TextView>(Resource.Id.login_lbl_server);
			lblServer.Text = VELSANIA.Core.Resources.Strings.Strings.LoginOption_Lbl_Server;
			
			var lblUsername = theFragmentView.FindViewById<TextView>(Resource.Id.login_lbl_username);
			lblUsername.Text = VELSANIA.Core.Resources.Strings.Strings.LoginOption_Lbl_Username;
			
			var lblPassword = theFragmentView.FindViewById<TextView>(Resource.Id.login_lbl_password);
			lblPassword.Text = VELSANIA.Core.Resources.Strings.Strings.LoginOption_Lbl_Password;
			
			mButtonLogin = theFragmentView.FindViewById<Button>(Resource.Id.login_btn_login);
			mButtonLogin.Text = VELSANIA.Core.Resources.Strings.Strings.LoginOption_But_Login;
			mButtonLogin.Click += HandleLoginButtonClicked;
			
			this.mTxtServer = theFragmentView.FindViewById<TextView>(Resource.Id.login_txt_server);
			this.mTxtUserName = theFragmentView.FindViewById<TextView>(Resource.Id.login_txt_username);
			this.mTxtPassword = theFragmentView.FindViewById<TextView>(Resource.Id.login_txt_password);
            
            Assembly asm = AppState.Instance.Application.GetType().Assembly;
            var lblConfigVersion = theFragmentView.FindViewById<TextView>(Resource.Id.login_lbl_version);

		    String appVersionString = "v4.2.6883";

            lblConfigVersion.Text = appVersionString;

            //check company
            if (company == ApplicationInfo.AppCompanyType.COMPANY_A)
            {
                // For COMPANY_A, the first EULA label is hidden. The other two become tappable
                // links that open the terms and the privacy pages.
                var lblEULA1 = theFragmentView.FindViewById<TextView>(Resource.Id.login_lbl_eula1);
                lblEULA1.Visibility = ViewStates.Gone;

                mTermsAndCondition2 = theFragmentView.FindViewById<TextView>(Resource.Id.login_lbl_eula2);
                mTermsAndCondition2.Text = mTermsAndCondition;
                // LinkMovementMethod lets link spans inside the text react to taps.
                mTermsAndCondition2.MovementMethod = LinkMovementMethod.Instance;
                mTermsAndCondition2.Click += new EventHandler(HandleTermAndConditionClicked);
                UrlSpanNoUnderline.StripUnderlines(mTermsAndCondition2);

                mTermsAndCondition3 = theFragmentView.FindViewById<TextView>(Resource.Id.login_lbl_eula3);
                mTermsAndCondition3.Text = mPrivacyPolicy;
                mTermsAndCondition3.MovementMethod = LinkMovementMethod.Instance;
                mTermsAndCondition3.Click += new EventHandler(HandlePrivacyPolicyClicked);
                UrlSpanNoUnderline.StripUnderlines(mTermsAndCondition3);
            }

			mTxtServer.Click += new EventHandler(HandleServerUriClick);

			return theFragmentView;
		}

		public override void OnDestroyView()
		{
			base.OnDestroyView();

			// Detaches the handlers added in OnCreateView. The same company check means that only
			// handlers that were attached get removed.
			mButtonLogin.Click -= HandleLoginButtonClicked;
		    if (AppConstants.COMPANY == ApplicationInfo.AppCompanyType.COMPANY_A)
		    {
                mTermsAndCondition2.Click -= HandleTermAndConditionClicked;
                mTermsAndCondition3.Click -= HandlePrivacyPolicyClicked;
		    }
			mTxtServer.Click -= HandleServerUriClick;
		}

		/// <summary>
		/// Prefills the form, may start an auto-login or open the profile selector, redraws for the
		/// current state, then subscribes to state changes.
		/// </summary>
		public override void OnResume()
		{
			base.OnResume();

			ApplicationSetting appSettings = CoreManager.Instance.AppSettings;

			var serverProfileController = new ServerProfileController();
			var selectedServerProfile = serverProfileController.GetSelectedProfile();

			var serverProfileDisplayName = selectedServerProfile == null ? mNoSelectedProfile : (!string.IsNullOrEmpty(selectedServerProfile.DisplayName)? selectedServerProfile.DisplayName : selectedServerProfile.Uri.Trim());
			this.mTxtServer.Text = serverProfileDisplayName;

			var serverProfileUsername = selectedServerProfile == null ? string.Empty : selectedServerProfile.Username;
			this.mTxtUserName.Text = string.IsNullOrEmpty(this.mUsername) ? serverProfileUsername : this.mUsername;

			var serverProfilePassword = selectedServerProfile == null ? string.Empty : selectedServerProfile.Password;
			this.mTxtPassword.Text = string.IsNullOrEmpty(this.mPassword) ? serverProfilePassword : this.mPassword;

			var machine = CoreManager.Instance.Machine;
			if (machine.State.Name == SystemCoreState.UNDEFINED)
			{
				// Auto-login runs only while the machine is UNDEFINED and the profile has a Uri,
				// the app is flagged as logged in, and credentials are saved. Otherwise, on the
				// first load with no profile, the selector opens.
				if (selectedServerProfile != null
					&& !string.IsNullOrEmpty(selectedServerProfile.Uri)
					&& appSettings.IsLoggedIn
					&& selectedServerProfile.SaveAuth)
					{
					PerformLogin(true);
				}
				else if (this.mIsFirstLoad && selectedServerProfile == null)
				{
					ShowProfileSelector();
				}
			}

			// The field is set directly and the UI is redrawn explicitly, because the setter would
			// skip an unchanged state.
			this.mCoreState = CoreManager.Instance.Machine.State.Name;
			UpdateUiCoreState();

            this.mIsFirstLoad = false;
			// Paired with the unsubscription in OnPause, so state events reach this fragment only
			// while it is resumed.
			CoreManager.Instance.Machine.StateChanged += HandleStateChanged;

			if (mFocusId != -1)
			{
				// The saved focus is restored and the soft keyboard is raised for that view.
				View v = View.FindViewById(mFocusId);
				if (v != null)
				{
					v.RequestFocus();
					ParentActivity.ShowSoftKeyboard(v);
				}
			}
		}

		public override void OnPause()
		{
			base.OnPause();
			CoreManager.Instance.Machine.StateChanged -= HandleStateChanged;

            ParentActivity.HideSoftKeyboard(View);
		}

		/// <summary>
		/// May be raised from any thread, because UpdateUiCoreState posts its work to the UI
		/// thread.
		/// </summary>
		void HandleStateChanged(object obj, CoreStateChangedEventArgs e)
		{
			D.LogD("LoginFragment - HandleStateChanged - CurrentState: " + e.CurrentState.Name);
			this.CoreState = e.CurrentState.Name;
		}

		#endregion



		#region UI Controls Events Handlers

		void HandleServerUriClick(object sender, EventArgs e)
		{
			ShowProfileSelector();
		}

		void HandlePrivacyPolicyClicked(object sender, EventArgs e)
		{
			ShowPrivacyPolicyPage();
		}

		void HandleTermAndConditionClicked(object sender, EventArgs e)
		{
			ShowTermsAndConditionPage();
		}

		/// <summary>
		/// Rejects an invalid profile URL first. The terms dialog is required only on a COMPANY_A
		/// DEVICE_INSPECT build, and only when NeedPromptToc is set or the typed username differs
		/// from SavedUser. For example, with SavedUser "alice" and "bob" typed, the dialog appears.
		/// </summary>
		void HandleLoginButtonClicked(object sender, EventArgs e)
		{
			ApplicationSetting appSettings = CoreManager.Instance.AppSettings;

			var serverProfileController = new ServerProfileController();
			var selectedServerProfile = serverProfileController.GetSelectedProfile();

			var url = selectedServerProfile == null ? string.Empty : selectedServerProfile.Uri;
			if (!ValidateUri(url))
			{
				Toast.MakeText(Context, VELSANIA.Core.Resources.Strings.Strings.login_invalid_url, ToastLength.Short).Show();
				return;
			}

			bool isToPromptTC = AppConstants.COMPANY == ApplicationInfo.AppCompanyType.COMPANY_A && 
				AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.DEVICE_INSPECT &&
				(appSettings.NeedPromptToc || !CoreManager.Instance.AppSettings.SavedUser.Equals(mTxtUserName.Text));

			if (isToPromptTC)
			{
				ShowTermsAndConditionDialog();			}
			else
			{
				PerformLogin(false);
			}
		}

		/// <summary>
		/// A newly chosen profile clears the cached credentials and focus, so OnResume loads that
		/// profile's values.
		/// </summary>
		void HandleProfileSelectorSelected()
		{
			this.mUsername = string.Empty;
			this.mPassword = string.Empty;
            this.mFocusId = -1;
		}

		/// <summary>
		/// Each ShowProfileSelector call creates a new selector, so its handlers are removed here
		/// on close.
		/// </summary>
		void HandleProfileSelectorClosed()
		{
			mProfileSelectorFragment.ProfileSelectorSelected -= HandleProfileSelectorSelected;
			mProfileSelectorFragment.ProfileSelectorClosed -= HandleProfileSelectorClosed;
		}

		#endregion



		#region Private Methods

		void InitializeStaticString()
		{
		    mTermsAndCondition = VELSANIA.Core.Resources.Strings.Strings.Login_TermsAndCondition;
			mPrivacyPolicy = VELSANIA.Core.Resources.Strings.Strings.Login_PrivacyPolicy;
			mNoSelectedProfile = VELSANIA.Core.Resources.Strings.Strings.Login_Lbl_NoSelectedProfile;
			mMockDataError = VELSANIA.Core.Resources.Strings.Strings.Login_Lbl_MockDataError;
		}

		void ShowProfileSelector()
		{
		    mProfileSelectorFragment = ProfileSelectorFragment.NewInstance();
		    mProfileSelectorFragment.ProfileSelectorSelected += HandleProfileSelectorSelected;
			mProfileSelectorFragment.ProfileSelectorClosed += HandleProfileSelectorClosed;
			this.ParentActivity.SwitchContent(mProfileSelectorFragment, android.slidingmenu.lib.BaseSlidingActivity.EChangeFragmentType.AddBack);
		}

		/// <summary>
		/// Returns Uri.TryCreate's result with UriKind.Absolute. Callers pass string.Empty when no
		/// profile is selected.
		/// </summary>
		private bool ValidateUri(string testAddress)
		{
			if(!testAddress.StartsWith("http") || !testAddress.StartsWith("https"))
            {
                testAddress = "http://" + testAddress;
            }
			Uri uri;
			return (Uri.TryCreate(testAddress, UriKind.Absolute, out uri));
		}

		/// <summary>
		/// Connects only while the machine is UNDEFINED. SavedUser is stored before connecting,
		/// which is the value the terms check in HandleLoginButtonClicked compares against.
		/// </summary>
		private void PerformLogin(bool isAutoLogin = false)
		{
			ApplicationSetting appSettings = CoreManager.Instance.AppSettings;

			var serverProfileController = new ServerProfileController();
			var selectedServerProfile = serverProfileController.GetSelectedProfile();

			var url = selectedServerProfile == null ? string.Empty : selectedServerProfile.Uri;
			string username = this.mTxtUserName.Text;
			string password = this.mTxtPassword.Text;

			if (!ValidateUri(url))
			{
				Toast.MakeText(Context, VELSANIA.Core.Resources.Strings.Strings.login_invalid_url, ToastLength.Short).Show();
				return;
			}

			var machine = CoreManager.Instance.Machine;
			if (machine.State.Name == SystemCoreState.UNDEFINED)
			{
				var applicationSetting = CoreManager.Instance.AppSettings;
				applicationSetting.SavedUser = this.mTxtUserName.Text;
				applicationSetting.Update();

				if (MockDataManager.IsMockConnection(url, username))
				{
					// Reset mock data if user perform other login which is not auto login
					var resetMockData = isAutoLogin == false && password.Equals("reset");
					// A non-null result means packaging the mock files failed. An error alert is
					// then shown and the connection is never started.
					var errorData = DemoMockHelper.PackageMockFiles(Context.Assets, 
					                                                MockDataJson.MOCK_DATA_FOLDER,
					                                                PathHelper.GetLibraryPath(),
					                                                resetMockData);
					if (errorData != null)
					{
						// Show error msg pop up dialog
						var errorHelper = new CommonErrorHelper();
						string title = errorHelper.GetErrorTitle(errorData, string.Empty);
						string message = errorHelper.GetErrorMessage(errorData, mMockDataError);

						if (ParentActivity != null)
						{
							string btnText = VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Ok;
							ParentActivity.CreateAndShowAlert(title, message, btnText, null, null, null, null, null);
						}
						return;
					}
				}

				// Proceed to login
				machine.Connect(url, username, password, null, isAutoLogin);	
			}
		}

		/// <summary>
		/// The positive button closes the dialog, clears and saves NeedPromptToc, and then logs in.
		/// The two link callbacks close the dialog and open the matching policy page instead.
		/// </summary>
		void ShowTermsAndConditionDialog()
		{
			var listener = new EventHandler<DialogClickEventArgs>((sender, e) =>
			{
				this.PopBackStack();

				ApplicationSetting appSettings = CoreManager.Instance.AppSettings;
				appSettings.NeedPromptToc = false;
				appSettings.Update();

				this.PerformLogin(false);
			});
		
			var theTermAndConditionDialogFragment = new LoginTermAndConditionDialogFragment();
			theTermAndConditionDialogFragment.PositiveButtonEventHandler = listener;
			theTermAndConditionDialogFragment.TermsAndConditionClick += (sender, e) =>
			{
				PopBackStack();
				ShowTermsAndConditionPage();
			};
			theTermAndConditionDialogFragment.PrivacyPolicyClick += (sender, e) =>
			{
				PopBackStack();
				ShowPrivacyPolicyPage();
			};
			if (this.ParentActivity != null)
			{
				this.ParentActivity.ShowDialog(theTermAndConditionDialogFragment, LoginFragment.BUNDLE_TAG_TERM);
			}
		}

		void ShowTermsAndConditionPage()
		{
			var fragment = PolicyLanguageFragment.NewInstance<LoginPolicyLanguageFragment>(PolicyType.Terms);
			this.ParentActivity.SwitchContent(fragment, android.slidingmenu.lib.BaseSlidingActivity.EChangeFragmentType.AddBack);
		}

		void ShowPrivacyPolicyPage()
		{
			var fragment = PolicyLanguageFragment.NewInstance<LoginPolicyLanguageFragment>(PolicyType.Privacy);
			this.ParentActivity.SwitchContent(fragment, android.slidingmenu.lib.BaseSlidingActivity.EChangeFragmentType.AddBack);
		}

		/// <summary>
		/// Builds one dialog per mDialog lifetime. Its Cancel button calls Disconnect on the core
		/// machine.
		/// </summary>
		void ShowProgressDialog()
		{
			if (Build.VERSION.SdkInt <= BuildVersionCodes.GingerbreadMr1)
				ResourceHelper.UpdateLocale(Context, CoreManager.Instance.AppSettings.SelectedLocale);
			if (mDialog == null)
			{
				D.LogD("New Progress Dialog");
				mDialog = new LoginProgressDialogFragment();
				mDialog.ButtonText = VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Cancel;
				mDialog.ButtonEventHandler = (sender, e) => { 
					CoreManager.Instance.Machine.Disconnect();					
				};
 
				if (ParentActivity != null && !ParentActivity.IsDialogDisplayed(BUNDLE_TAG_PROGRESS))
				{
					D.LogD("ShowDialog: {0}", BUNDLE_TAG_PROGRESS);
					ParentActivity.ShowDialog(this.mDialog, BUNDLE_TAG_PROGRESS);

					// Hide keyboard
					ParentActivity.HideSoftKeyboard(View);
				}	
			}	
		}

		/// <summary>
		/// Clears mDialog only when there is a parent activity, so the next ShowProgressDialog
		/// builds a fresh dialog.
		/// </summary>
		void DismissProgressDialog()
		{
			D.LogD("Dismiss Progress Dialog. {0} - {1}", System.Threading.Thread.CurrentThread.ManagedThreadId, System.Threading.Thread.CurrentThread.IsBackground);
			if (ParentActivity != null)
			{
			    ParentActivity.DismissDialog(this.mDialog, BUNDLE_TAG_PROGRESS);
			    mDialog = null;
			}
		}

		/// <summary>
		/// Returns whether the version manager reports the server's PUSH plugin as supported.
		/// </summary>
		bool IsPushPluginSupported()
		{
			var versionManager = CoreManager.Instance.VersionManager;
			if (!versionManager.IsServerPluginSupported(ServerPluginList.PUSH))
			{
				return false;
			}

			return true;
		}

		#endregion
	}
}
