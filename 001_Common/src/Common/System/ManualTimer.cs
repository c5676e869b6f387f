/*
 * Runs a WorkItem on one background thread every Interval milliseconds, or just once when
 * constructed as one-time. Start, Stop and Restart serialize on mStartStopLock to create, signal
 * or join that thread. The thread and ExecuteNow share one AutoResetEvent, and the thread checks
 * mIsStopWork after every wake to tell a stop request from a request to run early.
 */
using System.Threading;

using Common.Util;

namespace Common.System
{
	public class ManualTimer
	{
        #region member variables
        private object mStartStopLock = new object();
        private WorkItem mTimerCB = null;
        private int Interval { get; set; }
        private Thread mThread = null;
        /// <summary>
        /// Signaled by Stop, Restart and ExecuteNow to cut the current wait short.
        /// </summary>
        private AutoResetEvent mHasWorkHandle = new AutoResetEvent(false);
        private bool mIsStopWork = false;
        private bool mIsOneTime = false;
        private bool mIsExecuteNow = false;
        #endregion

        public ManualTimer(bool isOneTime = false)
        {
            mIsOneTime = isOneTime;
        }
        /// <summary>
        /// Returns false without changing anything if a thread is still alive or item is null. A
        /// thread left by Stop(false) may still be alive, so Start can fail right after it.
        /// </summary>
        public bool Start(WorkItem item, int interval, bool isExecuteNow = false)
        {
            lock (mStartStopLock)
            {
                if (mThread != null && mThread.IsAlive)
                {
                    D.LogD("Timer thread already started");
                    return false;
                }
                if (item == null)
                {
                    D.LogD("Invalid working item: null");
                    return false;
                }

                this.mTimerCB = item;
                this.Interval = interval;
                this.mIsExecuteNow = isExecuteNow;

                mIsStopWork = false;
                // Discards a signal left by an earlier Stop or ExecuteNow, so the new thread's
                // first wait runs the full interval.
                mHasWorkHandle.Reset();
            
                mThread = new Thread(this.TimerTick) { IsBackground = true };
                mThread.Start();

                return true;
            }
        }
        public bool Stop(bool wait = false)
        {
            lock (mStartStopLock)
            {
                if (mThread == null || !mThread.IsAlive)
                {
                    return false;
                }
                else
                {
                    // With wait false this returns as soon as the thread is signaled, possibly
                    // while DoWork is still running.
                    mIsStopWork = true;
                    mHasWorkHandle.Set();
                    if (wait && mThread.IsAlive)
                    {
                        mThread.Join();
                    }

                    return true;
                }
            }
        }
        /// <summary>
        /// Unlike Stop, this always joins the old thread before starting a new one with the same
        /// work item, so the two never run at once.
        /// </summary>
        public bool Restart(int interval, bool isExecuteNow = false)
        {
            lock (mStartStopLock)
            {
                if (mThread == null || !mThread.IsAlive)
                {
                    D.LogD("Timer thread is not started previously");
                    return false;
                }
                else
                {
                    mIsStopWork = true;
                    mHasWorkHandle.Set();
                    if (mThread.IsAlive)
                    {
                        mThread.Join();
                    }

                    this.Interval = interval;
                    this.mIsExecuteNow = isExecuteNow;

                    mIsStopWork = false;
                    mHasWorkHandle.Reset();

                    mThread = new Thread(this.TimerTick) { IsBackground = true };
                    mThread.Start();

                    return true;
                }
            }
        }
        public void ExecuteNow()
        {
            this.mHasWorkHandle.Set();
        }

        /// <summary>
        /// Example: with interval 1000, isExecuteNow true and not one-time, the item runs at once,
        /// then after each 1000 ms wait or ExecuteNow signal. When one-time and isExecuteNow are
        /// both set, only the immediate run happens.
        /// </summary>
        private void TimerTick()
        {
            if (mIsExecuteNow)
            {
                this.DoWork();
                if (this.mIsOneTime)
                {
                    return;
                }
            }

            while (!mIsStopWork)
            {
                // Returns on timeout or on a signal, and either way DoWork follows unless a stop
                // was requested. An interval of -1 waits only for ExecuteNow.
                this.mHasWorkHandle.WaitOne(this.Interval);
                if (mIsStopWork)
                {
                    break;
                }

                this.DoWork();
                if (this.mIsOneTime)
                {
                    break;
                }
                // Drops an ExecuteNow signal that arrived during DoWork, so it does not trigger an
                // immediate second run.
                mHasWorkHandle.Reset();
            }
        }
        private void DoWork()
        {
            if (mTimerCB != null)
            {
                mTimerCB.DoWork();
            }
        }
    }
}
