/*
 * Decides when a data set should be refreshed and tells listeners through DataUpdateRequired,
 * which carries the kind of refresh that is pending. Start subscribes to core state changes and
 * either raises the event at once or arms a timer; the listener reports the outcome with
 * SetDataRefreshed, which records the time and re-arms the timer. Without force, mRefreshType only
 * moves towards stronger kinds through UpdateRefreshType, until a successful refresh forces it
 * back to CsNoRefresh. Going online restarts the cycle, going offline stops the timer, and Stop
 * undoes Start.
 */
namespace VELSANIA.Core.ResourcesData.Controller
{
	using System;
	using Common.Data;
	using Common.System;
	using VELSANIA.Core.States;

	public abstract class BaseDataUpdateController
	{
		public event EventHandler<DataUpdateRequiredEventArgs> DataUpdateRequired;
        /// <summary>
        /// Refresh period in milliseconds, read from the app settings; zero or less turns the timer
        /// off.
        /// </summary>
        public int RefreshRateInterval { get; protected set; }

        protected ManualTimer mRequestTimer;
        /// <summary>
        /// Work item the timer runs; replaced on each arming in StartTimer and detached in
        /// StopTimer.
        /// </summary>
        protected WorkItem1<object> mCurrentWorkItem;
        /// <summary>
        /// Set by Start and cleared by Stop; StartTimer, StopTimer and HandleEventUpdate do nothing
        /// while it is false.
        /// </summary>
        protected bool mIsInitialized;
        /// <summary>
        /// Pending refresh kind; it starts as CsRefreshForce, which only CsRefreshSilent can
        /// replace, so the first Start raises the event.
        /// </summary>
        protected RefreshType mRefreshType;
        /// <summary>
        /// Time of the last reported refresh; it stays at its default until SetDataRefreshed is
        /// first called.
        /// </summary>
        protected DateTimeOffset mLastUpdatedTime;

		public BaseDataUpdateController()
		{
			mRequestTimer = new ManualTimer(true);
			mIsInitialized = false;
			mRefreshType = RefreshType.CsRefreshForce;

			RefreshRateInterval = CoreManager.Instance.AppSettings.RefreshRateInterval;
		}

        /// <summary>
        /// A failed refresh keeps the pending kind, so the next event repeats it; either way the
        /// time is recorded and the timer is re-armed for about a full interval.
        /// </summary>
        public void SetDataRefreshed(bool success)
        {
            if (success)
            {
                UpdateRefreshType(RefreshType.CsNoRefresh, true);
            }

            mLastUpdatedTime = DateTimeOffset.Now;
            StartTimer();
        }

        /// <summary>
        /// Repeated calls do nothing until Stop. With updateNeeded the kind is raised to at least
        /// CsRefresh before the first check.
        /// </summary>
        public void Start(bool updateNeeded = false)
		{
            if (!mIsInitialized)
            {
                mIsInitialized = true;

                if (updateNeeded)
                {
                    UpdateRefreshType(RefreshType.CsRefresh, false);
                }

                StartOperation();

                CoreManager.Instance.Machine.StateChanged += HandleStateChanged;
            }
		}

        /// <summary>
        /// Example: with a 60000 ms interval and the last refresh 90000 ms ago, the kind becomes at
        /// least CsRefreshUpdated and the event is raised; 30000 ms ago with CsNoRefresh pending,
        /// only the timer is armed, for the remaining 30000 ms.
        /// </summary>
        protected void StartOperation()
        {
            if (IsDataExpired())
            {
                UpdateRefreshType(RefreshType.CsRefreshUpdated, false);
            }

            if (mRefreshType != RefreshType.CsNoRefresh)
            {
                HandleDataUpdate();
            }
            else
            {
                StartTimer();
            }
        }

		public void Stop()
		{
            // The timer is stopped before the flag is cleared, since StopTimer does nothing once
            // mIsInitialized is false.
            if (mIsInitialized)
            {
                StopTimer();

                CoreManager.Instance.Machine.StateChanged -= HandleStateChanged;
                mIsInitialized = false;
            }
		}


