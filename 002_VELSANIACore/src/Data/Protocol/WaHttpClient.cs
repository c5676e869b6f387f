/*
 * Sends GET and body-carrying HTTP requests through one shared HttpClient and reports every
 * outcome through the OnOperationCompleted event instead of a return value. Each call creates a
 * RequestState, registers it in a lock-guarded list of in-flight requests, awaits the response,
 * copies headers and body into a WaHttpResponse, and builds an HttpRequestCompleteEventArgs whose
 * state, status and access rights come from the response. CancelAsync cancels and reports every
 * registered request, and the exception handler then stays silent for those calls, so a cancelled
 * call produces one cancel event. Redirects are not followed, so 3xx answers reach listeners with
 * a redirect flag computed from the Location header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Common.Data;
using Common.Util;

namespace VELSANIA.Core.DataProvider.Net
{
    public class WaHttpClient
    {
        /// <summary>
        /// Per-call bookkeeping shared by the sending methods, CancelAsync and the event builders.
        /// UserToken is handed back to listeners as UserState, and IsTimeout only changes how a
        /// cancel status is reported by ConstructArgument.
        /// </summary>
        public class RequestState
        {
            public HttpRequestMessage RequestMessage { get; set; }

            public HttpResponseMessage ResponseMessage { get; set; }

            public string Data { get; set; }

            public Object UserToken { get; set; }

            public bool IsTimeout { get; set; }

            public bool IsAborted { get; set; }

            /// <summary>
            /// Cancelled by CancelAsync; HandleException checks it to tell a client-side cancel
            /// from any other failure.
            /// </summary>
            public CancellationTokenSource CallCancellation { get; set; }

            public RequestState()
            {
                RequestMessage = null;
                ResponseMessage = null;
                IsAborted = false;				
            }
        }

        public event OnHttpRequestCompletedEventHandler OnOperationCompleted;

        /// <summary>
        /// Default request timeout in milliseconds, applied in the constructor through
        /// ConnectionTimeout.
        /// </summary>
        private const int TimeOut = 20000;
        private HttpClientHandler httpClientHandler;
        private readonly HttpClient mHttpClient;
        /// <summary>
        /// Requests currently awaiting a response. Every access happens under lock(this), and
        /// entries leave on completion, on failure, or all at once in CancelAsync.
        /// </summary>
        private List<RequestState> mRequestList = new List<RequestState>();

        // Determines if data is a kind of compressed Data
        public bool IsCompressed { get; set; }
        /// <summary>
        /// IsCompressed and IsData are instance-wide flags written while a response is processed,
        /// so with concurrent calls they reflect whichever response was handled last. IsData is
        /// true when the content media type contains "image".
        /// </summary>
        public bool IsData { get; set; }

        /// <summary>
        /// Maps straight onto HttpClient.Timeout in milliseconds; the getter truncates any
        /// fraction.
        /// </summary>
        public int ConnectionTimeout
        {
            get
            {
                return (int)mHttpClient.Timeout.TotalMilliseconds;
            }

            set
            {
                mHttpClient.Timeout = TimeSpan.FromMilliseconds(value);
            }
        }

        public WaHttpClient()
        {
            httpClientHandler = new HttpClientHandler();
            // Redirects are handed back to the caller rather than followed, which is why
            // CheckIsRedirect exists.
            httpClientHandler.AllowAutoRedirect = false;
            // GZip bodies are inflated by the handler, so the content stream becomes a
            // decompressing stream, and its type name is what later marks a response as
            // compressed.
            httpClientHandler.AutomaticDecompression = System.Net.DecompressionMethods.GZip;
            mHttpClient = new HttpClient (httpClientHandler);
            ConnectionTimeout = TimeOut;
        }

        /// <summary>
        /// Sends a GET with the default headers plus the caller's and does not throw for HTTP or
        /// network failures. The result, an error, or nothing at all (after CancelAsync) is
        /// delivered through OnOperationCompleted, with userToken as UserState.
        /// </summary>
        public async Task GetAsync(System.Uri address, System.Net.WebHeaderCollection headers, object userToken)
        {
            HttpRequestMessage requestMessage = new HttpRequestMessage(
                System.Net.Http.HttpMethod.Get, address);

            SetRequestHeaders(requestMessage, headers);

            RequestState requestState = new RequestState()
            {
                Data = null,
                UserToken = userToken,
                CallCancellation = null
            };

            try
            {
                // The token source is stored before the state enters the list, so CancelAsync
                // always has a token to cancel.
                var source = new CancellationTokenSource();
                requestState.CallCancellation = source;

                lock (this)
                {
                    mRequestList.Add(requestState);
                }

                // Attached only after registration, so CancelAsync can briefly see this entry
                // without a message; it then skips the cancel call but still raises a cancel
                // event.
                requestState.RequestMessage = requestMessage;

                using (HttpResponseMessage responseMessage =
                        await mHttpClient.SendAsync(
                                requestMessage,
                                HttpCompletionOption.ResponseContentRead,
                                source.Token))
                {
                    requestState.ResponseMessage = responseMessage;
                    // A cancel that arrives after the response is received still becomes an
                    // exception here, so no success event follows an already reported
                    // cancellation.
                    source.Token.ThrowIfCancellationRequested();
                    string responseContent = await responseMessage.Content.ReadAsStringAsync();
                    requestState.Data = responseContent;

                    // The stream is read only to inspect its runtime type; the body text was
                    // already taken above.
                    var stream = await responseMessage.Content.ReadAsStreamAsync();
                    var type = stream.GetType();

                    byte[] imageData = null;

                    IsData = false;
                    // Both checks need at least one response header and a Content-Type; otherwise
                    // the body stays text and the compression flag is untouched.
                    if (responseMessage.Headers.Count() > 0 
                        && responseMessage.Content.Headers.ContentType != null)
                    {
                        var mediaType = responseMessage.Content.Headers.ContentType.MediaType;
                        // The type-name test on the stream is the only signal for compression in
                        // this class.
                        if(type.FullName.ToLowerInvariant().Contains("gzip") ||
                           type.FullName.ToLowerInvariant().Contains("deflate"))
                        {
                            IsCompressed = true;
                        }

                        if(!string.IsNullOrEmpty(mediaType) 
                           && mediaType.Contains("image"))
                        {
                            IsData = true;
                        }
                    }

                    // Image content is also read as raw bytes, so the WaHttpResponse carries
                    // binary data instead of decoded text.
                    if(IsData)
                    {
                        imageData = await responseMessage.Content.ReadAsByteArrayAsync();
                    }

                    var httpStatusCode = responseMessage.StatusCode;
                    WebHeaderCollection resultWebHeaders = new WebHeaderCollection();
                    // Multi-valued headers are flattened into one comma-joined value; for example
                    // Cache-Control values no-cache and no-store become "no-cache,no-store".
                    foreach (var header in responseMessage.Headers)
                    {
                        resultWebHeaders.Add(header.Key, string.Join(",", header.Value.ToArray()));
                    }

                    System.Uri reponseUri = null;
                    // The request is removed from the list before the event is raised. The URI
                    // comes from the request message the response refers to, and CheckIsRedirect
                    // compares it against Location.
                    lock (this)
                    {
                        mRequestList.Remove(requestState);
                        reponseUri = requestState.ResponseMessage.RequestMessage.RequestUri;
                    }
                    WaHttpResponse result = null;
                    if (IsData == false)
                    {
                        result = new WaHttpResponse(
                                    resultWebHeaders,
                                    responseContent,
                                    reponseUri);
                    }
                    else
                    {
                        result = new WaHttpResponse(resultWebHeaders, imageData);
                    }
                    
                    HttpRequestCompleteEventArgs resultEvent;
                    // Any status of 400 or above is reported as an error, and the text or image
                    // result built above is discarded. For example, a 404 with a non-empty body
                    // yields State Error, ExceptionStatus ProtocolError, and a Response holding
                    // that body.
                    if (httpStatusCode >= System.Net.HttpStatusCode.BadRequest)
                    {
                        resultEvent = ConstructErrorArgument(requestState);
                    }
                    else
                    {
                        // Statuses below 400, including 3xx answers that come back because
                        // redirects are not followed, are reported as success.
                        resultEvent = ConstructArgument(requestState, 
                                                        httpStatusCode, 
                                                        System.Net.WebExceptionStatus.Success,
                                                        result);
                    }
                    resultEvent.IsCompressed = IsCompressed;
                    // Access rights are read from the response headers for both success and error
                    // events.
                    resultEvent.AccessRights = ProcessAccessRights(requestState.ResponseMessage.Headers);
                    if (OnOperationCompleted != null)
                    {
                        OnOperationCompleted(this, resultEvent);
                    }
                }
            }
            catch (Exception ex)
            {
                // HttpClient timeouts, network failures and cancellations all land here;
                // HandleException decides whether listeners hear about it.
                HandleException(requestState, ex);

                lock (this)
                {
                    // The removal is repeated here because HandleException skips it for cancelled
                    // requests; List.Remove on an absent entry only returns false.
                    mRequestList.Remove(requestState);
                }
            }
        }

        /// <summary>
        /// Follows the same flow as GetAsync, but uses the given HTTP method and sends data as a
        /// UTF-8 JSON body. Response handling, event building and cleanup are the same.
        /// </summary>
        public async Task UploadAsync(Uri address, string method, string data, WebHeaderCollection headers, object userToken)
        {
            HttpRequestMessage requestMessage = new HttpRequestMessage(
                new System.Net.Http.HttpMethod(method), address);

            SetRequestHeaders(requestMessage, headers);

            StringContent content = new StringContent(data, Encoding.UTF8, "application/json");

            requestMessage.Content = content;
            // StringContent sets a charset; replacing ContentType here leaves a plain
            // application/json without the charset parameter.
            requestMessage.Content.Headers.ContentType =
                    new MediaTypeHeaderValue("application/json");

            RequestState requestState = new RequestState()
            {
                Data = null,
                UserToken = userToken,
                CallCancellation = null
            };

            try
            {
                var source = new CancellationTokenSource();
                requestState.CallCancellation = source;

                lock (this)
                {
                    mRequestList.Add(requestState);
                }

                requestState.RequestMessage = requestMessage;

                using (HttpResponseMessage responseMessage =
                        await mHttpClient.SendAsync(
                                requestMessage,
                                HttpCompletionOption.ResponseContentRead,
                                source.Token))
                {
                    requestState.ResponseMessage = responseMessage;
                    source.Token.ThrowIfCancellationRequested();
                    string responseContent = await responseMessage.Content.ReadAsStringAsync();
                    requestState.Data = responseContent;

                    var stream = await responseMessage.Content.ReadAsStreamAsync();
                    var type = stream.GetType();

                    IsData = false;
                    if (responseMessage.Headers.Count() > 0
                        && responseMessage.Content.Headers.ContentType != null)
                    {
                        var mediaType = responseMessage.Content.Headers.ContentType.MediaType;
                        if (type.FullName.ToLowerInvariant().Contains("gzip") ||
                           type.FullName.ToLowerInvariant().Contains("deflate"))
                        {
                            IsCompressed = true;
                        }

                        if (!string.IsNullOrEmpty(mediaType)
                           && mediaType.Contains("image"))
                        {
                            IsData = true;
                        }
                    }

                    byte[] imageData = null;
                    if (IsData)
                    {
                        imageData = await responseMessage.Content.ReadAsByteArrayAsync();
                    }

                    var httpStatusCode = responseMessage.StatusCode;
                    WebHeaderCollection resultWebHeaders = new WebHeaderCollection();
                    foreach (var header in responseMessage.Headers)
                    {
                        resultWebHeaders.Add(header.Key, string.Join(",", header.Value.ToArray()));
                    }

                    System.Uri responseUri = null;
                    lock (this)
                    {
                        mRequestList.Remove(requestState);
                        responseUri = requestState.ResponseMessage.RequestMessage.RequestUri;

                    }
                    WaHttpResponse result = null;
                    if (IsData == false)
                    {
                        result = new WaHttpResponse(
                                    resultWebHeaders,
                                    responseContent,
                                    responseUri);
                    }
                    else
                    {
                        result = new WaHttpResponse(resultWebHeaders, imageData);
                    }

                    HttpRequestCompleteEventArgs resultEvent;
                    // Uses the same 400 threshold as GetAsync: at or above it the body is reported
                    // through ConstructErrorArgument, below it as success.
                    if (httpStatusCode >= System.Net.HttpStatusCode.BadRequest)
                    {
                        resultEvent = ConstructErrorArgument(requestState);
                    }
                    else
                    {
                        resultEvent = ConstructArgument(requestState, 
                                                        httpStatusCode, 
                                                        System.Net.WebExceptionStatus.Success,
                                                        result);
                    }
                    resultEvent.IsCompressed = IsCompressed;
                    resultEvent.AccessRights = ProcessAccessRights(requestState.ResponseMessage.Headers);
                    if (OnOperationCompleted != null)
                    {
                        OnOperationCompleted(this, resultEvent);
                    }
                }

            }
            catch (Exception ex)
            {
                HandleException(requestState, ex);
                lock (this)
                {
                    mRequestList.Remove(requestState);
                }
            }
        }

        /// <summary>
        /// Cancels every registered request and raises one cancel event per entry while still
        /// holding the lock, then empties the list. The awaiting calls later fail with a
        /// cancellation and stay silent because their tokens report a cancel request.
        /// </summary>
        public void CancelAsync()
        {
            lock (this)
            {
                foreach (RequestState requestState in mRequestList)
                {
                    if (requestState.RequestMessage != null)
                    {
                        D.LogD("Aborted request: " + requestState.RequestMessage.RequestUri);
                        requestState.CallCancellation.Cancel();
                        requestState.IsAborted = true;
                    }

                    // Raised even for entries whose message was not yet attached, because the
                    // event does not depend on it.
                    ProcessAfterAborted(requestState);
                }

                mRequestList.Clear();
            }
        }

        /// <summary>
        /// Builds a cancel event with status 500 and RequestCanceled. ConstructArgument turns that
        /// into State Cancelled, or into Error with Timeout when IsTimeout is set, and attaches no
        /// response.
        /// </summary>
        private void ProcessAfterAborted(RequestState requestState)
        {
            HttpRequestCompleteEventArgs resultEvent = ConstructArgument(
                requestState,
                System.Net.HttpStatusCode.InternalServerError,
                System.Net.WebExceptionStatus.RequestCanceled);

            if (OnOperationCompleted != null)
            {
                OnOperationCompleted(this, resultEvent);
            }
        }

        /// <summary>
        /// Reports failures other than a client-side cancel. The request is removed, an error event
        /// is built from whatever response was received, and access rights are added when a
        /// response exists. Without a response the event carries status 500 and UnknownError.
        /// </summary>
        private void HandleException(RequestState requestState, Exception ex)
        {
            if (!requestState.CallCancellation.IsCancellationRequested)
            {
                lock (this)
                {
                    mRequestList.Remove(requestState);
                }

                HttpRequestCompleteEventArgs resultEvent = ConstructErrorArgument(requestState);
                if (requestState.ResponseMessage != null)
                {
                    resultEvent.AccessRights = ProcessAccessRights(requestState.ResponseMessage.Headers);
                }

                if (OnOperationCompleted != null)
                {
                    OnOperationCompleted(this, resultEvent);
                }
            }
        }

        /// <summary>
        /// Adds Accept: application/json and User-Agent: Mobile, then the caller's headers without
        /// validation. A caller header with one of those two names adds a further value rather than
        /// replacing it.
        /// </summary>
        private void SetRequestHeaders(HttpRequestMessage requestMessage, WebHeaderCollection headers)
        {
            requestMessage.Headers.TryAddWithoutValidation("Accept", "application/json");   
            requestMessage.Headers.TryAddWithoutValidation("User-Agent", "Mobile");

            if (headers != null)
            {
                foreach (string headerKey in headers.AllKeys)
                {
                    // A header the request headers refuse, such as a content header, is tried on
                    // the content instead and skipped when no content is attached.
                    if (!requestMessage.Headers.TryAddWithoutValidation(headerKey, headers[headerKey]))
                    {
                        //Headers failed to add to request messages headers, attempt addding to content headers if content exists.
                        requestMessage.Content?.Headers.TryAddWithoutValidation(headerKey, headers[headerKey]);
                    }
                }
            }
        }

        /// <summary>
        /// Maps the WA-Access-State header, matched case-sensitively, to Pending, Refused or
        /// Blocked. A null collection, a missing header or any other value means Accepted. It is
        /// called only for 401 responses.
        /// </summary>
        private WaAccessState ProcessWaAccessState(WebHeaderCollection headers)
        {
            WaAccessState state = WaAccessState.Accepted;
            if (headers != null)
            {
                string headerResult = headers["WA-Access-State"];

                if (headerResult != null)
                {
                    switch (headerResult)
                    {
                        case "Pending":
                            state = WaAccessState.Pending;
                            break;
                        case "Refused":
                            state = WaAccessState.Refused;
                            break;
                        case "Blocked":
                            state = WaAccessState.Blocked;
                            break;
                    }
                }
            }
            return state;
        }

        /// <summary>
        /// Takes the first header whose name contains WA-Access-Right and reads its first value.
        /// "None" and "Read" map to those rights; any other non-empty value, an empty value or a
        /// missing header leaves ReadWrite.
        /// </summary>
        private ConnectionAccessRights ProcessAccessRights(HttpHeaders headers)
        {
            ConnectionAccessRights accessRight = ConnectionAccessRights.ReadWrite;
            bool isAccessRightKey = false;
            IEnumerable<string> wastAccessRights = null;

            foreach(var header in headers)
            {
                if(header.Key.Contains("WA-Access-Right"))
                {
                    isAccessRightKey = true;
                    wastAccessRights = header.Value;
                    break;
                }
            }

            if (headers != null && isAccessRightKey)
            {
                string headerResult = wastAccessRights.FirstOrDefault(); 
                if (!String.IsNullOrEmpty(headerResult))
                {
                    switch (headerResult)
                    {
                        case "None":
                            accessRight = ConnectionAccessRights.None;
                            break;
                        case "Read":
                            accessRight = ConnectionAccessRights.Read;
                            break;
                        default:
                            accessRight = ConnectionAccessRights.ReadWrite;
                            break;
                    }
                }
            }
            return accessRight;          
        }

        /// <summary>
        /// With a response, builds a ProtocolError event that keeps the real status code. A
        /// WaHttpResponse with headers, URI and body text is attached only if a body was read, and
        /// an empty body gives a null Response. Without a response, it returns status 500 with
        /// UnknownError.
        /// </summary>
        private HttpRequestCompleteEventArgs ConstructErrorArgument(RequestState requestState)
        {
            if(requestState.ResponseMessage != null)
            {
                WebHeaderCollection resultWebHeaders = new WebHeaderCollection();
                foreach (var header in requestState.ResponseMessage.Headers)
                {
                    resultWebHeaders.Add(header.Key, string.Join(",", header.Value));
                }

                var responseUri = requestState.ResponseMessage.RequestMessage.RequestUri;
                WaHttpResponse result = new WaHttpResponse();
                if (!string.IsNullOrEmpty(requestState.Data))
                {
                    result.Header = resultWebHeaders;
                    result.ResponseUri = responseUri;
                    result.DataString = requestState.Data;
                }
                else
                {
                    result = null;
                }

                var resultEvent = ConstructArgument(
                                    requestState,
                                    requestState.ResponseMessage.StatusCode, 
                                    System.Net.WebExceptionStatus.ProtocolError,
                                    result);
                // Only a 401 answer carries the WA-Access-State decision; other errors keep the
                // default Accepted.
                if((int)resultEvent.StatusCode == 401)
                {
                    resultEvent.WaAccessState = ProcessWaAccessState(resultWebHeaders);
                }

                return resultEvent;
            }

            return ConstructArgument(
                requestState,
                HttpStatusCode.InternalServerError, 
                WebExceptionStatus.UnknownError);
        }

        /// <summary>
        /// Maps a transport status to ResultState. Success stays success; RequestCanceled becomes
        /// Cancelled unless the request is flagged as timed out; any other status becomes Error
        /// with that status. StatusCode is copied as given, so cancel and unknown-error events
        /// report 500 even though no server answered.
        /// </summary>
        private HttpRequestCompleteEventArgs ConstructArgument(
                                              RequestState requestState,
                                              HttpStatusCode statusCode,
                                              WebExceptionStatus exStatus,
                                              WaHttpResponse response = null)
        {
            HttpRequestCompleteEventArgs result = new HttpRequestCompleteEventArgs()
            {
                UserState = requestState.UserToken,
                Response = response,
                StatusCode = statusCode,
            };

            // Redirect detection needs a response with a URI, which rules out cancel events,
            // response-less errors and image responses, whose constructor sets no URI.
            if(response != null && response.ResponseUri != null)
            {
                result.IsUrlRedirected = CheckIsRedirect(response, requestState);
            }

            if (exStatus == System.Net.WebExceptionStatus.Success)
            {
                result.State = ResultState.Success;
                result.ExceptionStatus = System.Net.WebExceptionStatus.Success;
            }
            else if (exStatus == System.Net.WebExceptionStatus.RequestCanceled)
            {
                // In the non-timeout case ExceptionStatus keeps its constructor default, and only
                // State marks the cancel.
                if (!requestState.IsTimeout)
                {
                    result.State = ResultState.Cancelled;
                }
                else
                {
                    result.State = ResultState.Error;
                    result.ExceptionStatus = WebExceptionStatus.Timeout;
                }
            }
            else
            {
                result.State = ResultState.Error;
                result.ExceptionStatus = exStatus;
            }

            return result;
        }

        private bool CheckIsRedirect(WaHttpResponse response, RequestState requestState)
        {
            if (response.Header.AllKeys.Contains("Location"))
            {
                Uri uriLocation = new Uri(response.ResponseUri, response.Header["Location"]);

                string responseUriPath = response.ResponseUri.AbsolutePath.EndsWith("/") ?
                                     response.ResponseUri.AbsolutePath.Remove(response.ResponseUri.AbsolutePath.Length - 1) :
                                     response.ResponseUri.AbsolutePath;

                string locationUriPath = uriLocation.AbsolutePath.EndsWith("/") ?
                                     uriLocation.AbsolutePath.Remove(uriLocation.AbsolutePath.Length - 1) :
                                     uriLocation.AbsolutePath;

                bool isRedirectLocation = response.ResponseUri.Host != uriLocation.Host ||
                                          response.ResponseUri.Scheme != uriLocation.Scheme ||
                                          response.ResponseUri.Query != uriLocation.Query ||
                                          (responseUriPath != locationUriPath);

                return isRedirectLocation;
            }

            return false;
        }
    }
}
