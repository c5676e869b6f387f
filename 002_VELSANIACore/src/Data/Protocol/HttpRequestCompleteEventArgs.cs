/*
 * Carries the outcome of one HTTP call from the client to its listeners: the caller's token, the
 * parsed response, the status code and transport status, access information sent by the server,
 * and a redirect flag. A new instance describes a successful, uncompressed, non-redirected call
 * with full access until the client overrides fields.
 */
using System;
using System.Net;
using VELSANIA.Core.DataProvider.Mock;
using Common.Data;

namespace VELSANIA.Core.DataProvider.Net
{
    public class HttpRequestCompleteEventArgs : EventArgs
    {
        public HttpRequestCompleteEventArgs()
        {
            IsCompressed = false;
            State = ResultState.Success;
            ExceptionStatus = WebExceptionStatus.Success;
            WaAccessState = WaAccessState.Accepted;
            AccessRights = ConnectionAccessRights.ReadWrite;
            IsUrlRedirected = false;
        }

        public object UserState { get; set; }
        // Mark whether the Response is Compressed
        public bool          IsCompressed    { get; set; }

        public ResultState   State           { get; set; }

        public WaHttpRequest Request         { get; set; }

        public WaHttpResponse Response       { get; set; }

        public HttpStatusCode StatusCode     { get; set; }

        public WebExceptionStatus ExceptionStatus { get; set; }

        public WaAccessState WaAccessState { get; set; }

        public ConnectionAccessRights AccessRights { get; set; }

        public bool IsUrlRedirected { get; set; }

        /// <summary>
        /// IsSuccess, IsCancelled and HasError are all derived only from State, so at most one of
        /// them is true.
        /// </summary>
        public bool IsSuccess        
        {
            get { return State == ResultState.Success; }
        }

        public bool IsCancelled      
        {
            get {return State == ResultState.Cancelled; }
        }

        public bool HasError         
        {
            get { return State == ResultState.Error; }
        }
    }
}
