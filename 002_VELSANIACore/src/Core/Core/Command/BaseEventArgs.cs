/*
 * Base for event arguments that report an outcome. It carries the caller's user state, an error
 * record and a ResultState that defaults to Success. IsSuccess, IsCancelled and HasError are
 * derived from that state, so at most one of them is true.
 */
using Common.Data;
using System;
using VELSANIA.Core.Error;

namespace VELSANIA.Core
{
    public abstract class BaseEventArgs : EventArgs
    {
        public BaseEventArgs(
            object userState)
        {
            UserState = userState;
            State = ResultState.Success;
        }

        public ResultState State { get; set; }

        public object UserState { get; protected set; }

        public ErrorData ErrData { get; set; }

        public bool IsSuccess
        {
            get { return State == ResultState.Success; }
        }

        public bool IsCancelled
        {
            get { return State == ResultState.Cancel; }
        }

        public bool HasError
        {
            get { return State == ResultState.Error; }
        }
    }
}
