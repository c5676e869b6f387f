/*
 * WaHttpRequest backed by a WaHttpClient: asynchronous GET and upload calls are started on the
 * thread pool with Task.Run and return immediately. A completion handler is attached per send and
 * detached on the first completion, which also sets args.Request before raising
 * HttpRequestCompleted. The synchronous Request and Upload throw NotImplementedException, and
 * Timeout is passed through to the client.
 */
using System;
using VELSANIA.Core.DataProvider.Net;
using System.Threading.Tasks;
using Common.Util;
using System.Threading;

namespace VELSANIA.Core.DataProvider.Proxy
{
    public class ProxyHttpRequest : WaHttpRequest
    {
        #region Private Data Members

        private WaHttpClient mClient;

        #endregion

        #region Constructors

        public ProxyHttpRequest(string baseUri, string relativePath) : base(baseUri, relativePath)
        {
            // One client per request object, reused for every send; the check-connection request,
            // for example, sends again on each ping.
            mClient = new WaHttpClient();
        }

        #endregion

        #region Properties

        public override int Timeout
        { 
            get
            {
                return mClient.ConnectionTimeout; 
            }
            set
            { 
                mClient.ConnectionTimeout = value; 
            }
        }

        #endregion

        #region Public Methods

        public void UpdateUri(string baseUri)
        {
            BaseUri = baseUri;
        }

        #region Request

        public override WaHttpResponse Request()
        {
            throw new NotImplementedException("Not yet implement");
        }

        public override WaHttpRequest RequestAsync(object userToken)
        {
            string localUri = GetUri(true);
            // Added per send and removed in HandleOnOperationCompleted, so a reused request holds
            // one subscription for each outstanding send.
            mClient.OnOperationCompleted += HandleOnOperationCompleted;

            // Created outside the task, so a malformed URI throws here and reaches the caller's
            // catch block; failures inside the task are not thrown back to the caller.
            Uri requestUri = new Uri(localUri);
            Task.Run(() => mClient.GetAsync(requestUri, Headers, userToken));

            return this;
        }

        #endregion

        #region Upload

        public override WaHttpResponse Upload(string method, string data)
        {
            throw new NotImplementedException("Not yet implement");
        }

        public override WaHttpRequest UploadAsync(string method, string data, object userToken)
        {
            string localUri = GetUri(false);
            mClient.OnOperationCompleted += HandleOnOperationCompleted;

            try
            {
                // The try covers only scheduling the task; the Uri is built inside the lambda, so
                // URI or upload errors surface inside the task, not in this catch.
                Task.Run(() => mClient.UploadAsync(new Uri(localUri), method, data, Headers, userToken));
            }
            catch (Exception e)
            {
                D.LogW(String.Format("UploadAsync Failed.{0} ({1}): {2}", method, data, e.Message));
            }

            return this;
        }

        #endregion


        public override void CancelAsync()
        {
            mClient.CancelAsync();
        }
            
        #endregion

        #region Private Methods

        private void HandleOnOperationCompleted(object sender, HttpRequestCompleteEventArgs args)
        {
            // Detaching first means this handler runs only once per subscription, and setting
            // args.Request lets ConstructAsyncResult read RelativePath.
            mClient.OnOperationCompleted -= HandleOnOperationCompleted;
            args.Request = this;
            OnHttpRequestCompleted(args);
        }

        #endregion
    }
}
