/*
 * Drives a polled remote-screen view of a controller. A timer tick checks a shared next-refresh
 * time; once that time has passed, the tick queues a background request that fetches the
 * screenshot and raises OnRemoteScreen on the respond thread. After each fetch the next refresh is
 * pushed five seconds out, unless a touch or activation finished meanwhile, in which case the time
 * stays at now and the next tick fetches again. Polling follows the machine's sign-in state.
 * GetRemoteScreen should be called first, since it stores the controller id and size that touches
 * and activation reuse.
 */
using Common.Data;
using Common.System;
using VELSANIA.Core;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Security.Controller;
using System;
using System.Collections.Generic;
using VELSANIA.Core.ResourcesData.Controller;
using Common.Util;
using VELSANIA.Core.States;

namespace VELSANIA.Plugins.ServiceAccess.Core.Controller
{
    public class ServiceAccessController : IRequestRespond
    {
        #region Event

        public event EventHandler<RemoteScreenEventArgs> OnRemoteScreen;
        public event Action OnRemoteScreenLoading;
        public event EventHandler<ActivateAccessEventArgs> OnActivateServiceAccess;

        #endregion

        private ManualTimer mRequestTimer;
        private WorkItem1<bool> mTimerWorkItem;
        /// <summary>
        /// Time after which the next tick fetches a screen; DateTime.MinValue means no fetch is
        /// scheduled.
        /// </summary>
        private DateTime nextRefresh = DateTime.MinValue;
        /// <summary>
        /// Set when a touch or activation completes, so that a fetch which finishes afterwards
        /// keeps their immediate refresh time instead of waiting five seconds.
        /// </summary>
        private bool isActionDone;
        private bool isListeningToSession;

        private object refreshLock = new object();
        /// <summary>
        /// Remembered from GetRemoteScreen and reused by RefreshRemoteScreen, timer fetches,
        /// touches and activation.
        /// </summary>
        private string mControllerId;
        private int mScreenWidth;
        private int mScreenHeight;

        public ServiceAccessController()
        {
            mRequestTimer = new ManualTimer(false);
        }

        public void StartDataPoll()
        {
            // A mock machine gets no timer and no state listener; GetRemoteScreen fetches directly
            // instead.
            if (CoreManager.Instance.Machine.IsMock)
            {
                return;
            }

            if (CoreManager.Instance.Machine.State.Name == SystemCoreState.SignedIn)
            {
                StartGetTimer(false);
            }
            else
            {
                // When the machine is not signed in, listeners get a Throttle result with no
                // screenshot instead of a poll.
                RespondNoImage();
            }

            // The flag keeps repeated StartDataPoll calls from attaching the state handler more
            // than once.
            if (!isListeningToSession)
            {
                CoreManager.Instance.Machine.StateChanged += SessionModel_OnConnectionStateChanged;
                isListeningToSession = true;
            }
        }

        public void StopDataPoll()
        {
            if (isListeningToSession)
            {
                CoreManager.Instance.Machine.StateChanged -= SessionModel_OnConnectionStateChanged;
                isListeningToSession = false;
            }

            StopGetTimer();
        }

        private void StartGetTimer(bool isExecuteNow)
        {
            // Passed to ManualTimer.Start with the work item; the five-second wait between fetches
            // comes from nextRefresh, not from this value.
            int seconds = 500;

            // Setting nextRefresh to now makes the first tick fetch at once, as after sign-in.
            if (isExecuteNow)
            {
                nextRefresh = DateTime.Now;
            }

            mTimerWorkItem = new WorkItem1<bool>();
            mTimerWorkItem.Arg1 = false;
            mTimerWorkItem.ActionEvent += OnTimerEvent;
            mRequestTimer.Start(mTimerWorkItem, seconds, isExecuteNow);
        }

        void OnTimerEvent(WorkItem work, bool notUsed)
        {
            bool isExecute = false;
            lock (refreshLock)
            {
                // Resetting to MinValue inside the lock lets only one tick claim a scheduled
                // refresh. Example: GetRemoteScreen sets time t; the first tick after t fetches,
                // and that fetch then schedules t+5 s.
                if (nextRefresh != DateTime.MinValue && DateTime.Now > nextRefresh)
                {
                    isExecute = true;
                    nextRefresh = DateTime.MinValue;
                }
            }
            if (isExecute)
            {
                GetRemoteScreenFunc();
            }
        }

