/*
 * Base for preload tasks that run a list of API commands in order and keep only the commands that
 * did not complete, so a later Execute retries them. The list can be changed only while no run is
 * in progress, and Cancel stops further commands from starting during a run.
 */
using System;
using System.Collections.Generic;
using Common.Data;

namespace VELSANIA.Core.Main.Preload
{
    public abstract class BasePreloadTask : IPreloadTask
    {
        #region Properties
        public abstract string Name { get; }

        public bool IsExecuting { get; set; }

        #endregion

        #region Member Variables
        bool mIsRunning = false;
        bool mIsCancelled = false;

        List<APICommand> mCommandList;        
        #endregion

        #region Methods
        public BasePreloadTask()
        {
            mCommandList = new List<APICommand>();
        }

        /// <summary>
        /// While Execute is running, the command is ignored and false is returned.
        /// </summary>
        public bool AddCommand(APICommand command)
        {
            if (!mIsRunning)
                mCommandList.Add(command);

            return !mIsRunning;
        }

        /// <summary>
        /// During a run nothing is removed, and the result only says whether the command was
        /// already absent.
        /// </summary>
        public bool RemoveCommand(APICommand command)
        {
            if (!mIsRunning)
                return mCommandList.Remove(command);

            return !mCommandList.Contains(command);
        }

        public bool Execute()
        {
            List<APICommand> unfinishedList = new List<APICommand>();

            bool ret = true;
            mIsRunning = true;
            mIsCancelled = false;

            foreach (var item in mCommandList)
            {
                // After Cancel, the remaining commands are not started, but their result states
                // are still checked below, so pending ones are kept for the next run.
                if (!mIsCancelled)
                    item.Execute();
                
                switch (item.Result.State)
                {
                    case ResultState.Pending:
                        ret = false;
                        unfinishedList.Add(item);
                        break;
                    case ResultState.InProgress:
                        ret = false;
                        unfinishedList.Add(item);
                        break;
                    case ResultState.Completed:
                        break;
                }
            }

            // Completed commands drop out here. For example, with three commands where only the
            // second is still InProgress, the list becomes that one command and Execute returns
            // false.
            mCommandList = unfinishedList;

            mIsRunning = false;
            
            return ret;
        }

        public void Cancel()
        {
            if (mIsRunning)
            {
                foreach (var item in mCommandList)
                {
                    item.Cancel();
                }

                mIsCancelled = true;
            }
        }

        public abstract bool NeedExecute();

        public abstract void MarkComplete(bool result = true);
        #endregion
    }
}
