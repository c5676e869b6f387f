/*
 * Runs one change log row's sync as a background request and hands the caller a wait handle.
 * SyncChanges builds the subclass's request parameters and queues SyncChangesAction. That action
 * executes the commands, writes the outcome back to the row, notifies the change count, calls
 * PostSyncChangesAction and sets the handle. Cancel drops pending requests and sets the handle at
 * once, which releases any waiter.
 */
using Common.Data;
using Common.Helper;
using VELSANIA.Core.Error;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.ResourcesData.Controller;
using System;
using System.Threading;

namespace VELSANIA.Core.Main.ChangeLog
{
    public abstract class BaseSyncChangesController : ISyncChangesController, IRequestRespond
    {
        /// <summary>
        /// A manual-reset event is created unsignalled. It is set by SyncChangesAction or Cancel
        /// and is not reset anywhere shown.
        /// </summary>
        protected ManualResetEvent mWaitHandle;

        public BaseSyncChangesController()
        {
            mWaitHandle = new ManualResetEvent(false);
        }

        public WaitHandle SyncChanges(MasterChangesTable changesInfo)
        {
            var syncParam = ConstructRequestParam(changesInfo);
            // CancelSyncChangesAction is supplied as the cancel callback for this request.
            this.BeginInvokeOnRequestThread<BackgroundThreadRequestParam>(SyncChangesAction, CancelSyncChangesAction, syncParam);

            return mWaitHandle;
        }

        public void Cancel()
        {
            this.CancelPendingRequests();
            mWaitHandle.Set();
        }

        protected abstract BackgroundThreadRequestParam ConstructRequestParam(MasterChangesTable changesInfo);
        protected abstract void PostSyncChangesAction(BackgroundThreadRequestParam param);

        /// <summary>
        /// Cancels every command in the request, whether it has run or not.
        /// </summary>
        protected void CancelSyncChangesAction(BackgroundThreadRequestParam param)
        {
            foreach (var command in param.Commands)
            {
                command.Value.Cancel();
            }
        }

        protected void SyncChangesAction(BackgroundThreadRequestParam param)
        {
            // Commands run in order and stop at the first one whose result is not a success. Later
            // commands never execute.
            foreach (var command in param.Commands)
            {
                command.Value.Execute();
                if (!command.Value.Result.IsSuccess)
                {
                    break;
                }
            }

            // The subclass's ConstructRequestParam must place the change row in Extra. The code
            // below relies on that whenever commands exist.
            var cl = param.Extra as MasterChangesTable;

            //Ignoring the changes with no commands
            if (param.Commands.Count > 0)
            {
                // The same local moment is stored twice, as display text and as ticks for ordering
                // by LastUpdateSort.
                cl.LastUpdate = DateTimeHelper.ParseToWebAccessFormat(DateTimeOffset.Now);
                cl.LastUpdateSort = DateTimeOffset.Now.Ticks;
                // Every executed attempt counts, and a success then resets the count to zero.
                cl.RetryCount++;

                var resultState = param.GetState();
                if (resultState == ResultState.Error)
                {
                    cl.Status = (int)ChangesStatus.Failed;
                    // The row becomes Failed, and the error details are copied onto it.
                    HandleOnSyncError(param.GetErrorData(), cl);
                }
                else if (resultState == ResultState.Success)
                {
                    cl.Status = (int)ChangesStatus.Success;
                    cl.RetryCount = 0;
                }
                else
                {
                    //Might not get error/success due to the operation is cancel
                    if (cl.RetryCount > 5)
                    {
                        // A state that is neither Error nor Success retries until the count passes
                        // five. A row at 5 before this run reaches 6 and becomes Cancelled, while
                        // one at 4 reaches 5 and stays Pending.
                        cl.Status = (int)ChangesStatus.Cancelled;
                    }
                    else
                    {
                        cl.Status = (int)ChangesStatus.Pending;
                    }
                }

                //Update changes to MasterChangesTable
                CoreManager.Instance.ServerDb.DbAccess.Update(cl);
                //Update change log count
                CoreManager.Instance.ChangesManager.NotifyNewChangeLogCount();
                //Post Sync action
                PostSyncChangesAction(param);
            }

            // The handle is set even when there were no commands and the row was left untouched,
            // so SyncAction's WaitOne always returns.
            mWaitHandle.Set();
        }

        /// <summary>
        /// Copies error details onto the row. Each extra item is appended as a new line of "Code:
        /// Message", so a non-empty ErrorExtra begins with a line break. A null errData writes the
        /// field values of a freshly constructed ErrorData.
        /// </summary>
        protected void HandleOnSyncError(ErrorData errData, MasterChangesTable changesInfo)
        {
            string extraError = string.Empty;
            if (errData != null)
            {
                if (errData.Extra != null && errData.Extra.Count > 0)
                {
                    foreach (var extra in errData.Extra)
                    {
                        extraError += Environment.NewLine;
                        extraError += $"{extra.Code}: {extra.Message}";
                    }
                }

                changesInfo.ErrorOrigin = (int)errData.Origin;
                changesInfo.ErrorCode = errData.Code;
                changesInfo.ErrorMessage = errData.Message;
                changesInfo.ErrorExtra = extraError;
            }
            else
            {
                var errData2 = new ErrorData();
                changesInfo.ErrorOrigin = (int)errData2.Origin;
                changesInfo.ErrorCode = errData2.Code;
                changesInfo.ErrorMessage = errData2.Message;
                changesInfo.ErrorExtra = string.Empty;
            }
        }
    }
}