        public void CancelAllRequest()
        {
            this.CancelPendingRequests();
        }

        #region Polling

        public void RefreshRemoteScreen()
        {
            GetRemoteScreen(mControllerId, mScreenWidth, mScreenHeight);
        }

        /// <summary>
        /// Stores the target and schedules a fetch for the next tick; a mock machine has no timer,
        /// so it fetches right away.
        /// </summary>
        public void GetRemoteScreen(string controllerId, int width, int height)
        {
            mControllerId = controllerId;
            mScreenWidth = width;
            mScreenHeight = height;

            lock (refreshLock)
            {
                nextRefresh = DateTime.Now;
            }

            if (CoreManager.Instance.Machine.IsMock)
            {
                GetRemoteScreenFunc();
            }
        }

        public bool HasWriteAccess()
        {
            return SecurityAccessController.HasWriteAccess();
        }

        private void GetRemoteScreenFunc()
        {
            lock (refreshLock)
            {
                // Clearing the flag here means only touches or activations that finish after this
                // fetch starts can cut short the wait that follows it.
                isActionDone = false;
            }

            BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();
            // SecurityAccessController is handed the param before the screen command is added, so
            // anything it adds runs in the same background request.
            SecurityAccessController.AddCommand(param);

            param.Commands.Add("GetRemoteScreenCommand", new GetRemoteScreenCommand(mControllerId, mScreenWidth, mScreenHeight));

            // If the request is cancelled, CancelAction cancels every command in the param.
            this.BeginInvokeOnRequestThread<BackgroundThreadRequestParam>(GetRemoteScreenAction, CancelAction, param);
        }

        /// <summary>
        /// Expects an AsyncUserState&lt;string&gt; and cancels each respond id it holds; a null
        /// argument is ignored.
        /// </summary>
        protected void CancelWorkFunc(object obj)
        {
            if (obj == null)
            {
                return;
            }

            AsyncUserState<string> uState = (AsyncUserState<string>)obj;
            foreach (object respondId in uState.RespondCollection)
            {
                CoreManager.Instance.Machine.CancelRequest(respondId);
            }
        }

        void SessionModel_OnConnectionStateChanged(object arg1, CoreStateChangedEventArgs arg2)
        {
            var state = arg2.CurrentState.Name;
            switch (state)
            {
                // Signing in restarts the timer with an immediate fetch; signing out stops the
                // timer, cancels pending requests and sends listeners a no-image Throttle result.
                case SystemCoreState.SignedIn:
                    {
                        StartGetTimer(true);
                        break;
                    }
                case SystemCoreState.SignedOut:
                    {
                        StopGetTimer();

                        CancelAllRequest();
                        RespondNoImage();
                        break;
                    }
            }
        }

        /// <summary>
        /// When no work item exists, the null check skips the unhook and only Stop runs.
        /// </summary>
        private void StopGetTimer()
        {
            if (mTimerWorkItem != null)
            {
                mTimerWorkItem.ActionEvent -= OnTimerEvent;
                mTimerWorkItem = null;
            }
            mRequestTimer.Stop(false);
        }

        private void GetRemoteScreenAction(BackgroundThreadRequestParam param)
        {
            D.LogD("\nGetRemoteScreenAction::Request:{0}\n", DateTime.Now);
            // Listeners are told that loading began before any command runs.
            this.BeginInvokeOnRespondThread(() =>
            {
                if (OnRemoteScreenLoading != null)
                {
                    OnRemoteScreenLoading();
                }
            });

            // Commands run in turn; the first cancelled result ends the action without raising
            // OnRemoteScreen or rescheduling.
            foreach (var pair in param.Commands)
            {
                pair.Value.Execute();
                if (pair.Value.Result.IsCancelled)
                {
                    return;
                }
            }

            lock (refreshLock)
            {
                // With no touch or activation done during the fetch, the next fetch waits five
                // seconds; otherwise their now time stays, so the next tick refetches to show the
                // effect.
                if (!isActionDone)
                {
                    nextRefresh = DateTime.Now.AddSeconds(5);
                }

                isActionDone = false;

                D.LogD("\nGetImage:{0}\n", DateTime.Now);
            }

            // Write access is read here, on the request thread, and captured for the event that is
            // built on the respond thread.
            bool hasWriteAccess = SecurityAccessController.HasWriteAccess();

            this.BeginInvokeOnRespondThread(() =>
            {
                RemoteScreenEventArgs args = new RemoteScreenEventArgs(this);
                foreach (var pair in param.Commands)
                {
                    if (pair.Value is GetRemoteScreenCommand)
                    {
                        args.ScreenShot = ((GetRemoteScreenCommand)pair.Value).Image;
                        args.HasWriteAccess = hasWriteAccess;
                    }
                }
                // State and error data come from the param as a whole, not only from the screen
                // command.
                args.State = param.GetState();
                args.ErrData = param.GetErrorData();

                if (OnRemoteScreen != null)
                {
                    OnRemoteScreen(this, args);
                }
            });
        }

