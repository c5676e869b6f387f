/*
 * Proxy connection that discovers the server through "info" and then pings "info/type".
 * HandleServerInfo follows redirects, stores compression and parsed server details, and then
 * starts the check. On failure it reports 401 access states, falls back to stored API versions in
 * auto-login mode, or maps the status code to an error. HandleCheckConnection sets IsAlive to true
 * only when the ping body is the WebAccess marker. Every result is sent to listeners through
 * NotifyConnection.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core.DataProvider.Net;
using Newtonsoft.Json.Linq;
using System.Net;
using Common.Data;
using Common.Util;
using VELSANIA.Core.Helpers;

namespace VELSANIA.Core.DataProvider.Proxy
{
    public class ProxyConnectionAsync : BaseConnectionAsync
	{
		#region Private Methods

        /// <summary>
        /// Gets the server info request.
        /// </summary>
        /// <returns>The server info request.</returns>
        protected override WaHttpRequest GetServerInfoRequest()
		{
			// Built on the unversioned ServerUri, because the API version is only known once this
			// response has been parsed.
			return new ProxyHttpRequest(ServerUri, "info");
		}

		/// <summary>
		/// Gets the check connection request.
		/// </summary>
		/// <returns>The check connection request.</returns>
		protected override WaHttpRequest GetCheckConnectionRequest()
		{
			if (CoreManager.Instance.VersionManager.APIVersion.Major == 1)
			{
				return new ProxyHttpRequest(GetServerUriWithVersion(), "info/type");
			}
            return new ProxyHttpRequest(ServerUri, "info/type");
        }
        #endregion

        public ProxyConnectionAsync(string name, string serverUri, string username, string password, IConnectionDetector connDetector = null) : 
            base(name, serverUri, username, password, connDetector)
        {
		}

        /// <summary>
        /// A new request is built for each call, with timeout, credentials and phone data read at
        /// that moment.
        /// </summary>
        protected override WaHttpRequest GetHttpRequest(string method, string path, string parameters, bool isUriWithVersion = true)
        {
            var remoteUri = isUriWithVersion ?
                GetServerUriWithVersion() : ServerUri;

            WaHttpRequest request = new ProxyHttpRequest(remoteUri, path);
            request.Timeout = CoreManager.Instance.AppSettings.ResponseTimeOut;
            request.SetCredentials(Username, Password);
            request.SetPhoneInformation(PhoneInformation);

            return request;
        }

        public override void HandleServerInfo(object sender, HttpRequestCompleteEventArgs args)
        {
            // A cancelled result produces no notification and no retry.
            if(args.IsCancelled)
            {
                return;
            }

            UpdateAccessRights(args.AccessRights);

            if (args.IsUrlRedirected)
            {
                // UpdateServerUri normalizes the Location header to end in "/wa/". The request is
                // rebuilt so it targets the new URI, and Restart sends it again with the same
                // auto-login flag.
                UpdateServerUri(args.Response.Header["Location"]);
                InitServerInfoRequest();
                Restart();
            }
            else if (args.IsSuccess)
            {
                // Stored and persisted before parsing, so the setting remains saved even when
                // parsing fails.
                CoreManager.Instance.ServerSettings.IsCompressed = args.IsCompressed;
                CoreManager.Instance.ServerSettings.Update();
                try
                {
                    ParseServerInfoResponse(args.Response);
                }
                catch (Exception)
                {
                    NotifyConnection(ResultState.Fail, (int)ResultErrorCode.ParseServerInfoFailed);
                    return;
                }

				// InitCheckConnection must follow parsing, because GetCheckConnectionRequest reads
				// the API version that ParseServerInfoResponse sets. CheckConnection then pings at
				// once instead of waiting for a timer tick.
				InitCheckConnection();
				CheckConnection();
			}
			else
			{
				D.LogD("Failed when getting system info.");
                
                if (args.StatusCode == HttpStatusCode.Unauthorized)
                {
                    if (args.WaAccessState == WaAccessState.Pending)
                    {
                        NotifyConnection(ResultState.Fail, (int)ResultErrorCode.WebAccessPending);
                        return;
                    }

                    if (args.WaAccessState == WaAccessState.Refused ||
                        args.WaAccessState == WaAccessState.Blocked)
                    {
                        NotifyConnection(ResultState.Fail, (int)ResultErrorCode.WebAccessRefused);
                        return;
                    }

					NotifyConnection(ResultState.Fail, (int)ResultErrorCode.Unauthorized);
					return;
                }

                // Reached only for non-401 failures: auto-login reuses the API versions saved from
                // an earlier session and goes on to the ping.
                if (mIsAutoLogin)
                {
					CoreManager.Instance.VersionManager.APIVersion.Major = CoreManager.Instance.ServerSettings.MajorAPIVersion;
					CoreManager.Instance.VersionManager.APIVersion.Minor = CoreManager.Instance.ServerSettings.MinorAPIVersion;
					InitCheckConnection();
					CheckConnection();
					return;
                }

				switch (args.StatusCode)
				{
					case HttpStatusCode.NotFound:
						// For these product types, a missing info endpoint means an older server:
						// details are reset to defaults, the API is set to 1.0, and the ping then
						// uses the versioned "1/info/type" path.
						if (AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.Measure
							|| AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.Layer)
						{
							CoreManager.Instance.ServerSettings.ServerId = string.Empty;
							CoreManager.Instance.ServerSettings.ServerName = string.Empty;
							CoreManager.Instance.ServerSettings.ServerVersion = "1.0";
							CoreManager.Instance.ServerSettings.MainUnitVersion
								= "NA";
							CoreManager.Instance.ServerSettings.Update();
                            
                            CoreManager.Instance.VersionManager.APIVersion.Major = 1;
                            CoreManager.Instance.VersionManager.APIVersion.Minor = 0;
                            
                            InitCheckConnection();
                            CheckConnection();
						}
						else
						{
							NotifyConnection(ResultState.Fail, (int)ResultErrorCode.InvalidWebAccessServer);
						}
						break;
					case HttpStatusCode.InternalServerError:
						// The transport status separates no connectivity from a timeout when no
						// HTTP status was received.
						if (args.ExceptionStatus == WebExceptionStatus.ConnectFailure)
						{
							NotifyConnection(ResultState.Fail, (int)ResultErrorCode.NoInternetAccess);
						}
						else if (args.ExceptionStatus == WebExceptionStatus.Timeout)
						{
							NotifyConnection(ResultState.Fail, (int)ResultErrorCode.TimeOut);
						}
						else
						{
							NotifyConnection(ResultState.Fail, (int)ResultErrorCode.WebAccessFailed);
						}
						break;
					default:
						NotifyConnection(ResultState.Fail, (int)ResultErrorCode.WebAccessFailed);
						break;
				}
			}
		}

        public override void HandleCheckConnection(object sender, HttpRequestCompleteEventArgs args)
		{
			if (args.IsSuccess)
			{
                // Example: a JSON string body "\"WebAccess\"" loses its quotes and matches. The
                // comparison is exact and case-sensitive.
                bool isWebaccess = args.Response.DataString.Replace("\"", string.Empty) == "WebAccess";
				if (isWebaccess)
				{
					IsAlive = true;
					NotifyConnection(ResultState.Success);
				}
				else
				{
					IsAlive = false;
					NotifyConnection(ResultState.Fail, (int)ResultErrorCode.UriIsNotProvideWebAccess);
				}
			}
			else
			{
				// Every non-success result marks the connection dead before the status is
				// examined.
				IsAlive = false;
                if (args.State == ResultState.Cancel)
                {
                    NotifyConnection(ResultState.Cancel);
                    return;
                }
                
                switch (args.StatusCode)
				{

					case HttpStatusCode.NotFound:
                        // Hosts are reset on NotFound, InternalServerError and the default case,
                        // but not on Unauthorized.
                        ConnectionHelper.ResetHosts();
						NotifyConnection(ResultState.Fail, (int)ResultErrorCode.InvalidWebAccessServer);
						break;
					case HttpStatusCode.Unauthorized:
                        // None means a plain 401; Pending is reported as pending, and every other
                        // access state counts as refused.
                        if (args.WaAccessState != WaAccessState.None)
                        {
                            if (args.WaAccessState == WaAccessState.Pending)
                            {
                                NotifyConnection(ResultState.Fail, (int)ResultErrorCode.WebAccessPending);
                            }
                            else
                            {
                                NotifyConnection(ResultState.Fail, (int)ResultErrorCode.WebAccessRefused);
                            }
                        }
                        else 
                        {
                            NotifyConnection(ResultState.Fail, (int)ResultErrorCode.Unauthorized);
                        }
						break;
					case HttpStatusCode.InternalServerError:
                        ConnectionHelper.ResetHosts();
						if (args.ExceptionStatus == WebExceptionStatus.ConnectFailure)
						{
							NotifyConnection(ResultState.Fail, (int)ResultErrorCode.NoInternetAccess);
						}
						else if (args.ExceptionStatus == WebExceptionStatus.Timeout)
						{
							NotifyConnection(ResultState.Fail, (int)ResultErrorCode.TimeOut);
						}
						else
						{
							NotifyConnection(ResultState.Fail, (int)ResultErrorCode.CheckConnectionFailed);
						}
						break;
					default:
						ConnectionHelper.ResetHosts();
                        NotifyConnection(ResultState.Fail, (int)ResultErrorCode.CheckConnectionFailed);
						break;
				}
			}
		}

		#region Private Methods

		private void ParseServerInfoResponse(WaHttpResponse response)
		{
			if (response != null)
			{
				// A null response leaves all settings untouched. id, name and apis are
				// dereferenced without null checks, so their absence throws into
				// HandleServerInfo's catch; version and mainunit_version fall back to "1.0" and
				// "NA".
				JToken jtoken = response.ParseAsJsToken();

				JValue id = jtoken.SelectToken("id") as JValue;
				JValue name = jtoken.SelectToken("name") as JValue;
                JArray apis = jtoken.SelectToken("apis") as JArray;
                JValue version = jtoken.SelectToken("version") as JValue;
                JValue mainUnitVersion = jtoken.SelectToken("mainunit_version") as JValue;

				CoreManager.Instance.ServerSettings.ServerId = id.Value as string;
				CoreManager.Instance.ServerSettings.ServerName = name.Value as string;
                if (version != null)
                {
                    CoreManager.Instance.ServerSettings.ServerVersion = version.Value as string;
                }
                else
                {
                    CoreManager.Instance.ServerSettings.ServerVersion = "1.0";
                }

                if (mainUnitVersion != null)
                {
					CoreManager.Instance.ServerSettings.MainUnitVersion = mainUnitVersion.Value as string;
                }
                else
                {
					CoreManager.Instance.ServerSettings.MainUnitVersion = "NA";
                }


                List<string> apiVersions = new List<string>();
                foreach (JToken jtk in apis)
                {
                    apiVersions.Add(jtk.ToString());
                }

                // Each element's string form is handed to the version manager, which sets
                // APIVersion from the list.
                CoreManager.Instance.VersionManager.SetAPIVersion(apiVersions);

				// A single Update persists every field written above.
				CoreManager.Instance.ServerSettings.Update();
			}
		}

		#endregion
	}
}
