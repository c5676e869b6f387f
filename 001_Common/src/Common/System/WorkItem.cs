/*
 * Defines units of work that carry a unique ID, run a subscribed delegate with stored arguments,
 * and can be cancelled and waited on. In each generic subclass, DoWork skips the delegate once
 * CancelWork has run. The normal run and CancelWork both set the completion handle that Join waits
 * on, and both raise ClosedHandler.
 */
using System;
using System.Threading;

namespace Common.System
{
    public abstract class WorkItem
    {
        #region member variables
        /// <summary>
        /// Auto-reset, so one successful Join consumes the signal and a later Join waits again
        /// until the next Set.
        /// </summary>
        protected AutoResetEvent mCompleteWorkHandle = new AutoResetEvent(false);
        public event Action<object> CancelEvent;
        public event EventHandler ClosedHandler;
        #endregion

        #region properties
        /// <summary>
        /// A new GUID per instance. WorkQueue looks items up by this value when cancelling and
        /// replacing them.
        /// </summary>
        public String ID { get; set; }
        public bool IsCancelled { get; private set; }
        public bool IsActive { get; protected set; }
        public Object CancelWorkArg { get; set; }
        #endregion

        public WorkItem()
        {
            ID = Guid.NewGuid().ToString();
        }
        public abstract void DoWork();
        /// <summary>
        /// Only flags and signals: a delegate already running in DoWork is not interrupted, and
        /// ClosedHandler is raised here as well as by any later DoWork call.
        /// </summary>
        public void CancelWork()
        {
            IsCancelled = true;
            if (this.CancelEvent != null)
            {
                this.CancelEvent(this.CancelWorkArg);
            }
            mCompleteWorkHandle.Set();
            if (ClosedHandler != null)
            {
                ClosedHandler(this, null);
            }
        }
        /// <summary>
        /// The default of -1 waits with no timeout; returns false if milliSeconds pass first.
        /// </summary>
        public bool Join(int milliSeconds = -1)
        {
            return mCompleteWorkHandle.WaitOne(milliSeconds);
        }
        public bool Join(WaitHandle cancel)
        {
            WaitHandle[] Handles = new WaitHandle[]
            {
                mCompleteWorkHandle,
                cancel,
            };
            // WaitAny reports the lowest signaled index, so if both handles are set the result is
            // true (work completed).
            int index = WaitHandle.WaitAny(Handles);
            return (index == 0);
        }
        protected void HandleOnCompleted()
        {
            if (ClosedHandler != null)
            {
                ClosedHandler(this, null);
            }
        }
    }
    public class WorkItem1<T1> : WorkItem
    {
        #region properties
        public T1 Arg1 { get; set; }
        public event Action<WorkItem, T1> ActionEvent;
        #endregion
        public WorkItem1()
        {
        }
        public WorkItem1(T1 arg1) : this()
        {
            Arg1 = arg1;
        }
        /// <summary>
        /// Needs at least one ActionEvent subscriber: with none the call throws
        /// NullReferenceException, and the rest of DoWork, including the completion signal, is
        /// skipped.
        /// </summary>
        public override void DoWork()
        {
            if (IsCancelled == false)
            {
                IsActive = true;
                this.ActionEvent(this, this.Arg1);
                IsActive = false;
                mCompleteWorkHandle.Set();
            }

            // Runs on both paths, so ClosedHandler fires even for an item cancelled before it ran.
            HandleOnCompleted();
        }
    }
    public class WorkItem2<T1, T2> : WorkItem
    {
        #region properties
        public T1 Arg1 { get; set; }
        public T2 Arg2 { get; set; }
        public event Action<WorkItem, T1, T2> ActionEvent;
        #endregion
        public WorkItem2()
        {
        }
        public WorkItem2(T1 arg1, T2 arg2) : this()
        {
            Arg1 = arg1;
            Arg2 = arg2;
        }
        public override void DoWork()
        {
            if (IsCancelled == false)
            {
                IsActive = true;
                this.ActionEvent(this, Arg1, Arg2);
                IsActive = false;
                mCompleteWorkHandle.Set();
            }

            HandleOnCompleted();
        }
    }
    public class WorkItem3<T1, T2, T3> : WorkItem
    {
        #region properties
        public T1 Arg1 { get; set; }
        public T2 Arg2 { get; set; }
        public T3 Arg3 { get; set; }
        public event Action<WorkItem, T1, T2, T3> ActionEvent;
        #endregion
        public WorkItem3()
        {
        }
        public WorkItem3(T1 arg1, T2 arg2, T3 arg3) : this()
        {
            Arg1 = arg1;
            Arg2 = arg2;
            Arg3 = arg3;
        }
        public override void DoWork()
        {
            if (IsCancelled == false)
            {
                IsActive = true;
                this.ActionEvent(this, Arg1, Arg2, Arg3);
                IsActive = false;
                mCompleteWorkHandle.Set();
            }

            HandleOnCompleted();
        }
    }
    /// <summary>
    /// Same as WorkItem1&lt;T1&gt;, adding only matching constructors.
    /// </summary>
    public class WorkItem<T1> : WorkItem1<T1>
    {
        public WorkItem()
        {
        }
        public WorkItem(T1 arg1) : base(arg1)
        {
        }
    }
}