		/// <summary>
		/// Timer callback: marks the refresh as timer-driven unless a stronger kind is pending,
		/// then raises the event; the timer is re-armed only when SetDataRefreshed is called.
		/// </summary>
		protected void TimerGetData(WorkItem work, object param)
		{
			UpdateRefreshType(RefreshType.CsRefreshTimer, false);

            HandleDataUpdate();
		}

		/// <summary>
		/// Does nothing before Start; otherwise stops the timer, and raises the event only when
		/// asked and a refresh kind is pending.
		/// </summary>
		protected void HandleEventUpdate(bool toSendUpdateEvent)
		{
            if (mIsInitialized)
            {
                // Stop the timer.
                StopTimer();

                if (toSendUpdateEvent)
                {
                    HandleDataUpdate();
                }
            }
		}

		protected void HandleDataUpdate()
		{
			// Only send event if the refresh type is not RefreshType.CsNoRefresh
            if (mRefreshType != RefreshType.CsNoRefresh)
            {
                // The kind is not reset here; only SetDataRefreshed(true) returns it to
                // CsNoRefresh.
                OnDataUpdateRequired(new DataUpdateRequiredEventArgs
                {
                    DataRefreshType = mRefreshType
                });
            }
		}

		/// <summary>
		/// Cancel handler of the timer work item; cancels each request key held by the
		/// AsyncUserState&lt;string&gt; with the core machine. A null state is ignored, and a state
		/// of another type makes the cast throw InvalidCastException.
		/// </summary>
		protected void CancelWorkFunc(object obj)
		{
			if (obj == null)
			{
				return;
			}

			AsyncUserState<string> stateKey = (AsyncUserState<string>)obj;
			foreach (object key in stateKey.RespondCollection)
			{
				CoreManager.Instance.Machine.CancelRequest(key);
			}
		}

		/// <summary>
		/// Without force the kinds rank CsNoRefresh, CsRefresh, CsRefreshUpdated, CsRefreshTimer,
		/// CsRefreshForce, CsRefreshSilent, and only a higher kind replaces the current one.
		/// Example: pending CsRefreshTimer stays so for CsRefresh but becomes CsRefreshForce for
		/// CsRefreshForce. With force any kind is set.
		/// </summary>
		public void UpdateRefreshType(RefreshType newRefreshType, bool force = false)
		{
            if (force)
            {
                mRefreshType = newRefreshType;
            }
            else
            {
                switch (mRefreshType)
                {
                    case RefreshType.CsNoRefresh:
                        // Replace the refresh type from current to new refresh type if matched.
                        switch (newRefreshType)
                        {
                            case RefreshType.CsRefresh:
                            case RefreshType.CsRefreshUpdated:
                            case RefreshType.CsRefreshTimer:
                            case RefreshType.CsRefreshForce:
                            case RefreshType.CsRefreshSilent:
                                mRefreshType = newRefreshType;
                                break;
                        }
                        break;

                    case RefreshType.CsRefresh:
                        // Replace the refresh type from current to new refresh type if matched.
                        switch (newRefreshType)
                        {
                            case RefreshType.CsRefreshUpdated:
                            case RefreshType.CsRefreshTimer:
                            case RefreshType.CsRefreshForce:
                            case RefreshType.CsRefreshSilent:
                                mRefreshType = newRefreshType;
                                break;
                        }
                        break;

                    case RefreshType.CsRefreshUpdated:
                        // Replace the refresh type from current to new refresh type if matched.
                        switch (newRefreshType)
                        {
                            case RefreshType.CsRefreshTimer:
                            case RefreshType.CsRefreshForce:
                            case RefreshType.CsRefreshSilent:
                                mRefreshType = newRefreshType;
                                break;
                        }
                        break;

                    case RefreshType.CsRefreshTimer:
                        // Replace the refresh type from current to new refresh type if matched.
                        switch (newRefreshType)
                        {
                            case RefreshType.CsRefreshForce:
                            case RefreshType.CsRefreshSilent:
                                mRefreshType = newRefreshType;
                                break;
                        }
                        break;

                    case RefreshType.CsRefreshForce:
                        // Replace the refresh type from current to new refresh type if matched.
                        switch (newRefreshType)
                        {
                            case RefreshType.CsRefreshSilent:
                                mRefreshType = newRefreshType;
                                break;
                        }
                        break;

                    case RefreshType.CsRefreshSilent:
                        // Do nothing when its current refresh type is CsRefreshSilent.
                        break;
                }
            }
		}

