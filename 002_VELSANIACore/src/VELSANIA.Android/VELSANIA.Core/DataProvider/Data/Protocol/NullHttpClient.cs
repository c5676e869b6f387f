/*
 * Do-nothing request and response types. NullHttpRequest sends nothing: Request returns null,
 * Upload returns an empty-bodied NullHttpResponse, and the async methods return the request itself
 * without raising HttpRequestCompleted. NullHttpResponse wraps the given text or bytes with an
 * empty header collection and no URI.
 */
using System.Net;
using System.Net.Http;
using VELSANIA.Core.DataProvider.Net;

namespace VELSANIA.Core.DataProvider.Mock
{
    public class NullHttpRequest : WaHttpRequest
    {
        /// <summary>
        /// Only stores the value; nothing in this class reads it.
        /// </summary>
        public override int Timeout
        {
            get;
            set;
        }

        public NullHttpRequest(string baseUri, string relativePath) : base(baseUri, relativePath)
        {

        }

        public override WaHttpResponse Request()
        {
            return null;
        }

        public override WaHttpRequest RequestAsync(object userToken)
        {
            return this;
        }

        public override void CancelAsync ()
        {

        }

        public override WaHttpResponse Upload(string method, string data)
        {
            return new NullHttpResponse(string.Empty);
        }

        public override WaHttpRequest UploadAsync(string method, string data, object userToken)
        {
            return this;
        }

    }

    public class NullHttpResponse : WaHttpResponse
    {
        public NullHttpResponse(string dataString) : 
            base(new WebHeaderCollection(), dataString, null)
        {
        }

        public NullHttpResponse(byte[] dataBytes) :
            base(new WebHeaderCollection(), dataBytes)
        {
        }

    }
}
