/*
 * Runs requester work on one shared static WorkQueue and records each queued item's ID against its
 * requester in a static map, so that requester's pending items can be cancelled later. Each
 * BeginInvokeOnRequestThread overload wraps the delegates in a WorkItem, hooks action, cancel and
 * closed handlers, then adds the item and its map entry under one lock. The action handler removes
 * the entry when the item runs. CancelPendingRequests and CancelAllRequests cancel through the
 * queue and drop entries under the same lock.
 */
using System;
using System.Collections.Generic;
using Common.System;

namespace VELSANIA.Core.Helpers
{
    public static class RequestExtension
    {
        static WorkQueue sRequestQueue = new WorkQueue(1, "Request Thread");
        /// <summary>
        /// Keys are WorkItem IDs and values are the requesters that queued them; every read and
        /// write of the map happens under sRequesterWorksMapLock.
        /// </summary>
        static Dictionary<string, IRequestRespond> sRequesterWorksMap = new Dictionary<string, IRequestRespond>();
        static object sRequesterWorksMapLock = new object();

        #region Old Interface which only support action here
        [Obsolete("This method is obsolete, please use BeginInvokeOnRequestThread(Action action, Action cancel) instead for cleaner codes")]
        public static void BeginInvokeOnRequestThread(this IRequestRespond requester, Action action)
        {
            WorkItem<IRequestRespond> work = new WorkItem<IRequestRespond>(requester);
            Action<WorkItem, IRequestRespond> actionHandler = null;
            actionHandler = (arg1, arg2) =>
            {
                lock (sRequesterWorksMapLock)
                {
                    // This older overload drops the map entry before the action runs, so a cancel
                    // issued during the action no longer finds it.
                    sRequesterWorksMap.Remove(work.ID);
                }
                action();
            };
            EventHandler closedHandler = null;
            closedHandler = (sender, args) =>
            {
                // Once the item is closed the handlers unsubscribe themselves, so the WorkItem
                // stops referencing the captured delegates, requester and action.
                work.ClosedHandler -= closedHandler;
                work.ActionEvent -= actionHandler;
            };
            work.ActionEvent += actionHandler;
            work.ClosedHandler += closedHandler;
            lock (sRequesterWorksMapLock)
            {
                sRequestQueue.AddWorkItem(work);
                sRequesterWorksMap[work.ID] = requester;
            }
        }
        #endregion

        public static void BeginInvokeOnRequestThread(this IRequestRespond requester, Action action, Action cancel)
        {
            WorkItem<IRequestRespond> work = new WorkItem<IRequestRespond>(requester);
            Action<WorkItem, IRequestRespond> actionHandler = null;
            actionHandler = (WorkItem arg1, IRequestRespond arg2) =>
            {
                // Here the entry is removed only after the action returns, so the ID stays visible
                // to CancelPendingRequests while the action runs.
                action();
                lock (sRequesterWorksMapLock)
                {
                    sRequesterWorksMap.Remove(work.ID);
                }
            };
            Action<object> cancelHandler = (param) =>
            {
                // cancel is optional; with null, cancelling the item runs no caller code.
                if (cancel != null)
                {
                    cancel();
                }
            };
            EventHandler closedHandler = null;
            closedHandler = (sender, args) =>
            {
                work.ClosedHandler -= closedHandler;
                work.ActionEvent -= actionHandler;
                work.CancelEvent -= cancelHandler;
            };
            work.ActionEvent += actionHandler;
            work.CancelEvent += cancelHandler;
            work.ClosedHandler += closedHandler;
            lock (sRequesterWorksMapLock)
            {
                sRequestQueue.AddWorkItem(work);
                sRequesterWorksMap[work.ID] = requester;
            }
        }

        public static void BeginInvokeOnRequestThread<T>(this IRequestRespond requester, Action<T> action, Action<T> cancel, T actionParam)
        {
            WorkItem<IRequestRespond> work = new WorkItem<IRequestRespond>(requester);
            Action<WorkItem, IRequestRespond> actionHandler = null;
            actionHandler = (WorkItem arg1, IRequestRespond arg2) =>
            {
                // actionParam is captured once at queue time and passed to both action and cancel.
                action(actionParam);
                lock (sRequesterWorksMapLock)
                {
                    sRequesterWorksMap.Remove(work.ID);
                }
            };
            Action<object> cancelHandler = (param) =>
            {
                if (cancel != null)
                {
                    cancel(actionParam);
                }
            };
            EventHandler closedHandler = null;
            closedHandler = (sender, args) =>
            {
                work.ClosedHandler -= closedHandler;
                work.ActionEvent -= actionHandler;
                work.CancelEvent -= cancelHandler;
            };
            work.ActionEvent += actionHandler;
            work.CancelEvent += cancelHandler;
            work.ClosedHandler += closedHandler;
            lock (sRequesterWorksMapLock)
            {
                sRequestQueue.AddWorkItem(work);
                sRequesterWorksMap[work.ID] = requester;
            }
        }

        public static void BeginInvokeOnRequestThread<T>(this IRequestRespond requester, Action<T> action, T actionParam)
        {
            // Passing null as cancel is allowed because the cancel handler checks for null.
            requester.BeginInvokeOnRequestThread(action, null, actionParam);
        }

        public static void CancelPendingRequests(this IRequestRespond requester)
        {
            lock (sRequesterWorksMapLock)
            {
                List<string> mayNeedRemove = new List<string>();
                foreach (KeyValuePair<string, IRequestRespond> pair in sRequesterWorksMap)
                {
                    // Requesters match by reference, so only items queued through this same
                    // instance are cancelled.
                    if (pair.Value == requester)
                    {
                        sRequestQueue.CancelWork(pair.Key);
                        mayNeedRemove.Add(pair.Key);
                    }
                }
                // IDs are collected first and removed after the loop, because removing from a
                // Dictionary while enumerating it throws.
                foreach (string removeId in mayNeedRemove)
                {
                    sRequesterWorksMap.Remove(removeId);
                }
            }
        }

        public static void CancelAllRequests()
        {
            lock (sRequesterWorksMapLock)
            {
                // Holding the lock keeps the queue cancel and the map clear together, so no item
                // and entry can be added between them.
                sRequestQueue.CancelAllWorks();
                sRequesterWorksMap.Clear();
            }
        }

        [Obsolete("This method is obsolete, please use CancelPendingRequests instead")]
        public static void CancelPendingRequest(this IRequestRespond requester, string identifier)
        {
            // 调用传入 string.Empty 会造成取消所有的请求，很危险
            if (string.IsNullOrEmpty(identifier))
            {
                return;
            }
            // This path cancels one ID directly and leaves its map entry in place.
            sRequestQueue.CancelWork(identifier);
        }
    }
}
