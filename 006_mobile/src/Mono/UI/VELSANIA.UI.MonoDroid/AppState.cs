/*
 * Holds app-wide UI state in one instance reached through Instance. OnCreate must be called once
 * with the Application, on the thread that should count as the UI thread. It records that thread,
 * initializes CoreManager with locales and build type, and stores device information. It also
 * subscribes to the state machine's inactivity, preload and state-change events, starts push
 * notifications and creates the UIWizardHost. State-machine events may arrive on other threads, so
 * the handlers route their work through RunOnUiThread and then show or hide logout dialogs and
 * error alerts on CurrentActivity, and OnDestroy removes the subscriptions OnCreate added.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Java.Lang;
using Android.Content;
using Android.App;
using Android.OS;
using VELSANIA.Core;
using Common.Util;
using VELSANIA.Core.States;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.Error;
using android.slidingmenu.lib;
using VELSANIA.UI.Main.Login;
using Android.Content.Res;
using Java.Util;
using VELSANIA.UI.Main;
using VELSANIA.UI.Plugins;
using static Common.Plugins.PluginsHost;
using Plugin.Clipboard;

namespace VELSANIA.UI
{
	public class AppState
	{
		/// <summary>
		/// Keeps the single instance in a static readonly field, so the private constructor runs
		/// once, during type initialization, which the runtime makes thread-safe.
		/// </summary>
		public class Nested
		{
			public static readonly AppState Instance = new AppState();
		}

		/// <summary>
		/// The parameterless Handler binds to the looper of the thread that constructs this
		/// instance; RunOnUiThread posts to it whenever the caller is not the thread recorded in
		/// OnCreate.
		/// </summary>
		private global::Android.OS.Handler mHandler = new Handler();
		/// <summary>
		/// Set in OnCreate; while it is still null, every RunOnUiThread call is posted rather than
		/// run inline.
		/// </summary>
		private System.Threading.Thread mUiThread = null;

		/// <summary>
		/// Raised from OnCreate right after the host is built, so a handler must be attached
		/// through Instance before OnCreate runs in order to see it.
		/// </summary>
		public event Action<UIWizardHost> UIWizardHostCreated;
		public event Action UIWizardHostDestroyed;

		public static AppState Instance
		{
			get
			{
				return Nested.Instance;
			}
		}

		public UIWizardHost WizardHost { get; private set; }

		/// <summary>
		/// 現在起動中のアクティビティを取得します。
		/// </summary>
		/// <value>The current activity.</value>
		public BaseActivity CurrentActivity
		{
			get;
			set;
		}

		public bool FirstUiStart = true;

		private Application mApplication = null;
		public Application Application
		{
			get
            {
                return mApplication;
            }
		}

        private MOBPushNotification mFirebaseManager;

		/// <summary>
		/// Private so the only instance is the one held by Nested.
		/// </summary>
		private AppState()
		{
		}

		/// <summary>
		/// Must run before anything reads Application, including CommonErrorHelper.GetString, which
		/// stays null until this assignment.
		/// </summary>
		public void OnCreate(Application app)
		{
			mApplication = app;

			mUiThread = System.Threading.Thread.CurrentThread;

			#region CoreManagerの初期化
			ApplicationInfo.ApplicationModeType appMode = ApplicationInfo.ApplicationModeType.PROD;
			// The supported locales come as one string separated by '|', so a value such as
			// "ja|en" becomes two entries.
			string[] supportedLocale = Strings.Locale.Split('|');

            ApplicationInfo.AppBuildType appBuildType = BuildConfig.BuildType;

            CoreManager.Instance.Initialize(appMode, supportedLocale, appBuildType);

			#region 端末情報の保存

			string appVersion = "4.2.6883";
			string osVersion = Build.VERSION.Release;
			string manufacturer = Build.Manufacturer;
			string model = Build.Model;
			string deviceId = CoreManager.Instance.AppSettings.DeviceId;
			// The device id is produced once: when settings hold none, the Android secure id is
			// read and saved with Update, so later starts reuse the stored value.
			if (string.IsNullOrEmpty(deviceId))
			{
				deviceId = Android.Provider.Settings.Secure.GetString(Application.ApplicationContext.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
				CoreManager.Instance.AppSettings.DeviceId = deviceId;
				CoreManager.Instance.AppSettings.Update();
			}

			// Dictionary.Add throws on a duplicate key, so the PhoneInfo keys must be distinct.
			IDictionary<string, string> info = new Dictionary<string, string>();
			info.Add(PhoneInfo.APPVERSION, appVersion);
			info.Add(PhoneInfo.OS,         "Android");
			info.Add(PhoneInfo.OSVERSION,  osVersion);
			info.Add(PhoneInfo.MANUFACTURER,manufacturer);
			info.Add(PhoneInfo.MODEL,      model);
			info.Add(PhoneInfo.DEVICEID,   deviceId);

			#endregion

			// Each of the three handlers attached in OnCreate is detached again in OnDestroy.
			CoreManager.Instance.Machine.OnUserInactivity += HandleOnUserInactivity;
			CoreManager.Instance.Machine.PreloadStateChanged += HandlePreloadStateChanged;
			CoreManager.Instance.SetPhoneInformation(info);

			CoreManager.Instance.TryUnregisterOrphanedPush();

			CoreManager.Instance.Machine.StateChanged += HandleOnStateChanged;

			#endregion

			// Kept in a field so OnDestroy can call Uninitialize on the same instance.
			mFirebaseManager = new MOBPushNotification(app);
			mFirebaseManager.Initialize();

			InitWizardHost();
		}

		/// <summary>
		/// mFirebaseManager is assigned only in OnCreate, so this must follow a completed OnCreate.
		/// </summary>
		public void OnDestroy()
		{
			CoreManager.Instance.Machine.StateChanged -= HandleOnStateChanged;

			CoreManager.Instance.Machine.PreloadStateChanged -= HandlePreloadStateChanged;

			CoreManager.Instance.Machine.OnUserInactivity -= HandleOnUserInactivity;

			mFirebaseManager.Uninitialize();
		}

		private void InitWizardHost()
		{
			WizardHost = new UIWizardHost();

			if (UIWizardHostCreated != null) UIWizardHostCreated(WizardHost);
		}

		/// <summary>
		/// Clears the host before raising UIWizardHostDestroyed, so handlers see WizardHost as
		/// null; a second call finds no host and raises nothing.
		/// </summary>
		private void DestroyWizardHost()
		{
			if (WizardHost != null)
			{
				WizardHost = null;

				if (UIWizardHostDestroyed != null) UIWizardHostDestroyed();
			}
		}

		/// <summary>
		/// When called off the UI thread the dialog dismissal is only posted, so Disconnect may run
		/// before the dialog is actually dismissed.
		/// </summary>
		public void HandleAutoLogoutTimerExpired()
		{
			if (CoreManager.Instance.Machine != null)
			{
				D.LogD("ShowLogoutDialog");

				RunOnUiThread(() =>
				{
					CurrentActivity.DismissAutoLogoutDialog();
				});

				CoreManager.Instance.Machine.Disconnect();
			}
		}

		/// <summary>
		/// CurrentActivity is checked inside the lambda because it is read only when the posted
		/// action runs, which can be later than this call.
		/// </summary>
		private void HandleOnUserInactivity()
		{
			D.LogD("ShowAutoLogoutDialog");
			RunOnUiThread(() =>
			{
				if (CurrentActivity != null)
				{
					CurrentActivity.ShowAutoLogoutDialog();
				}
			});
		}

		private void HandlePreloadStateChanged(object sender, bool isRunning)
		{
		}

		private void HandleOnStateChanged(object sender, CoreStateChangedEventArgs e)
		{
			// Only transitions into Disconnected and LoggedOut are acted on; every other state
			// falls through the switch without effect.
			RunOnUiThread(() =>
			{
				switch (e.CurrentState.Name)
				{
					#region Disconnected

					case SystemCoreState.Disconnected:
						{
							// Disconnected is handled only when it directly follows LoggedOut,
							// meaning after a logout has completed.
							if (e.PreviousState.Name == SystemCoreState.LoggedOut)
							{
								// Hide the Logout dialog.
								if (AppState.Instance.CurrentActivity != null && AppState.Instance.CurrentActivity.IsResumed)
								{
									// The dialog is dismissed and the login screen is shown only
									// while the activity is resumed.
									D.LogD("HideLogoutDialog");
									AppState.Instance.CurrentActivity.DismissLogoutDialog();
									AppState.Instance.CurrentActivity.SwitchContent(LoginFragment.NewInstance(), BaseSlidingActivity.EChangeFragmentType.BackToHome);
								}
								
								// An alert is shown only for a transition that was not cancelled
								// and whose new state carries an error.
								if (!e.IsCancelled && e.CurrentState.Error != null)
								{
									CommonErrorHelper helper = new CommonErrorHelper();
									// With an empty title the helper returns just the error-code
									// string, which is why the check below compares the title to
									// "E0" directly.
									string title = helper.GetErrorTitle(e.ErrData, string.Empty);
									string message = helper.GetErrorMessage(e.ErrData, VELSANIA.Core.Resources.Strings.Strings.Login_Lbl_ConnectionError);

									//E0エラーかつメッセージが空の場合（サーバからのメッセージが空だった場合）は社名不一致のケース
									//有り得ないエラー（サーバからのメッセージが空）のため
									if (title == "E0" && string.IsNullOrEmpty(message))
									{
										// The replacement message is formatted with one of two
										// fixed names chosen by AppConstants.COMPANY.
										if(AppConstants.COMPANY == ApplicationInfo.AppCompanyType.LanvoTia) 
										{
                        					message = string.Format(VELSANIA.Core.Resources.Strings.Strings.Login_ConnectionFail_E0UnknownError, "LanvoTia");
										}
										else
										{
											message = string.Format(VELSANIA.Core.Resources.Strings.Strings.Login_ConnectionFail_E0UnknownError, "MELVORIO");
										}
									}
                                   
									if (CurrentActivity != null)
									{
										string btnText = Strings.App_Dialog_Ok;
										CurrentActivity.CreateAndShowAlert(title, message, btnText, null, null, null, null, null);
									}
								}
							}
							break;
						}

					#endregion

					#region LoggedOut

					case SystemCoreState.LoggedOut:
						{
							// The condition reduces to: the previous state is Offline, PreReady,
							// Loading or Ready; a LoggedOut reached from any other state shows no
							// dialog.
							if (!(e.PreviousState.Name != VELSANIA.Core.States.SystemCoreState.Offline
							    && e.PreviousState.Name != VELSANIA.Core.States.SystemCoreState.PreReady
							    && e.PreviousState.Name != VELSANIA.Core.States.SystemCoreState.Loading)
							   || e.PreviousState.Name == VELSANIA.Core.States.SystemCoreState.Ready) // This is a main operation state. we need to show Logout dialog here.
							{
								// Show the Logout dialog.
								if (AppState.Instance.CurrentActivity != null)
								{
									D.LogD("ShowLogoutDialog");
									AppState.Instance.CurrentActivity.ShowLogoutDialog();
								}
							}
							break;
						}

					#endregion
				}
			});
		}

		/// <summary>
		/// Runs the action inline when called on the thread recorded in OnCreate; otherwise it
		/// posts the action to mHandler and returns at once, so callers must not rely on it having
		/// run.
		/// </summary>
		public void RunOnUiThread(Action action)
		{
			System.Threading.Thread currentThread = System.Threading.Thread.CurrentThread;
			if (currentThread != mUiThread)
			{
				if (mHandler != null)
				{
					mHandler.Post(action);
				}
			}
			else
			{
				action();
			}
		}

		/// <summary>
		/// Same dispatch as the Action overload, for Java runnables.
		/// </summary>
		public void RunOnUiThread(IRunnable action)
		{
			System.Threading.Thread currentThread = System.Threading.Thread.CurrentThread;
			if (currentThread != mUiThread)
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
	}
}
