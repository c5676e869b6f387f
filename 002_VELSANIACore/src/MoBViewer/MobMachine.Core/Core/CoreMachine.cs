using System;
using System.Threading;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Session;
using VELSANIA.Core.States;

namespace VELSANIA.Core
{
	/// <summary>
	/// The app's machine: idle, connecting, loading the farm's data, online or offline, disconnecting.
	/// It ends the session on disconnect and raises <see cref="BaseCoreMachine.OnUserInactivity"/> once the user
	/// has not touched the app for the auto-logout time of the settings.
	/// </summary>
	public class CoreMachine : BaseCoreMachine
	{
		readonly Timer mInactivityTimer;
		DateTime mLastInteraction;
		bool mIsInactive;

		public CoreMachine()
		{
			mInactivityTimer = new Timer(HandleInactivityTimer, null, Timeout.Infinite, Timeout.Infinite);
		}

		public override void Initialize()
		{
			var loader = new DataLoader();
			loader.Initialize(ClientSupportedLocaleIds);
			Loader = loader;
			State = new States.Wp.WpIdleState(this);
		}

		bool IsLoggedIn
		{
			get { return State.Name == SystemCoreState.CsConnectedOnline || State.Name == SystemCoreState.CsConnectedOffline; }
		}

		protected override void OnStateChanged(CoreStateChangedEventArgs e)
		{
			if (e.CurrentState.Name == SystemCoreState.CsConnectedOnline && e.PreviousState.Name == SystemCoreState.CsDataLoading)
			{
				RestartUserInactivityTimer();
				SetLoggedIn(true);
			}
			else if (e.CurrentState.Name == SystemCoreState.CsDisconnecting)
			{
				EndSession();
				SetLoggedIn(false);
			}
			base.OnStateChanged(e);
		}

		// Logged in until the session ends: the app logs in again when it starts, or when the phone has booted.
		void SetLoggedIn(bool isLoggedIn)
		{
			CoreManager.Instance.AppSettings.IsLoggedIn = isLoggedIn;
			CoreManager.Instance.AppSettings.Update();
		}

		void EndSession()
		{
			mInactivityTimer.Change(Timeout.Infinite, Timeout.Infinite);
			Loader.CancelAllRequests();
			RequestExtension.CancelAllRequests();
			PreloadManager?.Stop();
			ChangesManager?.Stop();
			TaskScheduler?.Unbind();
			CoreManager.Instance.DestroyPlugins();
		}

		public override void HandleOnUserInteraction()
		{
			RestartUserInactivityTimer(false);
		}

		/// <summary>
		/// Starts counting the inactivity again; without <paramref name="forceRestart"/>, not once the user was found inactive.
		/// </summary>
		public override void RestartUserInactivityTimer(bool forceRestart = true)
		{
			lock (mInactivityTimer)
			{
				if (mIsInactive && !forceRestart)
				{
					return;
				}
				mIsInactive = false;
				mLastInteraction = DateTime.Now;
				int rate = CoreManager.Instance.AppSettings.AutoLogoutRate;
				mInactivityTimer.Change(rate > 0 && IsLoggedIn ? rate : Timeout.Infinite, Timeout.Infinite);
			}
		}

		public override bool IsAutoLogoutTimerExpired()
		{
			int rate = CoreManager.Instance.AppSettings.AutoLogoutRate;
			return rate > 0 && IsLoggedIn && (mIsInactive || (DateTime.Now - mLastInteraction).TotalMilliseconds >= rate);
		}

		void HandleInactivityTimer(object state)
		{
			lock (mInactivityTimer)
			{
				if (!IsLoggedIn)
				{
					return;
				}
				mIsInactive = true;
			}
			UserInactivity();
		}
	}
}
