/*
 * Abstract base for request objects that hold a base URI, a relative path and a header collection,
 * while subclasses do the actual sending. Subclasses report completion through
 * OnHttpRequestCompleted, which forwards to the HttpRequestCompleted event, and they build
 * addresses with GetUri. SetCredentials and SetPhoneInformation only write into Headers.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Common.Util;
using VELSANIA.Core.DataProvider.Mock;

namespace VELSANIA.Core.DataProvider.Net
{
    public abstract class WaHttpRequest
    {
        private const string WA_AUTHORIZATION = "WA-Authorization";

        public event OnHttpRequestCompletedEventHandler HttpRequestCompleted;

        public abstract int Timeout {get; set;}

        public string BaseUri { get; protected set; }

        public string RelativePath { get; protected set; }

        public WebHeaderCollection Headers { get; set; }

        public WaHttpRequest(string baseUri,  string relativePath)
        {
            BaseUri      = baseUri;
            RelativePath = relativePath; 
            Headers = new WebHeaderCollection();
        }

        public abstract void  CancelAsync();
        public abstract WaHttpResponse Request();
        public abstract WaHttpRequest RequestAsync(object userToken);

        public abstract WaHttpResponse Upload(string method, string data);
        public abstract WaHttpRequest UploadAsync(string method, string data, object userToken);


        protected virtual void OnHttpRequestCompleted(HttpRequestCompleteEventArgs e)
        {
            if (HttpRequestCompleted != null)
            {
                HttpRequestCompleted(this, e);
            }

        }

        /// <summary>
        /// Builds a Basic Authorization value by Base64-encoding the UTF-8 bytes of
        /// "username:password" and replaces any earlier one; for example, user a with password b
        /// gives "Basic YTpi".
        /// </summary>
        public virtual void SetCredentials(string username, string password)
        {
 
            byte[] credentialBuffer = new UTF8Encoding().GetBytes(
                                              string.Format( "{0}:{1}", username, password));

            string credentials = Convert.ToBase64String(credentialBuffer);


            if (Headers[HttpRequestHeader.Authorization] != null)
                Headers.Remove(HttpRequestHeader.Authorization);

            //add basic auth
            Headers[HttpRequestHeader.Authorization] = string.Format("Basic {0}", credentials);

        }

        /// <summary>
        /// Copies each pair into Headers through the indexer, overwriting headers of the same name;
        /// a null dictionary is ignored.
        /// </summary>
        public virtual void SetPhoneInformation(IDictionary<string, string> phoneInfos)
        {
            if (phoneInfos != null)
            {
                var enumerator = phoneInfos.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Headers[enumerator.Current.Key] = enumerator.Current.Value;
                }
            }
        }

        protected string GetUri(bool withRandomQuery)
        {
            string addressString = BaseUri;

            if (addressString[BaseUri.Length - 1] != '/')
            {
                addressString = addressString + "/";
            }
            addressString = addressString + this.RelativePath;

            if (withRandomQuery)
            {
                addressString = GetRandomQuerystring (addressString);
            }

            return addressString;
        }

        /// <summary>
        /// Appends preventCache set to the current local time text, using &amp; when the URI
        /// already has a query and ? otherwise, so each call yields a different address.
        /// </summary>
        protected string GetRandomQuerystring (string uri){
            if (uri.Contains("?"))
            {
                return string.Format("{0}&preventCache={1}", uri, DateTime.Now.ToString());
            }
            else
            {
                return string.Format("{0}?preventCache={1}", uri, DateTime.Now.ToString());
            }
        }

    }
}
