/*
 * Collects named API commands for one background request and sums up their results. A single lock
 * guards the command dictionary and the cancelled flag, so adding, cancelling and querying do not
 * interleave. After cancellation, new commands are refused without error. The Extra and UserState
 * slots are untyped carriers for the caller.
 */
using System.Collections.Generic;
using Common.Data;

namespace VELSANIA.Core.ResourcesData.Controller
{
    /// <summary>
    /// Background thread request param.
    /// </summary>
    public class BackgroundThreadRequestParam
    {
        #region Field
        /// <summary>
        /// Set once by CancelCommands and never reset, which makes cancellation final for this
        /// instance.
        /// </summary>
        bool mIsCancelled;
        public Dictionary<string, RefreshType>  RefreshTypes { get; set; }
        public Dictionary<string, APICommand> Commands { get; set; }
        public object Extra { get; set; }
        public object Extra2 { get; set; }
        public object Extra3 { get; set; }
        public object UserState { get; set; }
        object mCommandsLock = new object();
        #endregion


        #region Property

        #endregion


        #region Constructors
        public BackgroundThreadRequestParam()
        {
            mIsCancelled = false;
            RefreshTypes = new Dictionary<string, RefreshType>();
            Commands = new Dictionary<string, APICommand>();
        }
        #endregion


        #region Public Methods
        public void AddCommand(RefreshType refreshType, string key, APICommand command)
        {
            lock (mCommandsLock)
            {
                // Commands with a refresh type below Normal are dropped without error. A duplicate
                // key makes Dictionary.Add throw.
                if (refreshType >= RefreshType.Normal && !mIsCancelled)
                {
                    Commands.Add(key, command);
                }
            }
        }

        public ResultState GetState()
        {
            // Cancellation takes priority over errors. The loop stops at the first cancelled
            // command but keeps scanning after an error, so an error followed by a cancellation
            // reports Cancelled.
            ResultState resultState = ResultState.Success;

            lock (mCommandsLock)
            {
                foreach (var mapEntry in Commands)
                {
                    if (mapEntry.Value.Result.IsCancelled)
                    {
                        resultState = ResultState.Cancelled;
                        break;
                    }
                    if (mapEntry.Value.Result.HasError)
                    {
                        resultState = ResultState.Error;
                    }
                }
            }
            return resultState;
        }


        /// <summary>
        /// Returns the ErrData of the first failed command in dictionary enumeration order, or null
        /// when none has failed.
        /// </summary>
        public Error.ErrorData GetErrorData()
        {
            lock (mCommandsLock)
            {
                foreach (var mapEntry in Commands)
                {
                    if (mapEntry.Value.Result.HasError)
                    {
                        return mapEntry.Value.ErrData;
                    }
                }
            }
            return null;
        }

        public bool HasError()
        {
            lock (mCommandsLock)
            {
                foreach (var mapEntry in Commands)
                {
                    if (mapEntry.Value.Result.HasError)
                    {
                        return true;
                    }
                }
            }
            return false;
        }



        public void CancelCommands()
        {
            lock (mCommandsLock)
            {
                // Repeated calls do nothing. Each command's Cancel runs while the lock is held.
                if (!mIsCancelled)
                {
                    mIsCancelled = true;
                    foreach (var mapEntry in Commands)
                    {
                        mapEntry.Value.Cancel();
                    }
                }
            }
        }
        #endregion
    }
}
