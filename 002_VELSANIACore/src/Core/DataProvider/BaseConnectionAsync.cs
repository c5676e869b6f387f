/*
 * Manages one server connection as an abstract base: subclasses supply the server-info,
 * check-connection and general requests, plus the handlers for the first two. Start calls
 * GetServerInfo, which validates the URI, resolves the host name and sends the server-info
 * request. That request's completion goes to HandleServerInfo, from which the proxy subclass calls
 * InitCheckConnection and CheckConnection; after each check completes, a one-shot timer re-sends
 * the check PingInterval later until Stop. IsAlive gates Request and UploadObject, and outcomes
 * reach listeners through OnConnectionNotify while access rights from responses update the shared
 * ReadOnly server setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using Common.Util;
using System.Threading;
using Common.Data;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Helpers;

namespace VELSANIA.Core.DataProvider
{
	public abstract class BaseConnectionAsync
	{
		#region Private Methods

		/// <summary>
		/// One-shot timer: it is created disabled and every Change(PingInterval, -1) schedules a
		/// single tick, so the next ping is measured from the end of the previous one rather than
		/// firing on a fixed period. It stays null until InitCheckConnection runs.
		/// </summary>
		private System.Threading.Timer mTimer;
		/// <summary>
		/// Set by Stop and cleared by Start; every path that re-arms the timer checks it, so no new
		/// tick is scheduled after Stop.
		/// </summary>
		private bool mIsUserStop;
		/// <summary>
		/// Kept so Restart repeats Start with the same flag; ProxyConnectionAsync reads it to
		/// decide whether a failed server-info request falls back to stored API versions.
		/// </summary>
		protected bool mIsAutoLogin;

		/// <summary>
		/// Gets the server info request.
		/// </summary>
		/// <returns>The server info request.</returns>
		protected abstract WaHttpRequest GetServerInfoRequest();

		/// <summary>
		/// Gets the check connection request.
		/// </summary>
		/// <returns>The check connection request.</returns>
		protected abstract WaHttpRequest GetCheckConnectionRequest();

		/// <summary>
		/// Attached to ServerInfoRequest in InitServerInfoRequest and invoked for every completion
		/// of that request, cancelled ones included.
		/// </summary>
		public abstract void HandleServerInfo(object sender, HttpRequestCompleteEventArgs args);

        /// <summary>
        /// Invoked from the check-connection completion lambda in InitCheckConnection, and only
        /// when the result state is not Cancel.
        /// </summary>
        public abstract void HandleCheckConnection(object sender, HttpRequestCompleteEventArgs args);

		/// <summary>
		/// Gets the http request for the specified path.
		/// </summary>
		/// <returns>The http request.</returns>
		protected abstract WaHttpRequest GetHttpRequest(string method, string path, string parameters, bool isUriWithVersion = true);

		#endregion

		#region Properties

		public WaHttpRequest ServerInfoRequest { get; private set; }

		public WaHttpRequest CheckConnectionRequest { get; private set; }

		public string Name { get; set; }

		public string ServerUri { get; set; }

		/// <summary>
		/// Gates OnRequest and UploadObject: while false, both fail at once with Forbidden instead
		/// of sending anything.
		/// </summary>
		public virtual bool IsAlive { get; protected set; }

		public virtual string Username { get; protected set; }

		public virtual string Password { get; protected set; }

		public virtual IDictionary<string, string> PhoneInformation { get; protected set; }

        public IConnectionDetector ConnectionDetector { get; protected set; }

		#endregion

		#region Constructor

        public BaseConnectionAsync()
        {
        }

		/// <summary>
		/// Builds the server-info request immediately. GetServerInfoRequest is a virtual call made
		/// from the base constructor, so a subclass override runs before the subclass constructor
		/// body. PhoneInformation is still null here, so the request only gets phone data through a
		/// later SetPhoneInformation.
		/// </summary>
		public BaseConnectionAsync(string name, string serverUri, string username, string password, IConnectionDetector connDetector = null) : this()
		{
			Name = name;
			ServerUri = serverUri;
			Username = username;
			Password = password;
            IsAlive = false;
            ConnectionDetector = connDetector;

			InitServerInfoRequest();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Updates the server URI.
		/// </summary>
		/// <param name="newUri">New URI.</param>
		protected void UpdateServerUri(string newUri)
		{
			if (newUri.Contains("/wa/"))
			{ 
				newUri = newUri.Substring(0, newUri.LastIndexOf("/wa/"));
			}

			newUri = newUri.Trim().TrimEnd(new [] { '/' });

			if (!newUri.EndsWith("/wa") || newUri.EndsWith("://wa"))
			{
				newUri += "/wa";
			}
				
			newUri += "/";

			ServerUri = newUri;
		}

		/// <summary>
		/// Initializes the server info request.
		/// </summary>
		protected void InitServerInfoRequest()
		{
			// Creates a fresh request carrying the current credentials and phone data; it is
			// called from the constructor and again after a redirect has changed ServerUri.
			ServerInfoRequest = GetServerInfoRequest();

			if (ServerInfoRequest != null)
			{
				ServerInfoRequest.SetCredentials(Username, Password);
				ServerInfoRequest.SetPhoneInformation(PhoneInformation);
				ServerInfoRequest.HttpRequestCompleted += HandleServerInfo;
			}
		}

		/// <summary>
		/// Initializes the check connection.
		/// </summary>
		protected void InitCheckConnection()
		{
			CheckConnectionRequest = GetCheckConnectionRequest();

			if (CheckConnectionRequest != null)
			{
				CheckConnectionRequest.SetCredentials(Username, Password);
				CheckConnectionRequest.SetPhoneInformation(PhoneInformation);
                CheckConnectionRequest.Timeout = CoreManager.Instance.AppSettings.ResponseTimeOut;
                // Cancelled results skip the access-rights update and the subclass handler, so
                // CancelAllRequest produces no connection notification. The timer is re-armed for
                // every result unless Stop was called.
                CheckConnectionRequest.HttpRequestCompleted += (sender, e) =>
                {
                    if(e.State != ResultState.Cancel)
                    {
                        UpdateAccessRights(e.AccessRights);
                        HandleCheckConnection(sender, e);
                    }

                    if (!mIsUserStop)
                    {
                        // mTimer is read only when a check completes, which is after the
                        // assignment below has run.
                        mTimer.Change(CoreManager.Instance.AppSettings.PingInterval, -1);
                    }
                };
			}

			// Created with due time and period -1, so it never fires until a completion, TimerTick
			// or ResetTimerInterval calls Change. Each call to InitCheckConnection replaces the
			// timer with a new one.
			mTimer = new System.Threading.Timer(TimerTick, null, -1, -1);
		}

        /// <summary>
        /// Affects only the current check request; the next InitCheckConnection resets the timeout
        /// to ResponseTimeOut.
        /// </summary>
        public void UpdateCheckConnectionTimeOut(int timeout)
        {
            if (CheckConnectionRequest != null)
            {
                CheckConnectionRequest.Timeout = timeout;
            }
        }

		/// <summary>
		/// Start connection
		/// </summary>
		public virtual void Start(bool isAutoLogin = false)
		{
			// Clearing the stop flag re-enables timer re-arming after an earlier Stop.
			mIsAutoLogin = isAutoLogin;
			mIsUserStop = false;
			GetServerInfo();
		}

        /// <summary>
        /// Restart connection
        /// </summary>
        protected void Restart()
        {
            Start(mIsAutoLogin);
        }

		/// <summary>
		/// Stop connection
		/// </summary>
		public virtual void Stop()
		{
			// The flag is set before the timer is disabled, so completions arriving afterwards do
			// not schedule another tick. Requests already in flight are not cancelled here;
			// CancelAllRequest does that.
			mIsUserStop = true;

			if (mTimer != null)
			{
				mTimer.Change(-1, -1);
			}
		}

		/// <summary>
		/// Cancels all request.
		/// </summary>
		public void CancelAllRequest()
		{
			if (ServerInfoRequest != null)
			{
				ServerInfoRequest.CancelAsync();
			}

			if (CheckConnectionRequest != null)
			{
				CheckConnectionRequest.CancelAsync();
			}
		}

		/// <summary>
		/// Cancels the request.
		/// </summary>
		/// <param name="handler">Handler.</param>
		public void CancelRequest(object handler)
		{
			// handler is the object returned by Request or UploadObject. A null return from a
			// failed start, or any object that is not a WaHttpRequest, is ignored.
			if (handler == null)
			{
				return;
			}

			WaHttpRequest request = handler as WaHttpRequest;
			if (request != null)
			{
                request.CancelAsync();
			}
		}

        /// <summary>
        /// Resets the timer interval.
        /// Used to avoid calling Check Connection too close from other requests.
        /// </summary>
        public void ResetTimerInterval()
        {
            // Pushes the next ping back to a full PingInterval from now.
            if (!mIsUserStop && mTimer != null)
            {
                mTimer.Change(CoreManager.Instance.AppSettings.PingInterval, -1);
            }
        }

		/// <summary>
		/// Uploads the object.
		/// </summary>
		/// <returns>Http Request handler</returns>
		/// <param name="method">Method.</param>
		/// <param name="path">Path.</param>
		/// <param name="data">Data.</param>
		/// <param name="callback">Callback.</param>
		/// <param name="userState">User state.</param>
		public virtual object UploadObject(string method, string path, string data, AsyncCallback callback, object userState)
		{
			// Returns the request as a handle for CancelRequest, or null when nothing was started.
			// In the failure branches the callback is invoked on a new thread, so it never runs on
			// the caller's stack.
			if (IsAlive)
			{
				D.LogD(string.Format("Before Upload.{0} ({1})", method, path));

				var request = GetHttpRequest(method, path, data);
				try
				{
					// The handler is attached before UploadAsync starts the request, so an early
					// completion still reaches it.
					request.HttpRequestCompleted += (object sender, HttpRequestCompleteEventArgs args) =>
					{
						D.LogD(string.Format("After Upload.{0} ({1}): HasError={2}, StatusCode={3}"
										   , method
										   , path
										   , args.HasError
										   , args.StatusCode));

                        UpdateAccessRights(args.AccessRights);
                        // Only a 401 whose access state is Pending, Refused or Blocked raises a
                        // connection notification and turns the result into Cancel. Other 401s
                        // reach the callback unchanged, unlike OnRequest, which notifies for every
                        // 401.
                        if (args.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            if (args.WaAccessState == WaAccessState.Pending)
                            {
                                NotifyConnection(ResultState.Fail, (int)ResultErrorCode.WebAccessPending);
                                args.State = ResultState.Cancel;
                            }
                            else if (args.WaAccessState == WaAccessState.Refused || 
                                args.WaAccessState == WaAccessState.Blocked)
                            {
                                NotifyConnection(ResultState.Fail, (int)ResultErrorCode.WebAccessRefused);
                                args.State = ResultState.Cancel;
                            }
                        }

						// No callback is stored in the result; the caller's callback is invoked
						// directly with it.
						var result = ConstructAsyncResult(args, null);
						callback(result);
					};

					request.UploadAsync(method, data, userState);
					return request;
				}
				catch (Exception e)
				{
					D.LogW(string.Format("UploadObject Failed.{0} ({1}): {2}", method, path, e.Message));
					new Thread(() =>
					{
						var result = new AsyncResult(null, userState);
						result.State = ResultState.Fail;
						if (e is WebException)
						{
							WebException we = e as WebException;
							HttpWebResponse wr = we.Response as HttpWebResponse;
							result.StatusCode = wr != null ? wr.StatusCode : HttpStatusCode.InternalServerError;
						}
						else
						{
							result.StatusCode = HttpStatusCode.InternalServerError;
						}

						callback(result);
					}).Start();
				}
			}
			else
			{
				D.LogW(string.Format("UploadObject Failed.{0} ({1}): Connection is not alive", method, path));
				new Thread(() =>
				{
					var result = new AsyncResult(null, userState);
					result.State = ResultState.Fail;
					result.StatusCode = HttpStatusCode.Forbidden;
					callback(result);
				}).Start();
			}

			return null;
		}

		/// <summary>
		/// Request the specified path, parameters, callback and userState.
		/// </summary>
		/// <param name="path">Path.</param>
		/// <param name="parameters">Parameters.</param>
		/// <param name="callback">Callback.</param>
		/// <param name="userState">User state.</param>
		public object Request(string path, string parameters, AsyncCallback callback, object userState, bool isUriWithVersion = true)
		{
			// Delegates to the virtual OnRequest so subclasses can change how GET requests are
			// made.
			return OnRequest(path, parameters, callback, userState, isUriWithVersion);
		}

		#endregion

		/// <summary>
		/// Ons the request.
		/// </summary>
		/// <returns>Http Request handler</returns>
		/// <param name="path">Path.</param>
		/// <param name="parameters">Parameters.</param>
		/// <param name="callback">Callback.</param>
		/// <param name="userState">User state.</param>
		protected virtual object OnRequest(string path, string parameters, AsyncCallback callback, object userState, bool isUriWithVersion = true)
		{
			if (IsAlive)
			{
                D.LogD(string.Format("Before Request ({0})", path));

				// Requests made here always use GET; writes go through UploadObject.
				var request = GetHttpRequest("GET", path, parameters, isUriWithVersion);
				try
				{
					request.HttpRequestCompleted += (object sender, HttpRequestCompleteEventArgs args) =>
					{
                        D.LogD(string.Format("After Request ({0}): HasError={1}, StatusCode={2}", path, args.HasError, args.StatusCode));

                        UpdateAccessRights(args.AccessRights);
                        // Every 401 raises a connection notification, choosing Pending, then
                        // Refused or Blocked, then plain Unauthorized, and the result the callback
                        // receives is marked Cancel.
                        if (args.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            if (args.WaAccessState == WaAccessState.Pending)
                            {
                                NotifyConnection(ResultState.Fail, (int)ResultErrorCode.WebAccessPending);
                            }
                            else if (args.WaAccessState == WaAccessState.Refused ||
                                args.WaAccessState == WaAccessState.Blocked)
                            {
                                NotifyConnection(ResultState.Fail, (int)ResultErrorCode.WebAccessRefused);
                            }
                            else
                            {
                                NotifyConnection(ResultState.Fail, (int)ResultErrorCode.Unauthorized);
                            }

                            args.State = ResultState.Cancel;
                        }
                        
						var result = ConstructAsyncResult(args, null);
						callback(result);
					};

					request.RequestAsync(userState);
					return request;
				}
				catch (Exception e)
				{
					D.LogW(string.Format("OnRequest Failed ({0}): {1}", path, e.Message));
					new Thread(() =>
					{
						var result = new AsyncResult(null, userState);
						result.State = ResultState.Fail;
						if (e is WebException)
						{
							WebException we = e as WebException;
							HttpWebResponse wr = we.Response as HttpWebResponse;
							result.StatusCode = wr != null ? wr.StatusCode : HttpStatusCode.InternalServerError;
						}
						else
						{
							result.StatusCode = HttpStatusCode.InternalServerError;
						}

						callback(result);
					}).Start();
				}
			}
			else
			{
                D.LogW(string.Format("OnRequest Failed ({0}): Connection is not alive", path));
				new Thread(() =>
				{
					var result = new AsyncResult(null, userState);
					result.State = ResultState.Fail;
					result.StatusCode = HttpStatusCode.Forbidden;
					callback(result);
				}).Start();
			}

			return null;
		}

		private void GetServerInfo()
		{
			if (ServerInfoRequest != null)
			{
                Uri uri;
                // RelativeOrAbsolute accepts almost any string. For a relative result, uri.Host
                // throws InvalidOperationException, which the catch below reports as
                // RequestFailed.
                bool result = Uri.TryCreate(ServerUri, UriKind.RelativeOrAbsolute, out uri);
                if (!result)
                {
                    IsAlive = false;
                    D.LogW("Invalid URI: " + ServerUri);
                    NotifyConnection(ResultState.Fail, (int)ResultErrorCode.InvalidServerUri);
                    return;
                }

                try
                {
					IPAddress ip;
					bool isIp = IPAddress.TryParse(uri.Host, out ip);
					if (!isIp)
					{
						// A synchronous DNS lookup used only as a check; its result is discarded.
						// An unresolvable host throws, so RequestFailed is reported before any
						// HTTP request is sent. IP literals skip the lookup.
						System.Net.Dns.GetHostEntry(uri.Host);
					}

                    ServerInfoRequest.RequestAsync(null);
                }
                catch (Exception e)
                {
                    IsAlive = false;
                    D.LogW("ServerInfoRequest.RequestAsync failed: " + e.Message);
                    NotifyConnection(ResultState.Fail, (int)ResultErrorCode.RequestFailed);
                    return;
                }
			}
			else
			{
		        // This is the path AdHocProxyConnectionAsync takes on Start, because its
		        // GetServerInfoRequest returns null.
		        IsAlive = false;
				D.LogW("Server info request is null");
				NotifyConnection(ResultState.Fail, (int)ResultErrorCode.InvalidServerInfoToFetch);
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread. When the detector reports no network, no request is sent;
		/// the tick re-arms itself instead, since no completion will do it.
		/// </summary>
		private void TimerTick(object state)
		{
            if (ConnectionDetector != null && !ConnectionDetector.HasConnection)
            {
                IsAlive = false;
                NotifyConnection(ResultState.Fail, (int)ResultErrorCode.InvalidWebAccessServer);
                if (!mIsUserStop)
                {
                    mTimer.Change(CoreManager.Instance.AppSettings.PingInterval, -1);
                }
                return;
            }

			CheckConnection();
		}

		/// <summary>
		/// When CheckConnectionRequest is null, nothing is sent and nothing re-arms the timer, so
		/// pinging stops.
		/// </summary>
		protected void CheckConnection()
		{
			if (CheckConnectionRequest != null)
			{
                try
                {
                    CheckConnectionRequest.RequestAsync(null);
                }
                catch (Exception e)
                {
                    IsAlive = false;
                    D.LogW("CheckConnectionRequest.RequestAsync failed: " + e.Message);
                    NotifyConnection(ResultState.Fail, (int)ResultErrorCode.RequestFailed);
                    // The request never started, so no completion will re-arm the timer; it is
                    // re-armed here.
                    if (!mIsUserStop)
                    {
                        mTimer.Change(CoreManager.Instance.AppSettings.PingInterval, -1);
                    }
                    return;
                }
			}
		}

        public string GetServerUriWithVersion()
        {
            return ServerUri + CoreManager.Instance.VersionManager.APIVersion.Major
                + "/";
        }

		/// <summary>
		/// Updates the two long-lived requests in place; requests built later by GetHttpRequest
		/// read these properties.
		/// </summary>
		public void SetCredentials(string username, string password)
		{
			Username = username;
			Password = password;

			if (ServerInfoRequest != null)
			{
				ServerInfoRequest.SetCredentials(Username, Password);
			}

			if (CheckConnectionRequest != null)
			{
				CheckConnectionRequest.SetCredentials(Username, Password);
			}
		}

		/// <summary>
		/// Pushed into the two long-lived requests in place, like SetCredentials.
		/// </summary>
		public void SetPhoneInformation(IDictionary<string, string> phoneInfos)
		{
			PhoneInformation = phoneInfos;

			if (ServerInfoRequest != null)
			{
				ServerInfoRequest.SetPhoneInformation(PhoneInformation);
			}

			if (CheckConnectionRequest != null)
			{
				CheckConnectionRequest.SetPhoneInformation(PhoneInformation);
			}
		}

		#region ConnectionEventArgs

		public class ConnectionEventArgs : EventArgs
		{
			public ResultState State { get; set; }

            // Value will be obtained from ResultErrorCode
			public int ErrorCode { get; set; }
		}

		#endregion

		#region Events

		public event EventHandler<ConnectionEventArgs> OnConnectionNotify;

        /// <summary>
        /// The -1 default is used for Success and Cancel notifications, which carry no
        /// ResultErrorCode.
        /// </summary>
        protected void NotifyConnection(ResultState state, int errorCode = -1)
        {
            NotifyConnection(new ConnectionEventArgs() { State = state, ErrorCode = errorCode });
        }

		/// <summary>
		/// Raised synchronously on whatever thread triggers it: the caller of Start, the timer
		/// thread, or a request completion thread.
		/// </summary>
		protected void NotifyConnection(ConnectionEventArgs args)
		{
			if (OnConnectionNotify != null)
			{
				OnConnectionNotify(this, args);
			}
		}

		#endregion

		#region Helper

		/// <summary>
		/// RequestUri comes from args.Request, which ProxyHttpRequest sets to itself before raising
		/// completion.
		/// </summary>
		protected AsyncResult ConstructAsyncResult(HttpRequestCompleteEventArgs args, AsyncCallback callback)
		{
			var result = new AsyncResult(callback, args.UserState);
			result.State = args.State;
			result.StatusCode = args.StatusCode;
			result.ExceptionStatus = args.ExceptionStatus;
            result.Value = args.Response;
            result.RequestUri = args.Request.RelativePath;
			return result;
		}
        /// <summary>
        /// The setting is written and persisted only when the flag actually changes, so repeated
        /// responses with the same rights do not call Update. Any other access-rights value leaves
        /// it untouched.
        /// </summary>
        protected void UpdateAccessRights(ConnectionAccessRights accessRights)
        {
            switch (accessRights)
            {
                case ConnectionAccessRights.Read:
                    if (!CoreManager.Instance.ServerSettings.ReadOnly)
                    {
                        CoreManager.Instance.ServerSettings.ReadOnly = true;
                        CoreManager.Instance.ServerSettings.Update();
                    }
                    break;
                case ConnectionAccessRights.ReadWrite:
                    if (CoreManager.Instance.ServerSettings.ReadOnly)
                    {
                        CoreManager.Instance.ServerSettings.ReadOnly = false;
                        CoreManager.Instance.ServerSettings.Update();
                    }
                    break;

            }
        }
        #endregion
    }
}
