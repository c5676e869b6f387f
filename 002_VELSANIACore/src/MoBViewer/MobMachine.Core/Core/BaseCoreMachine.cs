/*
 * Drives a core session as a state machine. The State setter exits the old BaseCoreState, enters
 * the new one, and raises StateChanged on the respond thread. Connect, Disconnect, Request, Upload
 * and CancelRequest all pass straight to whatever state is current, so behaviour changes with the
 * state rather than with branching here. Connect also subscribes to locale changes so that a
 * stored push token is registered with the server again, and Disconnect removes that subscription.
 * A concrete subclass must call Initialize to move out of the starting NullState.
 */
using System;

using VELSANIA.Core.Main.Session;
using VELSANIA.Core.DataProvider;
using VELSANIA.Core.Main.TaskScheduler;
using VELSANIA.Core.States;
using VELSANIA.Core.Main.Preload;
using Common.Util;
using VELSANIA.Core.Main.Setting;
using VELSANIA.Core.Main.ChangeLog;
using System.Collections.Generic;
using VELSANIA.Core.Main.PushNotification;
using VELSANIA.Core.Helpers;

namespace VELSANIA.Core
{	
	public abstract class BaseCoreMachine : ICoreMachine, IRequestRespond
	{
		#region Events

		public event Action<object, CoreStateChangedEventArgs> StateChanged;
		public event Action<object, Boolean> PreloadStateChanged;
		public event Action OnUserInactivity;

		#endregion

		#region Fields

		BaseCoreState mState;
		/// <summary>
		/// Taken by the getter and around Exit/Enter in the setter, so readers wait only while a
		/// swap is in progress. The setter's outer lock(this) serialises whole transitions.
		/// </summary>
		readonly object mEnterLock = new object();
		#endregion

		#region Properties

		public BaseConnectionAsync Connection { get; internal set; }
		public DataLoader Loader { get; internal set; }
		public ITaskScheduler TaskScheduler { get; internal set; }
		public PreloadManager PreloadManager { get; internal set; }
		public ChangesManager ChangesManager { get; internal set; }

		public IDictionary<string, string> PhoneInformation { get; set; }


		//Client detail

		public string[] ClientSupportedLocaleIds { get; set; }
		public bool AutoLogin { get; set;}
		public long ServerTimeDifference { get; set;}

		public BaseCoreState State 
		{
			get
			{
				// A state is read once it has been entered (its Enter binds the plugins' tasks, whose first run reads it); the
				// rest of its change does not hold it up, as a logout's waits for those tasks to end
				lock(mEnterLock)
				{
					return mState;
				}
			}

			set
			{

				lock(this)
				{
					if (mState != value)
					{
						// The outgoing state decides whether the move is allowed, and a refused
						// move is silently ignored. Because mState starts as a NullState, there is
						// always a state to ask.
						if (mState.AllowEnterNewState(value))
						{
							BaseCoreState oldState = mState;
							BaseCoreState newState = value;

							lock(mEnterLock)
							{
								D.LogD("Exiting state: {0}", oldState.Name);
								mState.Exit(newState);
								mState = value;

								D.LogD("Entering state: {0}", newState.Name);

								mState.Enter(oldState);
							}

							// The login time is stamped only on entering the connected-online
							// state.
							if (mState.Name == SystemCoreState.CsConnectedOnline)
							{
								LastLoginDateTime = DateTimeOffset.Now;
							}

							OnStateChanged(new CoreStateChangedEventArgs(null, newState, oldState));

							// Runs after the change has been announced and outside mEnterLock,
							// still under lock(this), so a further change queued by the new state
							// follows in order.
							mState.HandleWaitChangeState();
						}
					}
				}
			}
		}
		public bool IsMock {get;set;}
		public bool IsOnline
		{
			get
			{
				return State.Name == SystemCoreState.CsConnectedOnline;
			}
		}

		public bool IsServerClientSameTimeZone 
		{
			get 
			{
				var now = new DateTimeOffset(DateTime.Now);
				TimeSpan clientOffset = now.Offset;

				var serverOffset = CoreManager.Instance.ServerSettings.ServerOffSet;
				if (serverOffset == string.Empty)
				{
					return false;
				}

				TimeSpan parseOffset;
				// The "+" is stripped before parsing, e.g. "+02:00" becomes "02:00", which is two
				// hours. A failed parse leaves parseOffset at TimeSpan.Zero.
				TimeSpan.TryParse(serverOffset.Replace("+", string.Empty), out parseOffset);

				return clientOffset == parseOffset;

			}
		}

		public DateTimeOffset LastLoginDateTime  {get; protected set;}
		public bool IsSameServer { get; set; }

        #endregion

