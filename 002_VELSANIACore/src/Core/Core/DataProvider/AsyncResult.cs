/*
 * Carries the outcome of an asynchronous HTTP call. The creator fills State, StatusCode,
 * ExceptionStatus, Value and RequestUri, then calls Complete, which signals a manual-reset event
 * and runs the optional callback. Waiters block on that event through IAsyncResult, and Dispose
 * releases it.
 */
using System;
using System.Net;
using System.Threading;
using Common.Data;
using VELSANIA.Core.DataProvider.Net;

namespace VELSANIA.Core.DataProvider
{
    public class AsyncResult : IAsyncResult, IDisposable
    {
        #region local field

        private AsyncCallback mCallback;
        private object mUserState;
        private ManualResetEvent mManualResentEvent;

        #endregion

        #region Constructor

        public AsyncResult(AsyncCallback callback, object userState)
        {
            this.mCallback = callback;
            this.mUserState = userState;
            this.mManualResentEvent = new ManualResetEvent(false);
            // State starts as Success, so a result completed without touching State reports
            // IsSuccess as true; failure paths must set Error or Cancelled before calling
            // Complete.
            State = ResultState.Success;
        }

        #endregion

        #region public field

        public ResultState State { set; get; }

        public HttpStatusCode StatusCode { set; get; }

        public WebExceptionStatus ExceptionStatus { set; get; }

        public WaHttpResponse Value { set; get; }

        public string RequestUri { set; get; }

        #endregion

        #region public method

        public void Complete()
        {
            // The event is set before the callback runs, so code inside the callback already sees
            // IsCompleted as true, and a wait on the handle returns at once.
            this.mManualResentEvent.Set();

            if (this.mCallback != null)
            {
                this.mCallback(this);
            }
        }

        #endregion

        #region Implementation of IAsyncResult

        public bool IsSuccess
        {
            get { return State == ResultState.Success; }
        }

        public bool IsCancelled
        {
            get { return State == ResultState.Cancelled; }
        }

        public bool HasError
        {
            get { return State == ResultState.Error; }
        }

        public object AsyncState
        {
            get { return this.mUserState; }
        }

        public ManualResetEvent AsyncWait
        {
            get
            {
                return this.mManualResentEvent;
            }
        }

        WaitHandle IAsyncResult.AsyncWaitHandle
        {
            get { return this.AsyncWait; }
        }

        bool IAsyncResult.CompletedSynchronously
        {
            get { return false; }
        }

        bool IAsyncResult.IsCompleted
        {
            // A zero timeout polls the event without blocking, and once Complete has run the
            // property stays true because a manual-reset event remains signalled.
            get { return this.mManualResentEvent.WaitOne(0, false); }
        }

        #endregion

        #region Implementation of IDisposable

        public void Dispose()
        {
            // After Dispose the event is closed and AsyncWait returns null, so nothing may wait on
            // this result afterwards.
            this.mManualResentEvent.Close();
            this.mManualResentEvent = null;
            this.mUserState = null;
            this.mCallback = null;
        }

        #endregion
    }
}
