/*
 * Runs a fixed set of API commands on a background request thread and reports only whether they
 * all succeeded. The dictionary given to the constructor is handed to each request while the core
 * is online; offline, the request has no commands and reports success. OnDataLoading is queued to
 * the respond thread first, and OnData follows with true when no command ended in CsError.
 */
namespace VELSANIA.Core.ResourcesData.Controller.ObjectSetpoint
{
    using System;
    using System.Collections.Generic;
    using Common.Data;
    using VELSANIA.Core.Helpers;
    using VELSANIA.Core.ResourcesData.Model;
    using VELSANIA.Core.States;

    public class ObjectSetpointController : IObjectSetpointController, IRequestRespond
    {
        // Command variables
        private Dictionary<string, APICommand> mCommands;

        public event Action<object, bool> OnData;
        public event Action<object> OnDataLoading;

        /// <summary>
        /// The dictionary is kept by reference and reused for every GetData call.
        /// </summary>
        public ObjectSetpointController(Dictionary<string, APICommand> commands)
        {
            mCommands = commands;
        }

        public void GetData()
        {
            BackgroundThreadRequestParam requestParam = new BackgroundThreadRequestParam();

            if (CoreManager.Instance.Machine.State.Name == SystemCoreState.CsConnectedOnline)
            {
                // Add APIs command into Command variables
                requestParam.Commands = mCommands;
            }

            this.BeginInvokeOnRequestThread(this.GetDataAction, this.CancelGetDataAction, requestParam);
        }

        public void CancelRequests()
        {
            this.CancelPendingRequests();
        }

        /// <summary>
        /// Commands run in order and an error does not stop the rest; a CsUserCancel result ends
        /// the run without raising OnData.
        /// </summary>
        protected void GetDataAction(BackgroundThreadRequestParam param)
        {
            this.BeginInvokeOnRespondThread(() =>
            {
                if (OnDataLoading != null)
                {
                    OnDataLoading(this);
                }
            });

            bool hasError = false;
            foreach (KeyValuePair<string, APICommand> entry in param.Commands)
            {
                entry.Value.Execute();

                switch (entry.Value.Result.State)
                {
                    case ResultState.CsUserCancel:
                        return;

                    case ResultState.CsError:
                        hasError = true;
                        break;

                    case ResultState.CsSuccess:
                    default:
                        break;
                }
            }

            NotifyChanges(hasError);
        }

        /// <summary>
        /// Runs when the pending request is cancelled; asks every command of the request to stop.
        /// </summary>
        protected void CancelGetDataAction(BackgroundThreadRequestParam param)
        {
            foreach (KeyValuePair<string, APICommand> entry in param.Commands)
            {
                entry.Value.Cancel();
            }
        }

        protected void NotifyChanges(bool hasError)
        {
            this.BeginInvokeOnRespondThread(() =>
            {
                if (OnData != null)
                {
                    //// we want to invert success flags and send the success value to the response
                    OnData(this, !hasError);
                }
            });
        }
    }
}
