/*
 * Extends WebClient so each WebRequest it creates gets ConnectionTimeout in milliseconds when that
 * value is positive.
 */
using System;
using System.Net;

namespace VELSANIA.Core.DataProvider.Net
{
	public class CustomWebClient : WebClient
	{
        public int ConnectionTimeout { get; set;}

		[System.Security.SecuritySafeCritical]
        public CustomWebClient() : base()
        {
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var w = base.GetWebRequest(address);
            // With zero or a negative value, the WebRequest default timeout is kept.
            if (w != null && ConnectionTimeout > 0)
                w.Timeout = ConnectionTimeout;
            return w;
        }
	}
}
