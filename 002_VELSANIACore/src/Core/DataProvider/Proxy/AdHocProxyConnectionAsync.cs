/*
 * Connection to a proxy whose API version is given by the caller: it has no server-info or check
 * request and is alive from construction, so Request and UploadObject work without Start. Calling
 * Start sets IsAlive to false, because GetServerInfo finds no server-info request and reports
 * InvalidServerInfoToFetch.
 */
using System;
using System.Linq;
using VELSANIA.Core.DataProvider.Net;
using Newtonsoft.Json.Linq;
using Common.Data;
using Common.Util;
using VELSANIA.Core.Helpers;

namespace VELSANIA.Core.DataProvider.Proxy
{
    public class AdHocProxyConnectionAsync : BaseConnectionAsync
    {
        public int ServerVersion { get; set; }

        /// <summary>
        /// Gets the server info request.
        /// </summary>
        /// <returns>The server info request.</returns>
        protected override WaHttpRequest GetServerInfoRequest()
        {
            return null;
        }

        #region Private Methods

        /// <summary>
        /// Gets the check connection request.
        /// </summary>
        /// <returns>The check connection request.</returns>
        protected override WaHttpRequest GetCheckConnectionRequest()
        {
            return null;
        }
        #endregion

        public AdHocProxyConnectionAsync(string serverUri, string username, string password, int version) :
        base("AdHocProxyConnectionAsync", TrimUrl(serverUri), username, password, null)

        {
            // Overrides the false set by the base constructor.
            IsAlive = true;
            ServerVersion = version;
        }

        protected override WaHttpRequest GetHttpRequest(string method, string path, string parameters, bool isUriWithVersion = true)
        {
            var remoteUri = isUriWithVersion ?
                ServerUri + ServerVersion + "/" : ServerUri;

            WaHttpRequest request = new ProxyHttpRequest(remoteUri, path);
            request.Timeout = CoreManager.Instance.AppSettings.ResponseTimeOut;
            request.SetCredentials(Username, Password);
            request.SetPhoneInformation(PhoneInformation);

            return request;
        }

        /// <summary>
        /// Static because it runs in the base-constructor argument list, before the instance
        /// exists.
        /// </summary>
        private static string TrimUrl(string url)
        {
            if(url.Contains("/wa/"))
            {
                url = url.Substring(0, url.LastIndexOf("/wa/"));
            }

            var strName = url.Trim().TrimEnd(new[] { '/' }) + "/wa/";
            
            if (!strName.StartsWith("http://") && !strName.StartsWith("https://"))
            {
                strName = "http://" + strName;
            }
            return strName;
        }

        public override void HandleCheckConnection(object sender, HttpRequestCompleteEventArgs args)
        {
        }

        public override void HandleServerInfo(object sender, HttpRequestCompleteEventArgs args)
        {
        }
    }
}
