/*
 * Runs one server request as a blocking call on top of an asynchronous API. Execute asks the
 * subclass's APICall to start the request, then waits on mCompleteEvent until HandleOnCompleted
 * stores the result and signals, or until a timeout. ProcessResult then sends the result to the
 * subclass's ParseResult on success or to ParseError on failure. Client-side failures (timeout,
 * exceptions from the call, parse errors) set Result.State to Error and fill ErrData with a client
 * error code and origin. Each instance takes a number from a static counter so the messages for
 * one call can be matched up.
 */
using Common.Data;
using Common.Util;
using VELSANIA.Core.DataProvider;
using System;
using VELSANIA.Core.Error;
using System.Net;
using System.Threading;
using VELSANIA.Core.Main.Session.Parser;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Core
{
    public abstract class APICommand
    {
        #region Vriables
        /// <summary>
        /// Auto-reset, so each Set releases a single WaitOne in Execute and the event drops back to
        /// unsignalled for the next wait.
        /// </summary>
        protected AutoResetEvent mCompleteEvent = new AutoResetEvent(false);
        /// <summary>
        /// The handle returned by APICall. Null means there is no pending request to wait for.
        /// Cancel passes it to Machine.CancelRequest.
        /// </summary>
        protected object mCancelArg;

        /// <summary>
        /// Shared by all commands; each constructor advances it by one.
        /// </summary>
        static int sCounter;
        /// <summary>
        /// This instance's number from sCounter. It is passed with APIName to the D calls so the
        /// START, HandleOnCompleted and END entries of one call can be paired.
        /// </summary>
        protected int mCurrentCounter;
        #endregion

        #region properties
        public AsyncResult Result { get; protected set; }

        public int StatusCode { get; protected set; }

        public string APIName { get; set; }

        public ErrorData ErrData { get; set; }

        public bool IsDataUpdated { get; set; }
        #endregion

        #region methods
        public APICommand() : base()
        {
            // Result starts as an empty AsyncResult, so Execute's catch blocks and the null-handle
            // path can set its State without a null check.
            Result = new AsyncResult(null, null);

            // Create unique counter value
            sCounter = (sCounter + 1) > int.MaxValue ? 0 : (sCounter + 1) % int.MaxValue;
            mCurrentCounter = sCounter;
        }

        /// <summary>
        /// Override to skip the call: returning false makes Execute return before APICall and
        /// leaves Result untouched.
        /// </summary>
        protected virtual bool ShouldExecute()
        {
            return true;
        }

        /// <summary>
        /// Must start the request with HandleOnCompleted as its callback and return the object that
        /// identifies it for cancellation. Returning null makes Execute skip the wait and mark the
        /// result as an error.
        /// </summary>
        protected abstract object APICall();

        /// <summary>
        /// Called by ProcessResult only when Result.IsSuccess; anything it throws becomes a client
        /// parse error there.
        /// </summary>
        protected virtual void ParseResult()
        {
        }

        /// <summary>
        /// Blocks the caller until HandleOnCompleted signals or the timeout passes; on return,
        /// Result and ErrData hold the outcome.
        /// </summary>
        public void Execute()
        {
            // Check whether this command's API is executable.
            if (!ShouldExecute())
            {
                D.LogD("API " + APIName + " will not execute.");
                return;
            }

            // call API Method
            try
            {
                D.LogD("API START: {0} [APIId:{1}]", APIName, mCurrentCounter);
                mCancelArg = this.APICall();

                if (mCancelArg != null)
                {
                    // Wait until finished (Even if the reassemble process is performed within the time-out period, it does not become a time-out error.)
                    // It is added to time-out because it may be exited without calling the target callback function in MockMachine, cancel, etc.
                    // Wait an extra 120 seconds beyond the response time-out just in case.
                    int timeout = 120000 + CoreManager.Instance.AppSettings.ResponseTimeOut;
                    // WaitOne takes milliseconds: with a ResponseTimeOut of 30000, the limit is
                    // 150000 ms, that is 150 s.
                    bool isSuccessed = mCompleteEvent.WaitOne(timeout);
                    // A false return means HandleOnCompleted never signalled, so the result is
                    // marked as a client timeout with no server data.
                    if (!isSuccessed)
                    {
                        D.LogW("API Call timeout ({0}): {1}", timeout, APIName);
                        Result.State = ResultState.Error;
                        ErrData = new ErrorData();
                        ErrData.Code = (int)Error.ErrorCode.ClientTimeoutFailure;
                        ErrData.Origin = ErrorOrigin.Client;
                    }

                    // The server timing headers are read only when the response carries a
                    // WebHeaderCollection. The three values go only to D and do not change the
                    // result.
                    if (Result != null && Result.Value != null &&
                        Result.Value.Header is WebHeaderCollection)
                    {
                        WebHeaderCollection headers = Result.Value.Header;
                        string profileRequestResponse = headers["Profile-Request-Response"];
                        string profileRequestTime = headers["Profile-Request-Time"];
                        string profileResponseTime = headers["Profile-Response-Time"];

                        // If Auth API has internal error, the result header values cannot be available through Mobilevalidate.
                        profileRequestResponse = (profileRequestResponse == string.Empty) ? "0" : profileRequestResponse;
                        profileRequestTime = (profileRequestTime == string.Empty) ? "0" : profileRequestTime;
                        profileResponseTime = (profileResponseTime == string.Empty) ? "0" : profileResponseTime;

                        D.LogD("API Server Duration: {0} [APIId:{1}]", string.Format("{0}", APIName + " - " + profileRequestResponse), mCurrentCounter);
                        D.LogD("API Server RequestTime: {0} [APIId:{1}]", string.Format("{0}", APIName + " - " + profileRequestTime), mCurrentCounter);
                        D.LogD("API Server ResponseTime: {0} [APIId:{1}]", string.Format("{0}", APIName + " - " + profileResponseTime), mCurrentCounter);
                    }
                }
                else
                {
                    // the state of result is always None with mock mode.
                    // if commnad would be response for data in this case, always set data is off.
                    Result.State = ResultState.Error;
                }

                // Read after the wait, so it reflects the result delivered by HandleOnCompleted;
                // it stays empty only when Result is null.
                string requestUri = string.Empty;
                if (Result != null)
                {
                    requestUri = Result.RequestUri;
                }

                D.LogD("API END: {0} [APIId:{1}] [URL]{2}[/URL]", APIName, mCurrentCounter, requestUri);
            }
            catch (System.NotSupportedException notSupportedEx)
            {
                // This catch must come before the general Exception catch. A NotSupportedException
                // from the call is reported as ClientUnsupportedVersion.
                D.LogC("Not supported version: " + notSupportedEx);
                Result.State = ResultState.Error;
                ErrData = new ErrorData();
                ErrData.Code = (int)Error.ErrorCode.ClientUnsupportedVersion;
                ErrData.Origin = ErrorOrigin.Client;
            }
            catch (Exception ex)
            {
                // Any other exception from the call or the wait maps to ClientNoDescription, so
                // these exceptions do not escape Execute.
                D.LogC("APICall failed: " + ex);
                Result.State = ResultState.Error;
                ErrData = new ErrorData();
                ErrData.Code = (int)Error.ErrorCode.ClientNoDescription;
                ErrData.Origin = ErrorOrigin.Client;
            }
        }

        /// <summary>
        /// With no pending handle, Result is replaced by a fresh one in the Cancel state. In both
        /// cases mCancelArg is then handed to Machine.CancelRequest.
        /// </summary>
        public void Cancel()
        {
            // 1. This request was called in usual, but the request is pending to wait for its response.
            if (mCancelArg == null)
            {
                Result = new AsyncResult(null, null);
                Result.State = ResultState.Cancel;
            }

            // 2. This request was intentionally aborted by application.
            CoreManager.Instance.Machine.CancelRequest(mCancelArg);
        }

        /// <summary>
        /// Returns an empty string for a null token, such as a missing property read through a
        /// JObject indexer, instead of throwing on ToString.
        /// </summary>
        protected string MakeTokenString(JToken token)
        {
            if (token == null)
            {
                return string.Empty;
            }

            return token.ToString();
        }

        /// <summary>
        /// Callback that APICall gives to the request. A result whose AsyncState is another object
        /// is not stored. The event is set in the finally block, so Execute's wait is released even
        /// if ProcessResult throws.
        /// </summary>
        protected virtual void HandleOnCompleted(AsyncResult asyncResult)
        {
            D.LogD("API HandleOnCompleted Start: {0} [APIId:{1}] ", APIName, mCurrentCounter);
            try
            {
                if (asyncResult.AsyncState != this)
                {
                    return;
                }

                // Result must be replaced before ProcessResult, because parsing reads Result.Value
                // and Result.State.
                Result = asyncResult;
                ProcessResult();
            }
            finally
            {
                D.LogD("API HandleOnCompleted End: {0} [APIId:{1}] ", APIName, mCurrentCounter);
                mCompleteEvent.Set();
            }
        }
        /// <summary>
        /// Only the success and error states are handled; any other state, such as a cancel, leaves
        /// ErrData as it was.
        /// </summary>
        protected void ProcessResult()
        {
            // handling result
            if (Result.IsSuccess)
            {
                try
                {
                    ParseResult();
                }
                catch (OutOfMemoryException outOfMem)
                {
                    // Clearing Result.Value drops the reference to the response payload. A forced
                    // collection follows only in WpService mode.
                    Result.Value = null;
                    if (CoreManager.Instance.ApplicationMode == Core.ApplicationInfo.ApplicationModeType.WpService)
                    {
                        GC.Collect();
                    }
                    D.LogC("Failed to parse result (Out of memory): " + outOfMem);
                    Result.State = ResultState.Error;
                    ErrData = new ErrorData();
                    ErrData.Code = (int)Error.ErrorCode.ClientOutOfMemoryException;
                    ErrData.Origin = ErrorOrigin.Client;
                }
                catch (Exception e)
                {
                    // OutOfMemoryException is caught first; every other parse failure becomes
                    // ClientParseDataError.
                    D.LogC("Failed to parse result: " + e);
                    Result.State = ResultState.Error;
                    ErrData = new ErrorData();
                    ErrData.Code = (int)Error.ErrorCode.ClientParseDataError;
                    ErrData.Origin = ErrorOrigin.Client;
                }
            }
            else if (Result.HasError)
            {
                ParseError();
            }
        }
        /// <summary>
        /// Builds ErrData from the failed result. Without a response body, the code comes from the
        /// HTTP status; otherwise it comes from the parsed body.
        /// </summary>
        protected virtual void ParseError()
        {
            ErrData = new ErrorData();

            // Example: an empty body with status 404 gives ClientNotFound and status 401 gives
            // ClientInvalidPasswordException, both with origin Client. Unlisted statuses give
            // ClientNoDescription.
            if (Result.Value == null || string.IsNullOrEmpty(Result.Value.DataString))
            {
                ErrData.Origin = ErrorOrigin.Client;
                switch (Result.StatusCode)
                {
                    case System.Net.HttpStatusCode.NotFound:
                        ErrData.Code = (int)Error.ErrorCode.ClientNotFound;
                        break;
                    case System.Net.HttpStatusCode.Unauthorized:
                        ErrData.Code = (int)Error.ErrorCode.ClientInvalidPasswordException;
                        break;
                    case System.Net.HttpStatusCode.InternalServerError:
                        // For a 500 without a body, the code is chosen by the underlying
                        // WebExceptionStatus.
                        if (Result.ExceptionStatus == WebExceptionStatus.ConnectFailure)
                        {
                            ErrData.Code = (int)Error.ErrorCode.ClientNameResolutionFailure;
                        }
                        else if (Result.ExceptionStatus == WebExceptionStatus.Timeout)
                        {
                            ErrData.Code = (int)Error.ErrorCode.ClientInvalidProxy;
                        }
                        else
                        {
                            ErrData.Code = (int)Error.ErrorCode.ClientUndefinedServerException;
                        }
                        break;
                    default:
                        ErrData.Code = (int)Error.ErrorCode.ClientNoDescription;
                        break;
                }

                return;
            }

            try
            {
                // This replaces the ErrorData created above. If parsing throws, the assignment
                // does not happen and the catch fills in the earlier instance.
                ErrData = MainDataParser.Instance.ParseError(Result.Value);
                // Under a mock machine, the origin is forced to Client whatever the body says.
                if (CoreManager.Instance.Machine.IsMock)
                {
                    ErrData.Origin = ErrorOrigin.Client;
                }
            }
            catch (Exception e)
            {
                D.LogW("Failed to parse error response: " + e.Message);
                ErrData.Origin = ErrorOrigin.Client;
                ErrData.Code = (int)Error.ErrorCode.ClientNoDescription; // Default error code
            }
        }

        #endregion
    }
}