		public BaseCoreMachine()
		{
			mState = new NullState(this);
		}
		
		/// <summary>
		/// Listeners are called later on the respond thread. The cleanup of orphaned push
		/// registrations after moving from disconnecting to idle runs at once on the calling
		/// thread.
		/// </summary>
		protected virtual void OnStateChanged(CoreStateChangedEventArgs e)
		{
			this.BeginInvokeOnRespondThread(() =>
			{
				if (StateChanged != null) StateChanged(this, e);
			});

            if (e.CurrentState.Name == SystemCoreState.CsIdle && e.PreviousState.Name == SystemCoreState.CsDisconnecting)
            {
                CoreManager.Instance.TryUnregisterOrphanedPush();
            }
		}

		#region Abstract Functions

		public abstract void Initialize();
		#endregion Abstract Functions

		#region Public Functions

		internal static readonly string PLUGINS_NAMESPACE = "MOB.Plugins.";

		public void Connect(string url, string username, string password, IConnectionDetector detector, bool autoLogin)
		{
			AutoLogin = autoLogin;
			D.LogD("Connect in {0}", State);
			this.BeginInvokeOnRespondThread(() =>
			{
				State.HandleConnect(url, username, password, detector);
			});
            // The subscription is paired with the removal in Disconnect.
            CoreManager.Instance.AppSettings.OnSettingChanged += HandleOnAppSettingChanged;
        }

        private void HandleOnAppSettingChanged(object sender, SettingEventArgs args)
        {
            if(args.ChangedSetting == "SelectedLocale")
            {
                ReregisterPushWithServer();
            }
        }

        public void Disconnect()
		{
			D.LogD("Disconnect in {0}", State);
			this.BeginInvokeOnRespondThread(() =>
			{
				State.HandleDisconnect();
			});
            CoreManager.Instance.AppSettings.OnSettingChanged -= HandleOnAppSettingChanged; 
		}

        /// <summary>
        /// Re-registers only when a token is stored, so a locale change made before any push
        /// registration does nothing.
        /// </summary>
        private void ReregisterPushWithServer()
        {
            string registeredPushNotificationToken = CoreManager.Instance.ServerSettings.PushRegistrationToken;
            if (!string.IsNullOrEmpty(registeredPushNotificationToken))
            {
                D.LogD("RegisterToFox deviceToken:{0}", registeredPushNotificationToken);
                var pushNotificationController = new PushNotificationController();
                pushNotificationController.RegisterDevice(registeredPushNotificationToken);
            }
        }

        public void UnregisterPushWithServer()
        {
            string registeredPushNotificationToken = CoreManager.Instance.ServerSettings.PushRegistrationToken;
            if (!string.IsNullOrEmpty(registeredPushNotificationToken))
            {
                // The stored token is cleared and saved before the device is unregistered, so a
                // repeat call finds no token and returns without doing anything.
                CoreManager.Instance.ServerSettings.PushRegistrationToken = string.Empty;
                CoreManager.Instance.ServerSettings.Update();
                var pushNotificationController = new PushNotificationController();
                pushNotificationController.UnRegisterDevice();
            }
        }

		public object Request(string path, string parameters, AsyncCallback callback, object userState, bool isUriWithVersion = true)
		{
			D.LogD("Request in {0}", State);
			return State.HandleRequest(path, parameters, callback, userState, isUriWithVersion);
		}

		public object Upload(string method, string path, string data, AsyncCallback callback, object userState)
		{
			D.LogD("Upload in {0}", State);
			return State.HandleUpload(method, path, data, callback, userState);
		}

		public void CancelRequest(object handler)
		{
			D.LogD("CancelRequest in {0}", State);
			State.HandleCancelRequest(handler);
		}

		public virtual void HandleOnUserInteraction()
		{
		}

		public virtual void RestartUserInactivityTimer(bool forceRestart = true)
		{
		}

		public virtual bool IsAutoLogoutTimerExpired()
		{
			return false;
		}

		protected void UserInactivity()
		{
			if (OnUserInactivity != null) OnUserInactivity ();
		}
		#endregion


        internal void OnPreloadStateChanged(bool isRunning)
        {
            if (this.PreloadStateChanged != null)
                this.PreloadStateChanged(this, isRunning);
        }

	}


	public class WinPhoneBackgroundCoreMachine : BaseCoreMachine
	{
		internal static readonly string CONNECTION_NAME = "Background_Session";

		public WinPhoneBackgroundCoreMachine() 
		{
			
		}

		public override void Initialize()
		{
			// Goes through the State setter, so the NullState from the constructor has to allow
			// the move into the idle state.
			State = new States.Wp.WpIdleState (this);
		}

	}
}
