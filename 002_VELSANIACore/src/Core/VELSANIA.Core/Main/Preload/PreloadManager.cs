/*
 * Keeps a name-keyed set of preload tasks and runs them as work items on a background work queue.
 * Start creates the queue and Initialize marks the set ready; whichever of the two runs second
 * adds every registered task to the queue. Stop disposes the queue but keeps the set. A task whose
 * Execute succeeds is dropped from the set, while a failed one stays registered so a later Start
 * can queue it again. One lock guards the map and every task's IsExecuting flag, and queue state
 * changes are forwarded as RunningStateChanged.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Common.Util;
using Common.System;

namespace VELSANIA.Core.Main.Preload
{
    public class PreloadManager
    {
        #region Event
        public event Action<bool> RunningStateChanged;
        public event Action<IPreloadTask, bool> OnTaskExecuted;
        #endregion

        #region Properties
        public bool IsRunning { get; protected set; } = false;
        #endregion

        #region Member Variables
        WorkQueue mPreloadQueue;

        /// <summary>
        /// Holds one task per name. The name also serves as the work item ID used to cancel or
        /// remove queued work.
        /// </summary>
        Dictionary<string, IPreloadTask> mPreloadWorksMap = new Dictionary<string, IPreloadTask>();

        /// <summary>
        /// Guards mPreloadWorksMap and each task's IsExecuting flag, including the updates made
        /// from the queue thread.
        /// </summary>
        object mPreloadWorksMapLock = new object();

        /// <summary>
        /// Set by Initialize and cleared by Uninitialize; it decides whether Start queues the
        /// registered tasks.
        /// </summary>
        bool mIsInitialize = false;
        #endregion

        #region Public Method
        public void Start()
        {
            if (mPreloadQueue == null)
            {
                mPreloadQueue = new WorkQueue(1, "Preload Thread");
                mPreloadQueue.StateChanged += HandleStateChanged;
                D.LogD("Preload started");
            }

            // Each call made while initialized and with the queue present adds a work item for
            // every registered task.
            if (mIsInitialize)
            {
                lock (mPreloadWorksMapLock)
                {
                    if (mPreloadQueue != null)
                    {
                        foreach (var item in mPreloadWorksMap)
                            AddWorkToQueue(item.Value);
                    }
                }
            }            
        }

        public void Stop()
        {
            // The map and the initialized flag survive Stop, so the next Start queues the same
            // tasks again.
            if (mPreloadQueue != null)
            {
                lock (mPreloadWorksMapLock)
                {
                    mPreloadQueue.CancelAllWorks();
                    mPreloadQueue.Dispose();
                    mPreloadQueue.StateChanged -= HandleStateChanged;
                    mPreloadQueue = null;

                }
                D.LogD("Preload stopped");
            }
        }

        /// <summary>
        /// Initialize task which will be executed when Preload started
        /// </summary>
        public void Initialize()
        {
            if (!mIsInitialize)
            {
                lock (mPreloadWorksMapLock)
                {
                    // Before Start the queue is null and nothing is queued here. Start queues the
                    // tasks later because the flag is set below.
                    if (mPreloadQueue != null)
                    {
                        foreach (var item in mPreloadWorksMap)
                            AddWorkToQueue(item.Value);
                    }
                }

                mIsInitialize = true;
                D.LogD("Preload initialized");
            }
        }

        /// <summary>
        /// Drops every registered task but leaves work already in the queue untouched.
        /// </summary>
        public void Uninitialize()
        {
            if (mIsInitialize)
            {
                lock (mPreloadWorksMapLock)
                {
                    mPreloadWorksMap.Clear();
                }

                mIsInitialize = false;
                D.LogD("Preload Uninitialized");
            }
        }

        /// <summary>
        /// Associate IPreloadTask under current PreloadManager instance, if that task has the same name as any other task under PreloadManager system
        /// then that task will be replaced by new preload task passed in and previous preload task will be deleted.
        /// </summary>
        /// <param name="task">Task.</param>
        public void AddTask(IPreloadTask task)
        {
            lock (mPreloadWorksMapLock)
            {                
                // Replacing an entry does not touch a work item already queued under this name.
                // That item still runs the old task, and if it succeeds, it removes this new
                // entry, because removal goes by name.
                mPreloadWorksMap[task.Name] = task; // Override old task with same name
                D.LogD("Preload task added: {0}", task.Name);
            }
        }

        /// <summary>
        /// Remove IPreloadTask associate with current PreloadManager, regardless of current queue or mapping array state.
        /// </summary>
        /// <param name="task">Task.</param>
        public void RemoveTask(string taskName)
        {
            lock (mPreloadWorksMapLock)
            {
                bool result = mPreloadWorksMap.Remove(taskName);
                if (result)
                    D.LogD("Preload task removed: {0}", taskName);

                // Queued work is cancelled by name even when the map held no such entry.
                if (mPreloadQueue != null)
                {
                    mPreloadQueue.CancelWork(taskName);
                }
            }
        }

        public void RemoveTask(IPreloadTask task)
        {
            RemoveTask(task.Name);
        }

        /// <summary>
        /// Returns the task's IsExecuting value at the moment of removal, or false if the name was
        /// not registered; queued work is cancelled by name in either case.
        /// </summary>
        public bool CheckAndRemoveTask(string taskName)
        {
            bool ret = false;

            lock (mPreloadWorksMapLock)
            {
                if (mPreloadWorksMap != null && mPreloadWorksMap.ContainsKey(taskName))
                {
                    var task = mPreloadWorksMap[taskName];
                    ret = task.IsExecuting;
                    var result = mPreloadWorksMap.Remove(taskName);
                    if (result)
                        D.LogD("Preload task removed: {0}", taskName);
                }

                if (mPreloadQueue != null)
                {                    
                    mPreloadQueue.CancelWork(taskName);
                }
            }            

            return ret;
        }

        /// <summary>
        /// Unregister all tasks currently registered in PreloadManager and Preload queue
        /// </summary>
        public void RemoveAllTask()
        {
            // Clears only the map; queued work is neither cancelled nor removed.
            lock(mPreloadWorksMapLock)
            {
                mPreloadWorksMap.Clear();
            }
        }

        public bool CheckTaskExisted(IPreloadTask task)
        {
            lock (mPreloadWorksMapLock)
            {
                return mPreloadWorksMap.ContainsKey(task.Name);
            }
        }
        #endregion

        #region Private Method

        /// <summary>
        /// Add the given task into preload queue and execute Execute method from current PreloadManager
        /// </summary>
        /// <param name="task">Task.</param>
        void AddWorkToQueue(IPreloadTask task)
        {
            var workItem = new WorkItem1<IPreloadTask>(task);
            // The task name becomes the work ID, which CancelWork and the success branch below
            // both use to find it.
            workItem.ID = task.Name;

            // Runs on the queue thread. The flag is set and cleared under the lock so
            // CheckAndRemoveTask reads a consistent value, while Execute itself runs outside the
            // lock so map calls are not blocked for its whole duration.
            workItem.ActionEvent += (WorkItem work, IPreloadTask tsk) =>
            { 
                lock (mPreloadWorksMapLock)
                {
                    tsk.IsExecuting = true;                        
                }

                bool result = tsk.Execute();
                // Only a successful run removes the task from the map. On failure it stays
                // registered and will be queued again by the next Start while initialized.
                if (result)
                {                        
                    lock (mPreloadWorksMapLock)
                    {
                        var rel = mPreloadWorksMap.Remove(workItem.ID);
                        if (rel)
                            D.LogD("Preload task removed: {0}", workItem.ID);
                    }                        
                    tsk.MarkComplete(true);
                }
                else
                {
                    tsk.MarkComplete(false);
                }

                lock (mPreloadWorksMapLock)
                {
                    tsk.IsExecuting = false;
                }

                OnTaskExecuted?.Invoke(tsk, result);                    
            };


            // Forwards cancellation of the work item to the task's Cancel; for BasePreloadTask
            // that only has an effect while Execute is running.
            workItem.CancelEvent += (obj) =>
            {
                task.Cancel();
            };

            mPreloadQueue.AddWorkItem(workItem);
        }


        void HandleStateChanged(WorkQueueState newState)
        {
            // Any queue state other than Working counts as not running. Listeners are notified on
            // every state change, even when IsRunning keeps its value.
            IsRunning = (newState == WorkQueueState.Working);
            OnRunningStateChanged(IsRunning);
        }

        protected void OnRunningStateChanged(bool isRunning)
        {
            RunningStateChanged?.Invoke(isRunning);
        }
        #endregion
    }
}
