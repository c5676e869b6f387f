/*
 * Runs WorkItems on a fixed pool of background threads in first-in, first-out order. Producers
 * append to mWorkQueue under its lock and signal one AutoResetEvent. A woken worker takes the head
 * item, keeps it in mWorkingList while it runs, and passes the signal on if items remain.
 * CancelWork and CancelAllWorks search both lists, and workers and Dispose recompute State,
 * raising StateChanged on whichever thread changes it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using Common.Util;

namespace Common.System
{
    public enum WorkQueueState
    {
        NotStart,
        Idle,
        Working
    }
	public class WorkQueue : IDisposable
	{
        #region member variables
        private EventWaitHandle mHasWorkHandle = null;
        /// <summary>
        /// Read by workers after every wake. Once Dispose sets it, workers exit and the queue is
        /// not restarted.
        /// </summary>
        private volatile bool mIsStopWork = false;
        private List<WorkItem> mWorkQueue = null;
        /// <summary>
        /// Items currently inside DoWork, kept so CancelWork can reach running items.
        /// </summary>
        private List<WorkItem> mWorkingList = null;
        private Thread[] mWorkerThreads = null;

        private WorkQueueState mState = WorkQueueState.NotStart;
        #endregion
        #region properties
        public WorkQueueState State
        {
            get
            {
                return mState;
            }
            private set
            {
                if(mState != value)
                {
                    mState = value;
                    OnStateChanged(mState);
                }
            }
        }
        #endregion
        #region events
        public event Action<WorkQueueState> StateChanged;
        #endregion

        /// <summary>
        /// Only the first worker gets the name.
        /// </summary>
        public WorkQueue(int count, String name) : this(count, new[] { name })
        {
        }
        /// <summary>
        /// Workers start immediately. With count 0 no thread exists and queued items never run.
        /// </summary>
        public WorkQueue(int count = 1, String[] names = null)
        {
            mWorkQueue = new List<WorkItem>();
            mWorkingList = new List<WorkItem>();

            mHasWorkHandle = new AutoResetEvent(false);
            mWorkerThreads = new Thread[count];
            for(int i=0; i<mWorkerThreads.Length; i++)
            {
                mWorkerThreads[i] = new Thread(this.WorkerFunc) { IsBackground = true };
                if(names != null && names.Length > i && names[i] != null)
                {
                    mWorkerThreads[i].Name = names[i];
                }
                mWorkerThreads[i].Start();
            }

            UpdateState();
        }
        public void AddWorkItem(WorkItem workItem)
        {
            lock (mWorkQueue)
            {
                mWorkQueue.Add(workItem);
            }
            mHasWorkHandle.Set();
        }
        /// <summary>
        /// If an item with reuseID is still queued, workItem takes its place without a new signal,
        /// since the queued count does not grow. It goes into the same slot when reusePosition is
        /// true and to the tail otherwise. If that ID is running or absent, workItem is appended
        /// and signaled.
        /// </summary>
        public void AddWorkItem(WorkItem workItem, String reuseID, bool reusePosition)
        {
            lock (mWorkQueue)
            {
                WorkItem reuseItem = mWorkQueue.Where(i => i.ID == reuseID).FirstOrDefault();
                if (reuseItem != null)
                {
                    if(reusePosition)
                    {
                        int index = mWorkQueue.IndexOf(reuseItem);
                        mWorkQueue[index] = workItem;
                    }
                    else
                    {
                        mWorkQueue.Remove(reuseItem);
                        mWorkQueue.Add(workItem);
                    }
                }
                else
                {
                    mWorkQueue.Add(workItem);
                    mHasWorkHandle.Set();
                }
            }
        }
        /// <summary>
        /// Checks queued items first, removing and cancelling a match. A running match is only
        /// flagged, since CancelWork does not stop a delegate already running. Returns false if no
        /// item has the ID.
        /// </summary>
        public bool CancelWork(String id)
        {
            lock (mWorkQueue)
            {
                WorkItem removeItem = this.mWorkQueue.Where(i => i.ID == id).FirstOrDefault();
                if (removeItem != null)
                {
                    mWorkQueue.Remove(removeItem);
                    removeItem.CancelWork();
                    return true;
                }
            }

            lock (mWorkingList)
            {
                WorkItem removeItem = this.mWorkingList.Where(i => i.ID == id).FirstOrDefault();
                if (removeItem != null)
                {
                    removeItem.CancelWork();
                    return true;
                }
            }

            return false;
        }
        public void CancelAllWorks()
        {
            lock (mWorkQueue)
            {
                foreach (var item in this.mWorkQueue)
                {
                    item.CancelWork();
                }
                mWorkQueue.Clear();
            }

            lock (mWorkingList)
            {
                foreach (var item in this.mWorkingList)
                {
                    item.CancelWork();
                }
            }
        }

        /// <summary>
        /// Signals once per worker so waiting workers wake, see mIsStopWork and exit. It does not
        /// join them, so a worker may still be finishing an item after this returns.
        /// </summary>
        public void Dispose()
        {
            mIsStopWork = true;
            foreach(Thread t in mWorkerThreads)
            {
                mHasWorkHandle.Set();
            }
            UpdateState();
        }

        private void WorkerFunc()
        {
            while (!mIsStopWork)
            {
                UpdateState();
                mHasWorkHandle.WaitOne();
                UpdateState();
                if (mIsStopWork)
                {
                    break;
                }

                WorkItem workItem = null;
                lock (this.mWorkQueue)
                {
                    if (this.mWorkQueue.Count == 0)
                    {
                        // Another worker already took the item this signal was for; continue
                        // leaves the lock and waits again.
                        continue;
                    }

                    workItem = this.mWorkQueue[0];
                    this.mWorkQueue.RemoveAt(0);
                    // Several Sets before any worker wakes collapse into one signal, so the taker
                    // re-signals. Example: three items added at once wake one worker, which takes
                    // the first and sets again for the remaining two.
                    if (this.mWorkQueue.Count > 0)
                    {
                        this.mHasWorkHandle.Set();
                    }
                }

                if (mIsStopWork)
                {
                    break;
                }

                if (workItem != null)
                {
                    lock (this.mWorkingList)
                    {
                        this.mWorkingList.Add(workItem);
                    }
                    try
                    {
                        workItem.DoWork();
                    }
                    catch (Exception ex)
                    {
                        D.LogC("Work item failed: " + ex);
                        workItem.CancelWork();
                    }
                    lock (this.mWorkingList)
                    {
                        this.mWorkingList.Remove(workItem);
                    }
                }
            }
            UpdateState();
        }

        /// <summary>
        /// Example: an empty queue with one item running gives Working, both lists empty gives
        /// Idle, and after Dispose the result is always NotStart.
        /// </summary>
        protected void UpdateState()
        {
            if (this.mIsStopWork)
            {
                State = WorkQueueState.NotStart;
            }
            else
            {
                if(mWorkQueue != null && mWorkingList != null)
                {
                    if(mWorkQueue.Count > 0 || mWorkingList.Count > 0)
                    {
                        State = WorkQueueState.Working;
                    }
                    else
                    {
                        State = WorkQueueState.Idle;
                    }
                }
                else
                {
                    State = WorkQueueState.Idle;
                }
            }
        }

        protected void OnStateChanged(WorkQueueState state)
        {
            if (StateChanged != null)
            {
                StateChanged(state);
            }
        }
    }
}
