/*
 * Base for mock data providers. It holds the result state and status code a mock reports,
 * defaulting to Success and 200, and offers helpers to build an error JSON body, load translations
 * through MockDataJsonReader, and add optional JSON properties.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Common.Util;

namespace VELSANIA.Core.DataProvider.Mock
{
    public abstract class BaseMockDataProvider
    {
        public Common.Data.ResultState ResultState { get; set; }

        public System.Net.HttpStatusCode StatusCode { get; set; }

        public BaseMockDataProvider()
        {
            this.ResultState = Common.Data.ResultState.Success;
            this.StatusCode = System.Net.HttpStatusCode.OK;
        }

        /// <summary>
        /// Produces an object of the form {"error":{"code":code,"type":"Error","message":""}} for
        /// the given code, serialized with JToken.ToString formatting.
        /// </summary>
        protected string GetErrorLoadJson(int code = 12292)
        {
            JObject jErrorObject = new JObject();
            jErrorObject.Add("code", new JValue(code));
            jErrorObject.Add("type", new JValue("Error"));
            jErrorObject.Add("message", new JValue(string.Empty));
            JObject jResult = new JObject();
            jResult.Add("error", jErrorObject);
            return jResult.ToString();
        }

        /// <summary>
        /// Returns null with a warning when no token is found. Otherwise each child property
        /// becomes one name/value entry with its value converted by ToString, and Dictionary.Add
        /// throws on a repeated name.
        /// </summary>
        protected Dictionary<string, string> GetTranslationsMap(string plugin, string module)
        {
            var resultMap = new Dictionary<string, string>();

            var mockDataJsonReader = new MockDataJsonReader();
            JToken token = mockDataJsonReader.GetTranslationToken(plugin, module);
            if (token == null)
            {
                D.LogW("Failed to get translations token: plugin = " + plugin + ", module = " + module);
                return null;
            }
            foreach (var tokenElement in token)
            {
                var elementProperty = tokenElement as JProperty;
                resultMap.Add(elementProperty.Name, elementProperty.Value.ToString());
            }

            return resultMap;
        }

        /// <summary>
        /// Skips null and empty values, so the property is left out rather than added empty.
        /// </summary>
        protected void AddToJobjectIfNotEmpty(JObject jObj, string key, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                jObj.Add(key, value);
            }
        }
    }
}