        void RespondNoImage()
        {
            this.BeginInvokeOnRespondThread(() =>
            {
                RemoteScreenEventArgs args = new RemoteScreenEventArgs(this);
                args.State = ResultState.Throttle;
                if (OnRemoteScreen != null)
                {
                    OnRemoteScreen(this, args);
                }
            });
        }

        #endregion

        #region Service Access

        /// <summary>
        /// Uses the stored controller id. param.Extra carries the requested flag through to the
        /// action, so a success reports what was asked for.
        /// </summary>
        public void ActivateServiceAccess(bool activate)
        {
            BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();
            param.Commands.Add("ActivateServiceAccessCommand", new ActivateAccessCommand(mControllerId, activate));

            param.Extra = activate;

            this.BeginInvokeOnRequestThread<BackgroundThreadRequestParam>(ActivateServiceAccessAction, CancelAction, param);
        }

        private void ActivateServiceAccessAction(BackgroundThreadRequestParam param)
        {
            foreach (var pair in param.Commands)
            {
                pair.Value.Execute();
                if (pair.Value.Result.IsCancelled)
                {
                    return;
                }
            }

            ActivateAccessEventArgs args = new ActivateAccessEventArgs(this);
            args.State = param.GetState();

            // On success the screen is refetched at the next tick. On failure Activated is false
            // and the error data is attached.
            if (args.IsSuccess)
            {
                lock (refreshLock)
                {
                    nextRefresh = DateTime.Now;
                    isActionDone = true;

                    D.LogD("Activate:{0}", DateTime.Now);
                }
                args.Activated = (bool)param.Extra;
            }
            else
            {
                args.Activated = false;
                args.ErrData = param.GetErrorData();
            }

            this.BeginInvokeOnRespondThread(() =>
            {
                if (OnActivateServiceAccess != null)
                {
                    OnActivateServiceAccess(this, args);
                }
            });
        }
        #endregion

        #region Command

        public void TouchScreen(int x, int y, int width, int height)
        {
            BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();
            param.Commands.Add("TouchCommand", new TouchCommand(mControllerId, x, y, width, height));

            this.BeginInvokeOnRequestThread<BackgroundThreadRequestParam>(TouchScreenAction, CancelAction, param);
        }

        private void TouchScreenAction(BackgroundThreadRequestParam param)
        {
            foreach (var pair in param.Commands)
            {
                pair.Value.Execute();
                if (pair.Value.Result.IsCancelled)
                {
                    return;
                }
            }

            // This runs whether or not the touch succeeded; only cancellation skips it. Setting
            // isActionDone stops an in-flight fetch from pushing the refresh five seconds out.
            lock (refreshLock)
            {
                nextRefresh = DateTime.Now;
                isActionDone = true;

                D.LogD("\nTouch:{0}\n", DateTime.Now);
            }
        }

        private void CancelAction(BackgroundThreadRequestParam param)
        {
            param.CancelCommands();
        }
        #endregion

        #region Access Utility

        public string GetRemoteAccessUrl(string controllerId)
        {
            string uri = CoreManager.Instance.AppSettings.SavedServerUri;

            if (!uri.StartsWith("http://") && !uri.StartsWith("https://"))
            {
                uri = "http://" + uri;
            }

            return string.Format("{0}/sa/controllers/{1}", uri, controllerId);
        }

        #endregion
    }
}
