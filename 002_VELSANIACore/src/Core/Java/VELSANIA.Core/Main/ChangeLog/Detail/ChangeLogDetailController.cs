/*
 * Loads every change record on a background request thread, sorts it the way the change-log
 * summary is sorted, and raises the list keyed by id together with the position of the requested
 * record, so a detail view can page through changes in summary order. Removing one change follows
 * the same pattern. Each action first raises OnLoading on the respond thread, does its database
 * work on the request thread, then raises its result event on the respond thread.
 */
using VELSANIA.Core.Helpers;
using VELSANIA.Core.ResourcesData.Controller;
using System;
using System.Collections.Generic;

namespace VELSANIA.Core.Main.ChangeLog.Detail
{
    public class ChangeLogDetailController : IRequestRespond
    {
        #region Events
        public event System.Action<object, ChangeLogDetailObjListEventArgs> OnGetObjListData;
        public event System.Action<object> OnLoading;
        public event System.Action<object, int> OnDataRemoved;
        #endregion

        #region Initialization
        public ChangeLogDetailController()
        {
        }
        #endregion

        #region Public methods
        public void GetObjList(int currentObjID)
        {
            BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();
            // The id travels boxed in Extra and is cast straight back to int in GetObjListAction,
            // so the value put here must stay an int.
            param.Extra = currentObjID;
            // Passes null as the cancel callback, unlike the summary controller, which passes its
            // own CancelAction.
            this.BeginInvokeOnRequestThread(GetObjListAction, null, param);
        }

        public void Remove(int objID)
        {
            BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();
            param.Extra = objID;
            this.BeginInvokeOnRequestThread(RemoveAction, null, param);
        }
        #endregion

        #region Private methods
        private void GetObjListAction(BackgroundThreadRequestParam param)
        {
            this.BeginInvokeOnRespondThread(
                    () =>
                    {
                        if (OnLoading != null)
                        {
                            OnLoading(this);
                        }
                    }
                );

            int objID = (int)param.Extra;
            List<MasterChangesTable> list = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<MasterChangesTable>();

            // Uses the server's saved summary sort key and direction, so CurrentPageIndex matches
            // the row position the user saw in the summary grid.
            list = CoreManager.Instance.ChangesManager.SortChanges(list, CoreManager.Instance.ServerSettings.ChangeLogSummarySortedColumnKey, (System.ComponentModel.ListSortDirection)CoreManager.Instance.ServerSettings.ChangeLogSummarySortDirection);
            
            int counter = 0;
            ChangeLogDetailObjListEventArgs args = new ChangeLogDetailObjListEventArgs(this);
            foreach (var item in list)
            {
                // Dictionary.Add throws on a duplicate id, and Id.Value throws if a record's
                // nullable Id is null.
                args.ObjList.Add(item.Id.Value, item);
                if (item.Id == objID)
                {
                    // Example: if the sorted ids are 7, 3, 9 and objID is 3, CurrentPageIndex
                    // becomes 1; when no id matches it keeps the constructor's 0.
                    args.CurrentPageIndex = counter;
                }
                ++counter;
            }

            this.BeginInvokeOnRespondThread(
                    () =>
                    {
                        if (OnGetObjListData != null)
                        {
                            // The args object built on the request thread is handed over through
                            // the closure.
                            OnGetObjListData(this, args);
                        }
                    }
                );
        }

        /// <summary>
        /// Cancels each APICommand registered in the request parameter's Commands dictionary.
        /// </summary>
        private void CancelAction(BackgroundThreadRequestParam param)
        {
            foreach (KeyValuePair<string, APICommand> i in param.Commands)
            {
                i.Value.Cancel();
            }
        }

        private void RemoveAction(BackgroundThreadRequestParam param)
        {
            this.BeginInvokeOnRespondThread(
                    () =>
                    {
                        if (OnLoading != null)
                        {
                            OnLoading(this);
                        }
                    }
                );

            int objId = (int)param.Extra;
            // The same objId is captured by the closure below, so listeners learn which record
            // went away.
            CoreManager.Instance.ChangesManager.RemoveChangesById(objId);

            this.BeginInvokeOnRespondThread(
                    () =>
                    {
                        if (OnDataRemoved != null)
                        {
                            OnDataRemoved(this, objId);
                        }
                    }
                );
        }

        public void CancelRequests()
        {
            // Delegates to CancelPendingRequests from the request helpers.
            this.CancelPendingRequests();
        }

        #endregion
    }

    /// <summary>
    /// CurrentPageIndex starts at 0 and ObjList empty, so a list with no matching id still points
    /// at the first entry.
    /// </summary>
    public class ChangeLogDetailObjListEventArgs : BaseEventArgs
    {
        #region Public Properties
        /// <summary>
        /// The changes in the current Detail View, keyed by their id
        /// </summary>
        public Dictionary<int, MasterChangesTable> ObjList { get; set; }

        /// <summary>
        /// The index of the current object being displayed in the Detail View
        /// </summary>
        public int CurrentPageIndex { get; set; }
        #endregion

        #region Constructor
        public ChangeLogDetailObjListEventArgs(object userState)
            : base(userState)
        {
            ObjList = new Dictionary<int, MasterChangesTable>();
            CurrentPageIndex = 0;
        }
        #endregion
    }
}
