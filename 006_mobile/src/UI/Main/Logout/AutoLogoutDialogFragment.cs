/*
 * Shows a countdown before automatic logout. While the fragment is resumed, a timer ticks every
 * second, and each tick, posted to the UI thread, lowers the count and rewrites the message. At
 * zero, HandleCountDownEnded dismisses the dialog, raises AutoLogoutTimerEnded, stops the timer
 * and disconnects unless the machine is already in the logoff state. The Cancel button restarts
 * the inactivity timer, and the count is saved in the instance state so a recreated fragment
 * resumes from the seconds that were left.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

using VELSANIA.Core;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.States;

using Common.Util;

using Strings = VELSANIA.Core.Resources.Strings.Strings;
using System.Threading;

namespace VELSANIA.UI.Main.Logout
{
	public class AutoLogoutDialogFragment : BaseDialogFragment, IDialogInterfaceOnKeyListener
	{
		private const string STATE_TIMER_COUNT_DOWN = "timer_count_down"; 

		private AlertDialog.Builder mDialogBuilder;
		private AlertDialog mDialog;
		private Timer mUserInactivityDialogTimer;

		/// <summary>
		/// Seconds remaining; each timer tick of 1000 ms takes one away.
		/// </summary>
		private int mTimerCountdown = DEFAULT_TIMER_COUNT_DOWN;
		
		private static string STR_AUTO_LOGOUT_MESSGE;
		
		// Session timer events
		public event EventHandler<EventArgs> AutoLogoutTimerEnded;

		private const int DEFAULT_TIMER_COUNT_DOWN = 10;

		public AutoLogoutDialogFragment()
		{
		}
		
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			
			InitializeStaticStrings();

			// A timer built from a callback alone doesn't fire until Change is called in OnResume.
			this.mUserInactivityDialogTimer = new Timer(HandleOnUserInactivityDialogCountDown);

			if (savedInstanceState != null) {

				mTimerCountdown = savedInstanceState.GetInt(STATE_TIMER_COUNT_DOWN);
				D.LogD("*************** CountDownTimer : {0}", mTimerCountdown);
			}
		}
		
		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			D.LogD("*************** OnCreateDialog : {0}", this.Class.Name);
			mDialogBuilder = new AlertDialog.Builder(Activity);
			mDialogBuilder.SetIcon(Android.Resource.Drawable.IcDialogAlert);
			mDialogBuilder.SetTitle(Strings.Logout_AutoLogout_Title);
			mDialogBuilder.SetMessage(string.Format(Strings.Logout_AutoLogout_Message, mTimerCountdown));
			mDialogBuilder.SetNeutralButton(Strings.App_Dialog_Cancel, (oo, ee) => {
				CoreManager.Instance.Machine.RestartUserInactivityTimer(true);
			});
			mDialogBuilder.SetOnKeyListener(this);
			this.mDialog = mDialogBuilder.Create();
			// Together with OnKey swallowing Back, the user can't leave by tapping outside or
			// pressing Back.
			mDialog.SetCanceledOnTouchOutside(false);
			return mDialog;
		}

		public override void OnResume()
		{
			base.OnResume();
			
			// A count restored at zero ends the countdown at once instead of ticking on to -1.
			if (mTimerCountdown == 0) {
				HandleCountDownEnded();
			} else {
				// A due time of 0 fires the first tick immediately, so resuming at 10 shows 9
				// right away.
				this.mUserInactivityDialogTimer.Change(0, 1000);
			}
		}
		
		public override void OnPause()
		{
			base.OnPause();
			
			// Stops ticking while paused, and the count holds its value until OnResume.
			lock (this) {
				this.mUserInactivityDialogTimer.Change(Timeout.Infinite, Timeout.Infinite);
			}
		}
		
		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			outState.PutInt(STATE_TIMER_COUNT_DOWN, mTimerCountdown);
		}
		
		public bool OnKey(IDialogInterface dialog, Keycode keyCode, KeyEvent e)
		{
			// Returning true consumes the Back key.
			if (keyCode == Keycode.Back) {
				return true;
			}
			return false;
		}
		
		private void InitializeStaticStrings()
		{
			STR_AUTO_LOGOUT_MESSGE = Strings.Logout_AutoLogout_Message;
		}

		private void HandleOnUserInactivityDialogCountDown(object state)
		{
			lock (this) {
				// The lock covers only the posting; the decrement itself runs later on the UI
				// thread.
				AppState.Instance.RunOnUiThread(() => {
					mTimerCountdown --;
					if (mDialog != null && IsResumed) {
						mDialog.SetMessage(string.Format(STR_AUTO_LOGOUT_MESSGE, mTimerCountdown));
					}
					if (mTimerCountdown == 0) {
						HandleCountDownEnded();
					}
				});
			}
		}

		/// <summary>
		/// The dialog is dismissed only while resumed, but the event, the timer stop and the
		/// disconnect check run in every case.
		/// </summary>
		private void HandleCountDownEnded() {
			if (mDialog != null && IsResumed) {
				Dismiss();
			}
			OnAutoLogoutTimerEnded();
			this.mUserInactivityDialogTimer.Change(Timeout.Infinite, Timeout.Infinite);
			if (CoreManager.Instance.Machine.State.Name != SystemCoreState.Logoff) {
				CoreManager.Instance.Machine.Disconnect();
			}
		}

		protected void OnAutoLogoutTimerEnded()
		{
			if (AutoLogoutTimerEnded != null) {
				AutoLogoutTimerEnded(this, EventArgs.Empty);
			}
		}
	}
}
