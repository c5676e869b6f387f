/*
 * Gives entity classes two ways to issue data requests that both end in the same
 * OnRequestCompleted handler. Request and Upload wrap the handler in an AsyncCallback, hand the
 * call to CoreManager.Instance.Machine and return whatever object the machine returns. The
 * RequestMock and UploadMock overloads never touch the machine. Each starts a new thread that
 * builds an AsyncResult around the given response text or bytes, state and status code, calls the
 * handler on that thread and returns a NullHttpRequest at once. On the mock paths the handler
 * therefore runs on a background thread and may finish before the caller uses the returned object.
 */
using System;
using System.Net;
using System.Threading;
using Common.Data;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.DataProvider.Mock;

namespace VELSANIA.Core.DataProvider.Entity
{
    public abstract class BaseEntity : IEntity
    {
        public BaseEntity()
        {
        }

        #region Data Provider Usages
        /// <summary>
        /// A null completedHandler is allowed here, and the callback then does nothing. The
        /// callback casts its argument to AsyncResult, so the machine must complete with that type
        /// or the cast throws inside the callback. isUriWithVersion is forwarded unchanged and
        /// defaults to true.
        /// </summary>
        protected object Request(string path, string parameters, object userState, OnRequestCompleted completedHandler, bool isUriWithVersion = true)
        {
            AsyncCallback callback = new AsyncCallback((result) =>
            {
                if (completedHandler != null)
                {
                    completedHandler.Invoke((AsyncResult)result);
                }
            });

            return CoreManager.Instance.Machine.Request(path, parameters, callback, userState, isUriWithVersion);
        }

        /// <summary>
        /// method is the verb string sent along with the body in data, for example "PUT" from
        /// InfosEntityV2.SetCurrentUserProfile. The handler is wrapped the same way as in Request.
        /// </summary>
        protected object Upload(string method, string path, string data, object userState, OnRequestCompleted completedHandler)
        {
            AsyncCallback callback = new AsyncCallback((result) =>
            {
                if (completedHandler != null)
                {
                    completedHandler.Invoke((AsyncResult)result);
                }
            });
            return CoreManager.Instance.Machine.Upload(method, path, data, callback, userState);
        }

        /// <summary>
        /// isCancel only switches the state between Cancelled and OK, and the status code stays OK
        /// either way. Unlike Request, completedHandler is called without a null check, so it must
        /// be set.
        /// </summary>
        protected object UploadMock(string strResponse, bool isCancel, object userState, OnRequestCompleted completedHandler)
        {
            new Thread(() =>
            {
                AsyncResult result = new AsyncResult(null, userState);
                result.State = isCancel ? ResultState.Cancelled : ResultState.OK;
                result.StatusCode = HttpStatusCode.OK;
                result.Value = new WaHttpResponse(new WebHeaderCollection(), strResponse, null);
                completedHandler.Invoke(result);
            })
            .Start();

            return new NullHttpRequest(string.Empty, string.Empty);
        }

        protected object UploadMock(string strResponse, ResultState state, HttpStatusCode statusCode, object userState, OnRequestCompleted completedHandler)
        {
            new Thread(() =>
            {
                AsyncResult result = new AsyncResult(null, userState);
                result.State = state;
                result.StatusCode = statusCode;
                result.Value = new WaHttpResponse(new WebHeaderCollection(), strResponse, null);
                completedHandler.Invoke(result);
            })
            .Start();

            return new NullHttpRequest(string.Empty, string.Empty);
        }

        protected object RequestMock(string strResponse, bool isCancel, object userState, OnRequestCompleted completedHandler)
        {
            new Thread(() =>
            {
                AsyncResult result = new AsyncResult(null, userState);
                result.State = isCancel ? ResultState.Cancelled : ResultState.OK;
                result.StatusCode = HttpStatusCode.OK;
                result.Value = new WaHttpResponse(new WebHeaderCollection(), strResponse, null);
                completedHandler.Invoke(result);
            })
            .Start();

            return new NullHttpRequest(string.Empty, string.Empty);
        }

        protected object RequestMock(string strResponse, ResultState state, HttpStatusCode statusCode, object userState, OnRequestCompleted completedHandler)
        {
            new Thread(() =>
            {
                AsyncResult result = new AsyncResult(null, userState);
                result.State = state;
                result.StatusCode = statusCode;
                result.Value = new WaHttpResponse(new WebHeaderCollection(), strResponse, null);
                completedHandler.Invoke(result);
            })
            .Start();

            return new NullHttpRequest(string.Empty, string.Empty);
        }

        /// <summary>
        /// Works like the string overloads, except that the response body is raw bytes passed
        /// through the two-argument WaHttpResponse constructor.
        /// </summary>
        protected object RequestMock(byte[] byteResponse, ResultState state, HttpStatusCode statusCode, object userState, OnRequestCompleted completedHandler)
        {
            new Thread(() =>
                {
                    AsyncResult result = new AsyncResult(null, userState);
                    result.State = state;
                    result.StatusCode = statusCode;
                    result.Value = new WaHttpResponse(new WebHeaderCollection(), byteResponse);
                    completedHandler.Invoke(result);
                })
                .Start();

            return new NullHttpRequest(string.Empty, string.Empty);
        }
        #endregion
    }
}