        /// <summary>
        /// Compares milliseconds since the last refresh with RefreshRateInterval; with an interval
        /// of zero or less, any positive elapsed time counts as expired.
        /// </summary>
        protected bool IsDataExpired()
        {
            if (DateTimeOffset.Now.Subtract(mLastUpdatedTime).TotalMilliseconds > RefreshRateInterval)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Other states are ignored. Going online runs StartOperation, which may raise the event at
        /// once; going offline only stops the timer and keeps the pending kind.
        /// </summary>
        protected void HandleStateChanged(object sender, CoreStateChangedEventArgs e)
        {
            switch (e.CurrentState.Name)
            {
                case SystemCoreState.CsConnectedOnline:
                    StartOperation();
                    break;

                case SystemCoreState.CsConnectedOffline:
                    StopTimer();
                    break;
            }
        }

        /// <summary>
        /// Arms the timer only when online, the interval is positive and Start has run, and
        /// replaces any earlier work item so one callback is pending at a time.
        /// </summary>
        protected virtual void StartTimer()
        {
            if (CoreManager.Instance.Machine.IsOnline)
            {
                // Check whether the refresh rate function is disabled or not.
                if (RefreshRateInterval > 0)
                {
                    if (mIsInitialized)
                    {
                        // Stop the current timer.
                        StopTimer();

                        // Create a new work item for timer event.
                        mCurrentWorkItem = new WorkItem1<object>();
                        mCurrentWorkItem.ActionEvent += TimerGetData;
                        mCurrentWorkItem.CancelEvent += CancelWorkFunc;

                        int timeSpan;
                        // Example: interval 60000 and last refresh 20000 ms ago give a wait of
                        // 40000 ms; once 60000 ms or more have passed, the timer starts with no
                        // delay.
                        timeSpan = (int)(DateTimeOffset.Now - mLastUpdatedTime).TotalMilliseconds;
                        if (timeSpan >= RefreshRateInterval)
                        {
                            mRequestTimer.Start(mCurrentWorkItem, 0, true);
                        }
                        else
                        {
                            int newWaitDelay;
                            newWaitDelay = RefreshRateInterval - timeSpan;
                            // A last refresh time in the future makes timeSpan negative and the
                            // delay larger than the interval, so the wait is capped at one full
                            // interval.
                            if (newWaitDelay > 0 && newWaitDelay < RefreshRateInterval)
                            {
                                mRequestTimer.Start(mCurrentWorkItem, newWaitDelay, false);
                            }
                            else
                            {
                                mRequestTimer.Start(mCurrentWorkItem, RefreshRateInterval, false);
                            }
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Handlers are detached before the work item is dropped, so the item can no longer call
		/// back into this controller.
		/// </summary>
		protected virtual void StopTimer()
		{
            if (mIsInitialized)
            {
                if (mCurrentWorkItem != null)
                {
                    mCurrentWorkItem.ActionEvent -= TimerGetData;
                    mCurrentWorkItem.CancelEvent -= CancelWorkFunc;
                    mCurrentWorkItem = null;
                }

                mRequestTimer.Stop(false);
            }
		}

        protected void OnDataUpdateRequired(DataUpdateRequiredEventArgs e)
        {
            if (DataUpdateRequired != null)
            {
                DataUpdateRequired(this, e);
            }
		}
	}

    /// <summary>
    /// Carries the refresh kind pending when DataUpdateRequired was raised.
    /// </summary>
    public class DataUpdateRequiredEventArgs : EventArgs
    {
        public RefreshType DataRefreshType { get; set; }
    }
}
