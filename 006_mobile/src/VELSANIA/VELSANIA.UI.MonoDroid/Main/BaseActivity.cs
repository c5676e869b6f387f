/*
 * The app's single-top launcher activity. It hosts the sliding content and ties the activity
 * lifecycle to the core state machine, with CoreManager.Instance.Machine. It also manages three
 * kinds of dialog fragment: alert, logout and auto-logout. OnCreate records this activity in
 * AppState, restores the auto-logout wait flag and binds the wizard host. It then applies the
 * locale and routes notification extras to a plugin. OnResume and OnPause read the machine state
 * to decide whether to show the auto-logout or logout dialog, hand an expired timer to AppState,
 * or reset content to the login flow. Each dialog is held in a field but looked up by its tag in
 * SupportFragmentManager, and that lookup alone decides whether it counts as displayed. Every
 * touch is reported to the machine before dispatch.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Media;
using Android.Views;
using Android.Content;
using Android.Content.PM;
using Android.OS;

using Common.Plugins;
using Common.Util;

using VELSANIA.Core;
using VELSANIA.UI.Plugins;
using VELSANIA.UI.Common;
using VELSANIA.Core.Resources;
using VELSANIA.Core.Resources.Strings;
using android.slidingmenu.lib;
using Android.Runtime;
using Android.OS.Storage;
using Java.Lang;
using Android.Support.V4.App;
using VELSANIA.UI.Main.Logout;
using VELSANIA.UI.Main.Login;
using VELSANIA.Core.States;
using VELSANIA.UI.Main.Profile;
using VELSANIA.UI.Main.Settings;

namespace VELSANIA.UI.Main
{
    /// <summary>
    /// With MainLauncher and SingleTop, a new intent reaching this activity while it is on top goes
    /// to OnNewIntent instead of creating a second instance. This is why notification extras are
    /// handled both in OnCreate and in OnNewIntent.
    /// </summary>
    [Activity(Label = "@string/app_name", MainLauncher = true, LaunchMode = LaunchMode.SingleTop, Theme = "@style/ApplicationStyle.NoTitle")]
    public class BaseActivity : BaseSlidingActivity
    {
        /// <summary>
        /// Bundle key that keeps mWaitAutoLogout across activity recreation. OnSaveInstanceState
        /// writes it and OnCreate reads it back.
        /// </summary>
        private const string BUNDLE_TAG_WAIT_AUTOLOGOUT = "BundleWaitAutoLogout";
        /// <summary>
        /// Fragment tags for the three dialog kinds. ShowDialog, InternalDismissDialog and
        /// IsDialogDisplayed all find a dialog by its tag, so the tags must stay distinct.
        /// </summary>
        private const string DLG_ALERT_STR = "AlertDialog";
        private const string DLG_LOGOUT_STR = "LogoutDialog";
        private const string DLG_AUTO_LOGOUT_STR = "AutoLogoutDialog";

        /// <summary>
        /// Id of the notification channel that CreateNotificationChannel registers on Android O and
        /// later.
        /// </summary>
        readonly string CHANNEL_ID = "mob_notification";

        /// <summary>
        /// Current instance of each dialog kind. A dialog's Dismissed handler clears its field, and
        /// so do DismissLogoutDialog, DismissAutoLogoutDialog and DismissAlertDialog. A field can
        /// hold an instance that was never added, for example one created while the activity was
        /// paused.
        /// </summary>
        private AlertDialogFragment mAlertDialog = null;
        private LogoutDialogFragment mLogoutDialog = null;
        private AutoLogoutDialogFragment mAutoLogoutDialog = null;

        protected UIWizardHost WizardHost => AppState.Instance.WizardHost;
        /// <summary>
        /// The cast assumes the sliding content is a BaseFragment; any other content type throws
        /// InvalidCastException here.
        /// </summary>
        protected BaseFragment BaseContent => (BaseFragment)Content;

        /// <summary>
        /// Set true in OnResume and false in OnPause. Dialogs are only committed to the fragment
        /// manager while it is true, because the support fragment manager rejects committing a
        /// transaction after the activity has saved its state.
        /// </summary>
        public bool IsResumed { get; set; }

        Handler mHandler = new Handler();
        /// <summary>
        /// Set in ShowAutoLogoutDialog and cleared only when the dialog's countdown raises
        /// AutoLogoutTimerEnded. On resume it tells OnResume the user was still inside the
        /// countdown, so the dialog is shown again rather than logging out at once.
        /// </summary>
        private bool mWaitAutoLogout = false;

        /// <summary>
        /// The action bar does not slide in this activity. IsResumed starts false so no dialog is
        /// committed before the first OnResume.
        /// </summary>
        public BaseActivity()
        {
            EnableActionBarSlide = false;
            IsResumed = false;
        }

        /// <summary>
        /// Constructor used by the Xamarin runtime to wrap an existing Java instance. The default
        /// constructor's body does not run here, so EnableActionBarSlide keeps whatever value the
        /// base gives it.
        /// </summary>
        protected BaseActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            D.LogD("Start {0} - {1}: {2}", AppState.Instance.Application, this, Intent);

            // Recorded before the base creation so that AppState refers to this instance for the
            // rest of the activity's startup.
            AppState.Instance.CurrentActivity = this;

            base.OnCreate(bundle);

            // Runs on every creation, including recreation after a configuration change.
            EnableCrashReporting();

            // The bundle is null on a fresh launch, so the wait flag then keeps its false default.
            // It is only restored when the activity is recreated from saved state.
            if (bundle != null)
            {
                if (bundle.ContainsKey(BUNDLE_TAG_WAIT_AUTOLOGOUT))
                {
                    mWaitAutoLogout = bundle.GetBoolean(BUNDLE_TAG_WAIT_AUTOLOGOUT);
                }
            }

            // Binds the shared wizard host to this instance; OnDestroy undoes it with
            // UnInitialize.
            WizardHost.Initialize(this);

            // Applies the user's chosen locale from the core settings to this activity's base
            // context.
            ResourceHelper.UpdateLocale(BaseContext, CoreManager.Instance.AppSettings.SelectedLocale);

            // Extras are null for a plain launcher start, and HandleNotificationIntent then does
            // nothing.
            HandleNotificationIntent(Intent.Extras);

            // Cleared once the first creation is done. While it is still true, IsContentValid
            // treats content as invalid in the states its default branch covers.
            AppState.Instance.FirstUiStart = false;

            D.LogD("End {0} - {1}: {2}", AppState.Instance.Application, this, Intent);

            CreateNotificationChannel();
        }

        /// <summary>
        /// Reads the device memory info on each trim callback. TotalMem is only read on JellyBean
        /// and later, because MemoryInfo has that field only from that API level.
        /// </summary>
        public override void OnTrimMemory([GeneratedEnum] TrimMemory level)
        {
            base.OnTrimMemory(level);

            ActivityManager.MemoryInfo mi = new ActivityManager.MemoryInfo();
            ActivityManager.FromContext(this).GetMemoryInfo(mi);
            if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBean)
            {
                D.LogD("{0} - {1}/{2}", this, mi.AvailMem, mi.TotalMem);
            }
            else
            {
                D.LogD("{0} - {1}", this, mi.AvailMem);
            }
        }

        protected override void OnDestroy()
        {
            // Releases the wizard host before the base teardown, matching the Initialize call in
            // OnCreate.
            WizardHost.UnInitialize();

            ActivityManager.MemoryInfo mi = new ActivityManager.MemoryInfo();
            ActivityManager.FromContext(this).GetMemoryInfo(mi);
            if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBean)
            {
                D.LogD("{0} - {1}/{2}", this, mi.AvailMem, mi.TotalMem);
            }
            else
            {
                D.LogD("{0} - {1}", this, mi.AvailMem);
            }
            base.OnDestroy();
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            D.LogD("{0} - {1}", AppState.Instance.Application, this);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            D.LogD("{0} - {1}", AppState.Instance.Application, this);

            // Persists whether the auto-logout countdown was in progress, so a recreated activity
            // can show the dialog again in OnResume.
            outState.PutBoolean(BUNDLE_TAG_WAIT_AUTOLOGOUT, mWaitAutoLogout);
        }

        protected override void OnResume()
        {
            D.LogD("{0} - {1}", AppState.Instance.Application, this);
            // Set before any dialog can be requested below, so ShowAutoLogoutDialog and
            // ShowLogoutDialog commit their fragments during this same call.
            IsResumed = true;
            base.OnResume();

            // When the timer has expired but the state is none of the six listed, such as
            // LOGGED_OFF, nothing happens here and the inactivity timer is not restarted either.
            if (CoreManager.Instance.Machine.IsAutoLogoutTimerExpired())
            {
                // In case user is not login last time, no need to handle auto-logout
                switch (CoreManager.Instance.Machine.State.Name)
                {
                    case SystemCoreState.ONLINE:
                    case SystemCoreState.ACTIVE_NORMAL:
                    case SystemCoreState.ACTIVE_ATTENTION:
                    case SystemCoreState.ACTIVE_PANIC:
                    case SystemCoreState.SECURED:
                    case SystemCoreState.COMPLETED:
                        // Need to display auto-logout dialog
                        if (mWaitAutoLogout)
                        {
                            // Check if the dialog is being displayed
                            // When backgound to foreground, the dialog will be displayed already.
                            // In this case, the dialog is waiting timer to finish.
                            if (!IsAutoLogoutDialogDisplayed)
                            {
                                // The tag lookup returns false after the activity was recreated,
                                // or after the dialog was only created while paused. A new dialog
                                // and countdown then start.
                                ShowAutoLogoutDialog();
                            }
                        }
                        // Not in waiting, in case the timer is finished when app is background
                        else
                        {
                            D.LogD("Activity OnResume HandleAutoLogoutTimerExpired");
                            // The countdown had already ended, or was never shown, so the expiry
                            // is handed straight to AppState without showing the dialog.
                            AppState.Instance.HandleAutoLogoutTimerExpired();
                        }
                        break;
                }
            }
            // Start user inactivity timer before showing Logout dialog
            else
            {
                // Runs only when the auto-logout timer has not expired, so inactivity timing
                // starts again each time the activity comes to the foreground.
                CoreManager.Instance.Machine.RestartUserInactivityTimer();
            }

            // Check State
            switch (CoreManager.Instance.Machine.State.Name)
            {
                // Display Logout Dialog
                case SystemCoreState.LOGGED_OFF:
                    // The tag check stops a second logout dialog from stacking on one that is
                    // still attached after a pause.
                    if (!IsLogoutDialogDisplayed)
                    {
                        D.LogD("ShowLogoutDialog");
                        ShowLogoutDialog();
                    }
                    break;
                case SystemCoreState.LOGGING_IN:
                case SystemCoreState.LOGGED_IN:
                case SystemCoreState.RECOVERING:
                    D.LogD("HideLogoutDialog");
                    // This is called even when no logout dialog exists. DismissDialog then finds
                    // no tagged fragment and mLogoutDialog is null, so nothing is dismissed.
                    DismissLogoutDialog();

                    // Switch to Login fragment
                    // Only switch LoginFragment if not already in LoginFragment
                    var fragType = Content.GetType();
                    // These five types make up the login flow, where the user may stay in these
                    // states. Any other content is replaced by a new LoginFragment as the root.
                    // For example, resuming in LOGGED_IN while AboutFragment is shown switches to
                    // LoginFragment, but a ProfileEditorFragment is kept.
                    if (fragType != typeof(LoginFragment)
                        && fragType != typeof(LoginPolicyLanguageFragment)
                        && fragType != typeof(LoginPolicyWebViewFragment)
                        && fragType != typeof(ProfileSelectorFragment)
                        && fragType != typeof(ProfileEditorFragment))
                    {
                        D.LogD("SwitchContent - LoginFragment");
                        SwitchContent(LoginFragment.NewInstance(), EChangeFragmentType.Root);
                    }
                    break;
                // Active states keep whatever content is shown.
                case SystemCoreState.ONLINE:
                case SystemCoreState.ACTIVE_NORMAL:
                case SystemCoreState.ACTIVE_ATTENTION:
                case SystemCoreState.ACTIVE_PANIC:
                case SystemCoreState.SECURED:
                case SystemCoreState.COMPLETED:
                    // Do Nothing
                    break;
                case SystemCoreState.UNINITIALIZED:
                    break;
            }
        }

        protected override void OnPause()
        {
            D.LogD("{0} - {1}", AppState.Instance.Application, this);
            IsResumed = false;

            // Check if Logout Dialog is being displayed
            // -> Hide logout dialog
            switch (CoreManager.Instance.Machine.State.Name)
            {
                // Only LOGGED_OFF needs work on pause. A visible logout dialog is dismissed and
                // the content reset to the login flow, and OnResume shows a fresh logout dialog if
                // the state is still LOGGED_OFF.
                case SystemCoreState.LOGGED_OFF:
                    if (IsLogoutDialogDisplayed)
                    {
                        D.LogD("HideLogoutDialog");
                        DismissLogoutDialog();

                        // Switch to Login fragment
                        // Only switch LoginFragment if not already in LoginFragment
                        var fragType = Content.GetType();
                        // Same login-flow type check as in OnResume; content of any other type is
                        // replaced by a new root LoginFragment.
                        if (fragType != typeof(LoginFragment)
                            && fragType != typeof(LoginPolicyLanguageFragment)
                            && fragType != typeof(LoginPolicyWebViewFragment)
                            && fragType != typeof(ProfileSelectorFragment)
                            && fragType != typeof(ProfileEditorFragment))
                        {
                            D.LogD("SwitchContent - LoginFragment");
                            SwitchContent(LoginFragment.NewInstance(), EChangeFragmentType.Root);
                        }
                    }
                    break;
                case SystemCoreState.LOGGING_IN:
                case SystemCoreState.LOGGED_IN:
                case SystemCoreState.ONLINE:
                case SystemCoreState.ACTIVE_NORMAL:
                case SystemCoreState.RECOVERING:
                case SystemCoreState.ACTIVE_ATTENTION:
                case SystemCoreState.ACTIVE_PANIC:
                case SystemCoreState.SECURED:
                case SystemCoreState.COMPLETED:
                    // Do Nothing
                    break;
                case SystemCoreState.UNINITIALIZED:
                    break;
            }

            // The base pause runs last, after IsResumed is already false, so no dialog is
            // committed during the rest of the pause.
            base.OnPause();
        }

        protected override void OnNewIntent(Intent intent)
        {
            D.LogD("{0} - {1}:{2}", AppState.Instance.Application, this, intent);

            base.OnNewIntent(intent);

            // The Intent property is not replaced here and still holds the launch intent, so the
            // new intent's extras are passed in directly.
            HandleNotificationIntent(intent.Extras);
        }

        protected override void OnStart()
        {
            D.LogD("{0} - {1}", AppState.Instance.Application, this);

            base.OnStart();
        }

        protected override void OnStop()
        {
            D.LogD("{0} - {1}", AppState.Instance.Application, this);

            base.OnStop();
        }

        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            // Reported before dispatch, so the touch counts as user activity even if dispatch then
            // throws.
            CoreManager.Instance.Machine.HandleOnUserInteraction();

            try
            {
                // An IllegalArgumentException from the view hierarchy is caught. The touch is then
                // reported as unhandled by returning false.
                return base.DispatchTouchEvent(ev);
            }
            catch (IllegalArgumentException iae)
            {
                D.LogD("DispatchTouchEvent IllegalArgumentException: {0}", iae.Message);
            }
            return false;
        }

        /// <summary>
        /// Routes notification extras to a plugin. The bundle must carry the plugin id under the
        /// "PluginName" key, and that id must be registered with PluginHost. A missing key, unknown
        /// id or null host leaves the bundle unhandled.
        /// </summary>
        void HandleNotificationIntent(Bundle bundle)
        {
            if (bundle != null)
            {
                if (CoreManager.Instance.PluginHost != null)
                {
                    var pluginId = bundle.GetString("PluginName");
                    if (pluginId != null && CoreManager.Instance.PluginHost.Plugins.ContainsKey(pluginId))
                    {
                        // The cast assumes the registered plugin derives from BaseUIPlugin; a
                        // plugin that does not would throw InvalidCastException here.
                        var plugin = (BaseUIPlugin)CoreManager.Instance.PluginHost.Plugins[pluginId];
                        plugin.HandleNotificationIntent(bundle);
                    }
                }
            }
        }

        /// <summary>
        /// Every branch returns a new LoginFragment. ONLINE and ACTIVE_NORMAL break out of the
        /// switch and emit a warning before reaching the same return, so the root is always the
        /// login screen whatever the state.
        /// </summary>
        protected override ISlidingFragment GetRootFragment()
        {
            D.LogD("{0}", CoreManager.Instance.Machine.State.Name);
            switch (CoreManager.Instance.Machine.State.Name)
            {
                case SystemCoreState.UNINITIALIZED:
                case SystemCoreState.LOGGED_OFF:
                case SystemCoreState.LOGGING_IN:
                case SystemCoreState.LOGGED_IN:
                case SystemCoreState.RECOVERING:
                case SystemCoreState.ACTIVE_ATTENTION:
                case SystemCoreState.ACTIVE_PANIC:
                case SystemCoreState.SECURED:
                case SystemCoreState.COMPLETED:
                    return LoginFragment.NewInstance();

                case SystemCoreState.ONLINE:
                case SystemCoreState.ACTIVE_NORMAL:
                    break;

                default:
                    return LoginFragment.NewInstance();
            }
            D.LogW("Use login fragment to invoke default fragment: {0}", CoreManager.Instance.Machine.State.Name);
            return LoginFragment.NewInstance();
        }

        /// <summary>
        /// In UNINITIALIZED, LOGGED_OFF, LOGGING_IN, LOGGED_IN, RECOVERING, ACTIVE_ATTENTION,
        /// ACTIVE_PANIC, SECURED and COMPLETED, only the five login-flow fragment types are valid,
        /// and null never is. In ONLINE, ACTIVE_NORMAL and any other state, any non-null fragment
        /// is valid once FirstUiStart is false. For example, LOGGED_OFF with AboutFragment gives
        /// false, and ONLINE with AboutFragment after the first start gives true.
        /// </summary>
        protected override bool IsContentValid(ISlidingFragment fragment)
        {
            D.LogD("{0}: {1}", CoreManager.Instance.Machine.State.Name, fragment);
            switch (CoreManager.Instance.Machine.State.Name)
            {
                case SystemCoreState.UNINITIALIZED:
                case SystemCoreState.LOGGED_OFF:
                case SystemCoreState.LOGGING_IN:
                case SystemCoreState.LOGGED_IN:
                case SystemCoreState.RECOVERING:
                case SystemCoreState.ACTIVE_ATTENTION:
                case SystemCoreState.ACTIVE_PANIC:
                case SystemCoreState.SECURED:
                case SystemCoreState.COMPLETED:
                    if (fragment != null)
                    {
                        var fragType = fragment.GetType();
                        if (fragType != typeof(LoginFragment)
                            && fragType != typeof(LoginPolicyLanguageFragment)
                            && fragType != typeof(LoginPolicyWebViewFragment)
                            && fragType != typeof(ProfileSelectorFragment)
                            && fragType != typeof(ProfileEditorFragment))
                        {
                            return false;
                        }
                        return true;

                    }
                    return false;

                default:
                    return !AppState.Instance.FirstUiStart && fragment != null;
            }
        }

        /// <summary>
        /// Shows the first UI plugin as the root content, or AboutFragment if no UI plugin exists.
        /// It then shows one warning alert if any UI plugin is disabled. Nothing happens when
        /// PluginHost is null.
        /// </summary>
        public void InvokeFirstView()
        {
            var plugins = CoreManager.Instance.PluginHost;
            D.LogD("InvokeFirstView - {0}", plugins);
            if (plugins != null)
            {
                var plugin = plugins.GetFirstUIPlugin();
                if (plugin != null)
                {
                    plugin.Invoke(CoreManager.Instance.PluginHost, new PluginInvokeParam(this, EChangeFragmentType.Root));
                }
                else
                {
                    SwitchContent(new AboutFragment(), EChangeFragmentType.Root);
                }
                var hasPluginDisable = false;
                // The scan skips plugins that are not IUIPlugin and stops at the first match. The
                // alert is therefore shown at most once, however many plugins are affected.
                foreach (var plugin1 in plugins.Plugins)
                {
                    // Only to check services.
                    if (!(plugin1.Value is IUIPlugin))
                    {
                        continue;
                    }

                    // ShowIfEnabled counts the same as Disabled. For example, one UI plugin in
                    // ShowIfEnabled state is enough to show the warning.
                    if (plugin1.Value.SupportedState == PluginSupportedState.Disabled 
                         || plugin1.Value.SupportedState == PluginSupportedState.ShowIfEnabled)
                    {
                        hasPluginDisable = true;
                        break;
                    }
                }
                //If not only system plugins 
                if (hasPluginDisable)
                {
                    // Alert: Certain features are disabled due to insufficient system requirement.
                    CreateAndShowAlert(Strings.App_Dialog_Warning_Title, Strings.General_Some_Feature_Disable, Strings.App_Dialog_Ok);
                }
            }
        }

        /// <summary>
        /// Handler for PluginHost.WizardCompleted. It unsubscribes itself first so a later raise of
        /// the event does not run it again. It then does the same as InvokeFirstView, but reads
        /// PluginHost without a null check.
        /// </summary>
        void OnWizardCompleted()
        {
            CoreManager.Instance.PluginHost.WizardCompleted -= OnWizardCompleted;

            var plugin = CoreManager.Instance.PluginHost.GetFirstUIPlugin();
            if (plugin != null)
            {
                plugin.Invoke(CoreManager.Instance.PluginHost, new PluginInvokeParam(this, EChangeFragmentType.Root));
            }
            else
            {
                SwitchContent(new AboutFragment(), EChangeFragmentType.Root);
            }
            var hasPluginDisable = false;
            foreach (var plugin1 in CoreManager.Instance.PluginHost.Plugins)
            {
                // Only to check services.
                if (!(plugin1.Value is IUIPlugin))
                {
                    continue;
                }

                if (plugin1.Value.SupportedState == PluginSupportedState.Disabled
                     || plugin1.Value.SupportedState == PluginSupportedState.ShowIfEnabled)
                {
                    hasPluginDisable = true;
                    break;
                }
            }
            //If not only system plugins 
            if (hasPluginDisable)
            {
                // Alert: Certain features are disabled due to insufficient system requirement.
                CreateAndShowAlert(Strings.App_Dialog_Warning_Title, Strings.General_Some_Feature_Disable, Strings.App_Dialog_Ok);
            }
        }

        /// <summary>
        /// Picks a show flag by API level: Forced before Honeycomb, Implicit from Honeycomb on.
        /// </summary>
        public void ShowSoftKeyboard(View v)
        {
            if(Build.VERSION.SdkInt < BuildVersionCodes.Honeycomb) {
                ShowSoftKeyboard(v, Android.Views.InputMethods.ShowFlags.Forced);
            } else {
                ShowSoftKeyboard(v, Android.Views.InputMethods.ShowFlags.Implicit);
            }
        }
        /// <summary>
        /// Does nothing for a null view. Before Honeycomb it toggles the soft input, which does not
        /// target the given view. From Honeycomb on it asks the input method to show for that view.
        /// </summary>
        public void ShowSoftKeyboard(View v, Android.Views.InputMethods.ShowFlags flags)
        {
            var imm = (Android.Views.InputMethods.InputMethodManager)this.GetSystemService(InputMethodService);
            if (v != null)
            {
                if (Build.VERSION.SdkInt < BuildVersionCodes.Honeycomb)
                {
                    imm.ToggleSoftInput(flags, Android.Views.InputMethods.HideSoftInputFlags.ImplicitOnly);
                }
                else
                {
                    imm.ShowSoftInput(v, flags);
                }
            }
        }

        /// <summary>
        /// The default NotAlways flag is passed to the flags overload.
        /// </summary>
        public void HideSoftKeyboard(View v)
        {
            HideSoftKeyboard(v, Android.Views.InputMethods.HideSoftInputFlags.NotAlways);
        }
        public void HideSoftKeyboard(View v, Android.Views.InputMethods.HideSoftInputFlags flags)
        {
            var imm = (Android.Views.InputMethods.InputMethodManager)this.GetSystemService(InputMethodService);
            if (v != null)
            {
                // Hiding works through the window token of the view, so the view must be attached
                // to a window for the token to exist.
                var binder = v.WindowToken;

                // Before Honeycomb the caller's flags are ignored and None is used.
                if (Build.VERSION.SdkInt < BuildVersionCodes.Honeycomb) {
                    imm.HideSoftInputFromWindow(binder, Android.Views.InputMethods.HideSoftInputFlags.None);
                } else {
                    imm.HideSoftInputFromWindow(binder, flags);
                }
            }
        }

        public void PopBackStack(){
            // Pops using the current sliding content.
            PopBackStack(GetContentFragment());
        }

        public void PopBackStack(global::Android.Support.V4.App.Fragment f)
        {
            // Pops only when the fragment given is the current Content and is attached to a
            // fragment manager. Any other fragment only triggers a warning and the stack is left
            // as it is.
            if(f != null && f.FragmentManager != null && f == this.Content){
                var ff = f as ISlidingFragment;
                if(ff != null)
                    ff.NotifyClosed();
                f.FragmentManager.PopBackStackImmediate();
            }
            else
            {
                D.LogW("Pop back stack problem: " + f);
            }
        }

        protected global::Android.Support.V4.App.Fragment GetContentFragment(){
            return (global::Android.Support.V4.App.Fragment)Content;
        }

        /// <summary>
        /// Does nothing if this dialog instance is already added. Otherwise one transaction removes
        /// any earlier fragment with the same tag, adds an entry to the back stack so Back removes
        /// the dialog, and is committed by DialogFragment.Show.
        /// </summary>
        public void ShowDialog(global::Android.Support.V4.App.DialogFragment dialog, string tag)
        {
            D.LogD("ShowDialog - {0}, {1}", tag, dialog);
            if(!dialog.IsAdded)
            {
                var ft = SupportFragmentManager.BeginTransaction();
                var prev = SupportFragmentManager.FindFragmentByTag(tag);
                if(prev != null)
                {
                    D.LogD("ShowDialog - Remove old dialog{0}, {1}", tag, prev);
                    ft.Remove(prev);
                }
                ft.AddToBackStack(null);
                dialog.Show(ft, tag);
            }
        }

        /// <summary>
        /// Prefers the tag lookup, so the attached dialog is dismissed even when the instance
        /// passed is stale or null. If nothing with the tag is attached, the passed instance is
        /// dismissed directly when it is not null.
        /// </summary>
        public void DismissDialog(BaseDialogFragment dialog, string tag)
        {
            // Trigger before dialog dismissed
            if (IsDialogDisplayed(tag))
            {
                InternalDismissDialog(tag);
            }
            else
            {
                if (dialog != null)
                {
                    dialog.Dismiss();
                }
            }
        }

        /// <summary>
        /// The fragment found by tag is dismissed, which raises its Dismissed handlers. It is then
        /// removed in a separate transaction that is committed. If the tag matches a fragment that
        /// is not a DialogFragment, the transaction is never committed and nothing changes.
        /// </summary>
        protected void InternalDismissDialog(string tag)
        {
            D.LogD("DismissDialog - {0}", tag);

            var ft = SupportFragmentManager.BeginTransaction();
            var prev = SupportFragmentManager.FindFragmentByTag(tag);
            if (prev != null)
            {
                D.LogD("DismissDialog found - {0}, {1}", tag, prev);

                // DialogFragment.Dismiss() will trigger onDismiss()
                var dlg = prev as global::Android.Support.V4.App.DialogFragment;
                if (dlg != null)
                {
                    dlg.Dismiss();
                    ft.Remove(prev);
                    prev = null;
                    ft.Commit();
                }
            }
        }

        /// <summary>
        /// Builds an alert without showing it. AlertDialogFragment.NewInstance takes the message
        /// before the title. Any handler left null is stored as null.
        /// </summary>
        public AlertDialogFragment CreateAlert(string title, string message,
            string positiveText,
            EventHandler<DialogClickEventArgs> positiveEventHandler = null,
            string negativeText = null,
            EventHandler<DialogClickEventArgs> negativeEventHandler = null,
            string neutralText = null,
            EventHandler<DialogClickEventArgs> neutralEventHandler = null
        )
        {
            var dialog = AlertDialogFragment.NewInstance(message, title, positiveText, negativeText, neutralText);
            dialog.PositiveButtonEventHandler = positiveEventHandler;
            dialog.NegativeButtonEventHandler = negativeEventHandler;
            dialog.NeutralButtonEventHandler = neutralEventHandler;
            return dialog;
        }

        /// <summary>
        /// Resource id variant. Unused negative and neutral buttons default to -1, which is passed
        /// unchanged to AlertDialogFragment.
        /// </summary>
        public AlertDialogFragment CreateAlert(int titleResId, int messageResId,
            int positiveTextResId,
            EventHandler<DialogClickEventArgs> positiveEventHandler = null,
            int negativeTextResId = -1,
            EventHandler<DialogClickEventArgs> negativeEventHandler = null,
            int neutralTextResId = -1,
            EventHandler<DialogClickEventArgs> neutralEventHandler = null
        )
        {
            var dialog = AlertDialogFragment.NewInstance(messageResId, titleResId, positiveTextResId, negativeTextResId, neutralTextResId);
            dialog.PositiveButtonEventHandler = positiveEventHandler;
            dialog.NegativeButtonEventHandler = negativeEventHandler;
            dialog.NeutralButtonEventHandler = neutralEventHandler;
            return dialog;
        }

        /// <summary>
        /// While resumed, the new dialog replaces mAlertDialog, is subscribed for dismissal and is
        /// shown, and ShowDialog removes any earlier tagged alert. While paused, the dialog is
        /// neither stored nor shown, and the previous mAlertDialog is returned, which may be null.
        /// </summary>
        public AlertDialogFragment ShowAlert(AlertDialogFragment dialog)
        {
            if (IsResumed)
            {
                mAlertDialog = dialog;
                mAlertDialog.Dismissed += HandleAlertDialogDismissed;
                ShowDialog(mAlertDialog, DLG_ALERT_STR);
            }
            return mAlertDialog;
        }

        public AlertDialogFragment CreateAndShowAlert(string title, string message,
            string positiveText,
            EventHandler<DialogClickEventArgs> positiveEventHandler = null,
            string negativeText = null,
            EventHandler<DialogClickEventArgs> negativeEventHandler = null,
            string neutralText = null,
            EventHandler<DialogClickEventArgs> neutralEventHandler = null
            )
        {
            // Creates the dialog and shows it in one call, with the same resume rule as ShowAlert.
            var dialog = CreateAlert(title, message, positiveText, positiveEventHandler,
                negativeText, negativeEventHandler, neutralText, neutralEventHandler);
            return ShowAlert(dialog);
        }

        public AlertDialogFragment CreateAndShowAlert(int titleResId, int messageResId, int positiveTextResId, 
            EventHandler<DialogClickEventArgs> positiveEventHandler = null, int negativeTextResId = -1, EventHandler<DialogClickEventArgs> negativeEventHandler = null, int neutralTextResId = -1, EventHandler<DialogClickEventArgs> neutralEventHandler = null)
        {
            // Builds the alert from resource ids in the same way as the int CreateAlert overload,
            // then passes it to ShowAlert.
            var dialog = AlertDialogFragment.NewInstance(messageResId, titleResId, 
                positiveTextResId, negativeTextResId, neutralTextResId);
            dialog.PositiveButtonEventHandler = positiveEventHandler;
            dialog.NegativeButtonEventHandler = negativeEventHandler;
            dialog.NeutralButtonEventHandler = neutralEventHandler;
            return ShowAlert(dialog);
        }

        public void DismissAlertDialog(AlertDialogFragment dialog)
        {
            // Dismissal goes through the tag first, so the attached alert is closed even when it
            // is not the instance passed in.
            DismissDialog(dialog, DLG_ALERT_STR);

            // Cannot remove because when tab changes
            // Next dialog creation is done before previous dialog dismissed.
            // Potential risk !
            mAlertDialog = null;
        }

        /// <summary>
        /// Unsubscribes from the dismissed dialog. It clears mAlertDialog only if the dismissed
        /// dialog is the current one, so a late dismissal of an older alert leaves a newer
        /// reference in place.
        /// </summary>
        void HandleAlertDialogDismissed(object sender, DialogDismissEventArgs e)
        {
            lock (this)
            {
                (sender as AlertDialogFragment).Dismissed -= HandleAlertDialogDismissed;
                if (mAlertDialog == sender)
                {
                    mAlertDialog = null;
                }
                else{
                    D.LogW("HandleDialogDismissed - Dialog dismissed is not same as current instance.");
                }
            }
        }

        /// <summary>
        /// Creates and subscribes a new logout dialog unless one is attached under its tag. While
        /// paused the instance is stored but not added. The next call while resumed then finds no
        /// tagged fragment and creates another instance.
        /// </summary>
        public void ShowLogoutDialog()
        {
            lock (this)
            { 
                if (!IsLogoutDialogDisplayed)
                {
                    mLogoutDialog = new LogoutDialogFragment();
                    mLogoutDialog.Dismissed += HandleLogoutDialogDismissed;
                    if(IsResumed){
                        ShowDialog(mLogoutDialog, DLG_LOGOUT_STR);
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes the dismissed logout dialog and clears the field.
        /// </summary>
        void HandleLogoutDialogDismissed(object sender, DialogDismissEventArgs e)
        {
            lock (this)
            {
                D.LogD("HandleLogoutDialogDismissed");
                (sender as LogoutDialogFragment).Dismissed -= HandleLogoutDialogDismissed;
                mLogoutDialog = null;
            }
        }

        /// <summary>
        /// The wait flag is set even when the activity is paused and the dialog is not shown. The
        /// flag is saved and read on the next OnResume, which shows the dialog then.
        /// </summary>
        public void ShowAutoLogoutDialog()
        {
            lock (this)
            {
                if (!IsAutoLogoutDialogDisplayed)
                {
                    mWaitAutoLogout = true;
                    mAutoLogoutDialog = new AutoLogoutDialogFragment();
                    mAutoLogoutDialog.AutoLogoutTimerEnded += HandleAutoLogoutTimerEnded;
                    mAutoLogoutDialog.Dismissed += HandleAutoLogoutDismissed;
                    if (IsResumed)
                    {
                        ShowDialog(mAutoLogoutDialog, DLG_AUTO_LOGOUT_STR);
                    }
                }
            }
        }
        	
        /// <summary>
        /// Raised by the dialog when its countdown ends. The flag is cleared on the UI thread, so a
        /// later OnResume with an expired timer hands off to AppState instead of showing the dialog
        /// again.
        /// </summary>
        void HandleAutoLogoutTimerEnded(object sender, EventArgs e)
        {
            RunOnUiThread(() =>
            {
                mWaitAutoLogout = false;
            });
        }

        /// <summary>
        /// Removes both subscriptions from the dismissed auto-logout dialog and clears the field.
        /// mWaitAutoLogout is not touched here, so it only clears when the timer ends.
        /// </summary>
        void HandleAutoLogoutDismissed(object sender, DialogDismissEventArgs e)
        {
            lock (this)
            {
                D.LogD("HandleAutoLogoutDismissed");
                (sender as AutoLogoutDialogFragment).AutoLogoutTimerEnded -= HandleAutoLogoutTimerEnded;
                (sender as AutoLogoutDialogFragment).Dismissed -= HandleAutoLogoutDismissed;
                mAutoLogoutDialog = null;
            }
        }

        public void DismissLogoutDialog()
        {
            // The field is cleared whether or not a dialog was found and dismissed.
            DismissDialog(mLogoutDialog, DLG_LOGOUT_STR);
            mLogoutDialog = null;
        }

        public void DismissAutoLogoutDialog()
        {
            // The field is cleared whether or not a dialog was found; the wait flag is left
            // unchanged.
            DismissDialog(mAutoLogoutDialog, DLG_AUTO_LOGOUT_STR);
            mAutoLogoutDialog = null;
        }

        /// <summary>
        /// Each of these is true only while a fragment with that tag is attached, regardless of
        /// what the matching field holds.
        /// </summary>
        public bool IsAlertDialogDisplayed => IsDialogDisplayed(DLG_ALERT_STR);
        public bool IsLogoutDialogDisplayed => IsDialogDisplayed(DLG_LOGOUT_STR);
        public bool IsAutoLogoutDialogDisplayed => IsDialogDisplayed(DLG_AUTO_LOGOUT_STR); 

        public bool IsDialogDisplayed(string tag)
        {
            // A fragment can be found by tag but not be added, for example while it is being
            // removed, so both conditions are checked.
            var f = SupportFragmentManager.FindFragmentByTag(tag);
            return f != null && f.IsAdded;
        }


        private void EnableCrashReporting()
        {
            // Starts the AppCenter SDK with the Analytics and Crashes services, then limits SDK
            // output to warnings and above. It is called from each OnCreate.
            Microsoft.AppCenter.AppCenter.Start("<APP_CENTER_APP_SECRET>",
                typeof(Microsoft.AppCenter.Analytics.Analytics), typeof(Microsoft.AppCenter.Crashes.Crashes));
            Microsoft.AppCenter.AppCenter.LogLevel = Microsoft.AppCenter.LogLevel.Warn;
        }

        private void CreateNotificationChannel()
        {
            // Notification channels exist only from Android O (API 26), so earlier versions return
            // without doing anything.
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                return;
            }
            // Default importance, under CHANNEL_ID. Creating a channel whose id already exists
            // does not create a second one, so repeated calls from later OnCreate runs are
            // harmless.
            NotificationChannel channel = new NotificationChannel(CHANNEL_ID,
                "Alarm Notifications", Android.App.NotificationImportance.Default);
            channel.Description = string.Empty;

            Android.App.NotificationManager notificationManager =
                (Android.App.NotificationManager)ApplicationContext.GetSystemService(Android.Content.Context.NotificationService);
            notificationManager.CreateNotificationChannel(channel);
        }

    }
}
