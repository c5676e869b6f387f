/*
 * Holds a response body that can be read as bytes or as text, along with headers and a URI, and
 * parses the text as JSON with Json.NET. Data and DataString are two views of one body: setting
 * one clears the other, and the missing view is built on first read by UTF-8 conversion and then
 * cached. The token and array parsers first rewrite the stored text with CleanupJsonString, so
 * they replace DataString and drop any cached bytes.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Core.DataProvider.Net
{
    public class WaHttpResponse
    {
        private WebHeaderCollection mHeaders;
        private byte[] mData;
        private string mDataString;
        private JsonSerializer mSerializer;
        private Uri mResponseUri;

        public WaHttpResponse()
        {
            mSerializer = new JsonSerializer();
        }

        public WaHttpResponse(WebHeaderCollection header, string dataString, Uri uri = null)
        {
            Header = header;
            DataString = dataString;
            ResponseUri = uri;
            mSerializer = new JsonSerializer();
        }

        public WaHttpResponse(WebHeaderCollection header, byte[] data)
        {
            Header = header;
            Data = data;
            mSerializer = new JsonSerializer();
        }

        #region Parser
        /// <summary>
        /// Deserializes the text exactly as stored, without the cleanup the other two parsers
        /// apply.
        /// </summary>
        public T ParseAsObject<T>()
        {
            return JsonConvert.DeserializeObject<T>(DataString);
        }

        public JToken ParseAsJsToken()
        {
            DataString = CleanupJsonString(DataString);

            StringReader strReader = new StringReader(DataString);
            JsonTextReader jsonReader = new JsonTextReader(strReader);
            return (JToken) mSerializer.Deserialize(jsonReader);
        }

        public JArray ParseAsJsArray()
        {
            DataString = CleanupJsonString(DataString);

            StringReader strReader = new StringReader(DataString);
            JsonTextReader jsonReader = new JsonTextReader(strReader);
            // The cast throws InvalidCastException when the root JSON value is not an array.
            return (JArray) mSerializer.Deserialize(jsonReader);
        }
        #endregion

        #region Properties

        public byte[] Data 
        { 
            get
            {
                // Bytes are derived from the text only when no bytes are held; for example "ab"
                // becomes the two bytes 0x61 and 0x62.
                if(mData == null && mDataString != null)
                {
                    mData = Encoding.UTF8.GetBytes(mDataString);
                }
                return mData;
            }
            set 
            {
                mData = value;
                mDataString = null;
            }
        }

        public string DataString
        {
            get 
            {
                if(mDataString == null && Data != null)
                {
                	mDataString = System.Text.Encoding.UTF8.GetString(Data, 0, Data.Length);
                }
                return mDataString;
            }
            set 
            {
                mDataString = value;
                mData = null;
            }
        }

        public WebHeaderCollection Header
        {
            get { return mHeaders; }
            set
            {
                if (mHeaders != value)
                {
                    mHeaders = value;
                }
            }
        }
        public Uri ResponseUri
        {
            get{ return mResponseUri; }
            set
            {
                if (mResponseUri != value)
                {
                    mResponseUri = value;
                }

            }
        }
        /// <summary>
        /// Replaces four consecutive quote characters with two and turns ": True" and ": False"
        /// into lowercase JSON literals; only those exact spellings, with one space after the
        /// colon, are changed.
        /// </summary>
        private string CleanupJsonString(string value)
        {
            value = value.Replace ("\"\"\"\"", "\"\"")
                         .Replace ("\": True", "\": true")
                         .Replace ("\": False", "\": false");
            return value;
        }
        #endregion
    }
}
