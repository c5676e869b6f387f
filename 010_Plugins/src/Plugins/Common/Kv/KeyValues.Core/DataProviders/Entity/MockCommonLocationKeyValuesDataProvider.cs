/*
 * Produces mock key values for every location by combining static templates per category with
 * translated descriptions and any stored setpoint overrides. GetData resolves categories and
 * location ids when they are null and loads a shared template list with no location. For each
 * location it tries a location-specific list and falls back to the shared one when that is null or
 * empty. Each template goes through GenerateKeyValue, which reads the template fields, looks up a
 * setpoint record in the server database and builds the output object. Templates that throw are
 * skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Data;
using Common.Helper;
using Common.Util;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Mock;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Core.ResourcesData.Parser.V2;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity
{
    public class MockCommonLocationKeyValuesDataProvider : BaseMockDataProvider
    {
        /// <summary>
        /// Categories to load. Null means every category from the category helper, resolved once in
        /// GetData and then kept.
        /// </summary>
        string[] mCategories;
        /// <summary>
        /// Optional filter on the name part of each keyinfo. Null disables it, and an empty array
        /// removes every template.
        /// </summary>
        string[] mNames;

        /// <summary>
        /// Location ids to emit values for. Null means all locations without the farm, looked up
        /// once and then kept.
        /// </summary>
        string[] mLocationIds;

        public MockCommonLocationKeyValuesDataProvider(string[] categories, string[] names, string[] locationIds)
        {
            mCategories = categories;
            mNames = names;
            mLocationIds = locationIds;
        }

        public string GetData()
        {
            if (mCategories == null)
            {
                var categoryHelper = new MockLocationKvCategoryHelper();
                mCategories = categoryHelper.GetAllCategories().ToArray();
            }

            if (mLocationIds == null)
            {
                var locationsDbHelper = new LocationDataHelper();
                var locationList = locationsDbHelper.GetFullLocationListWithoutFarm();
                mLocationIds = locationList.Select(i => i.Guid).ToArray();
            }

            // Load data
            var jsonDataList = GetJsonData();

            // Output
            var itemsArray = new JArray();
            // The counter advances only when a value is actually added, so skipped templates leave
            // no gaps.
            var id = 0;
            foreach (var locationId in mLocationIds)
            {
                // Formats the location id into the locations route string used for this location's
                // output.
                var origin = string.Format("/wa/2/locations/{0}", locationId);
                var locationJsonData = GetJsonData(locationId);
                // Location-specific templates replace the shared ones entirely rather than being
                // merged. The shared list is used only when the location has none.
                if (locationJsonData == null || locationJsonData.Count() == 0)
                {
                    locationJsonData = jsonDataList;
                }

                foreach (var jsonData in locationJsonData)
                {
                    var jsonObj = GenerateKeyValue(jsonData, id, locationId, origin);
                    if (jsonObj != null)
                    {
                        itemsArray.Add(jsonObj);
                        id++;
                    }
                }
            }

            var tokenObj = new JObject();
            tokenObj.Add(KeyValueJson.ROOT, itemsArray);

            return tokenObj.ToString();
        }

        /// <summary>
        /// Loads templates from all categories for one location, or the shared templates when
        /// location is empty. It then applies the name filter to the second segment of keyinfo: for
        /// example, keyinfo climate/Humidity matches the name Humidity.
        /// </summary>
        private List<JToken> GetJsonData(string location = "")
        {
            // Load data
            var jsonDataList = new List<JToken>();
            foreach (var category in mCategories)
            {
                var jsonDatas = GetDataByCategory(category, location);
                if (jsonDatas != null)
                {
                    jsonDataList.AddRange(jsonDatas);
                }
            }

            if (mNames != null)
            {
                var tempDataList = new List<JToken>();
                foreach (var jsonData in jsonDataList)
                {
                    var keyinfo = jsonData.GetTokenString(KeyValueJson.KEYINFO);
                    // Keyinfo cannot be empty here, because GetDataByCategory already dropped
                    // items with an empty keyinfo or no name segment.
                    var keyinfoNames = keyinfo.Split('/');
                    if (keyinfoNames.Length > 1 && !string.IsNullOrEmpty(keyinfoNames[1]))
                    {
                        var name = keyinfoNames[1];
                        if (mNames.Any(i => i == name))
                        {
                            tempDataList.Add(jsonData);
                        }
                    }
                }

                jsonDataList = tempDataList;
            }

            return jsonDataList;
        }

        /// <summary>
        /// Translations come from the category file alone and are shared by all locations. Static
        /// values come from a per-location path when a location is given. For category Climate,
        /// location abc reads abc/climate, and no location reads climate.
        /// </summary>
        private List<JToken> GetDataByCategory(string category, string location)
        {
            var jsonReader = new MockDataJsonReader();
            var translationsMap = GetTranslationsMap("Plugins/Common.Locations/KeyValues", category.ToLower());
            if (translationsMap == null)
            {
                D.LogW("Failed to get translations map: " + category.ToLower());
                return null;
            }

            var staticPath = string.IsNullOrEmpty(location) ? category.ToLower() : string.Format("{0}/{1}", location, category.ToLower());
            var staticValuesToken = jsonReader.GetStaticValuesToken("Plugins/Common.Locations/KeyValues", staticPath);
            if (staticValuesToken == null)
            {
                D.LogW("Failed to get static values token: " + category.ToLower());
                return null;
            }

            var itemsToken = staticValuesToken.SelectToken(KeyValueJson.ROOT);
            if (itemsToken == null)
            {
                D.LogW("Failed to get static values items token: " + category.ToLower());
                return null;
            }

            var jsonArray = new List<JToken>();
            foreach (var itemToken in itemsToken)
            {
                var keyinfo = itemToken.GetTokenString(KeyValueJson.KEYINFO);
                if (string.IsNullOrEmpty(keyinfo)) continue;

                // Keyinfo must be category/name
                var keyinfoNames = keyinfo.Split('/');
                // Only the second segment is used as the name, so keyinfo a/b/c yields name b.
                if (keyinfoNames.Length <= 1 || string.IsNullOrEmpty(keyinfoNames[1])) continue;

                var name = keyinfoNames[1];
                // The translated description is added into the template in place. The cast
                // requires object items, and JObject.Add throws if the template already has a
                // description; that exception is not caught in this method.
                var translationDescription = string.Empty;
                translationsMap.TryGetValue(name + "@description", out translationDescription);
                ((JObject)itemToken).Add(KeyValueJson.DESCRIPTION, translationDescription);
                jsonArray.Add(itemToken);
            }

            return jsonArray;
        }

        /// <summary>
        /// Builds one key value from a template. Its id is the origin argument and the keyinfo
        /// joined by a pipe. Any exception while reading or building is caught and turned into
        /// null, so the caller skips the template.
        /// </summary>
        private JToken GenerateKeyValue(JToken templateToken, int appendNumber, string origin, string relatedTo)
        {
            try
            {
                // Generate tokenform json data
                var keyinfo = templateToken.GetTokenString(KeyValueJson.KEYINFO);
                var actualToken = templateToken.SelectToken(KeyValueJson.ACTUAL);
                var actualDisplay = actualToken.GetTokenString(KeyValueJson.ACTUAL_DISPLAY);
                var actualValue = actualToken.GetTokenString(KeyValueJson.ACTUAL_VALUE);
                var actualUnit = actualToken.GetTokenString(KeyValueJson.ACTUAL_UNIT);
                var actualPrecision = actualToken.GetTokenString(KeyValueJson.ACTUAL_PRECISION);
                var actualTypeDesc = actualToken.GetTokenString(KeyValueJson.ACTUAL_TYPE_DESC);
                var icon = templateToken.GetTokenString(KeyValueJson.ICON);
                var color = templateToken.GetTokenString(KeyValueJson.COLOR);
                var min = templateToken.GetTokenString(KeyValueJson.MIN);
                var max = templateToken.GetTokenString(KeyValueJson.MAX);
                var description = templateToken.GetTokenString(KeyValueJson.DESCRIPTION);
                var registrations = templateToken.GetTokenBool(KeyValueJson.REGISTRATIONS);
                var id = $"{origin}|{keyinfo}";

                var jsonObj = new JObject();
                jsonObj.Add(KeyValueJson.ID, id);
                jsonObj.Add(KeyValueJson.ORIGIN, origin);
                jsonObj.Add(KeyValueJson.RELATED_TO, relatedTo);
                jsonObj.Add(KeyValueJson.KEYINFO, keyinfo);
                // Registrations is written as the string true only when set; otherwise the
                // property is left out.
                if (registrations)
                {
                    jsonObj.Add(KeyValueJson.REGISTRATIONS, "true");
                }

                // Generate output from database
                var model = GetSetpointRecord(id);
                if (model != null)
                {
                    actualDisplay = model.Display;
                    actualValue = model.Value;
                }

                var actualObj = new JObject();
                // Empty template fields are left out of the output rather than written as empty
                // strings, both in the actual object and on the item itself.
                AddToJobjectIfNotEmpty(actualObj, KeyValueJson.ACTUAL_DISPLAY, actualDisplay);
                AddToJobjectIfNotEmpty(actualObj, KeyValueJson.ACTUAL_VALUE, actualValue);
                AddToJobjectIfNotEmpty(actualObj, KeyValueJson.ACTUAL_UNIT, actualUnit);
                AddToJobjectIfNotEmpty(actualObj, KeyValueJson.ACTUAL_PRECISION, actualPrecision);
                AddToJobjectIfNotEmpty(actualObj, KeyValueJson.ACTUAL_TYPE_DESC, actualTypeDesc);
                jsonObj.Add(KeyValueJson.ACTUAL, actualObj);
                AddToJobjectIfNotEmpty(jsonObj, KeyValueJson.DESCRIPTION, description);
                AddToJobjectIfNotEmpty(jsonObj, KeyValueJson.COLOR, color);
                AddToJobjectIfNotEmpty(jsonObj, KeyValueJson.ICON, icon);
                AddToJobjectIfNotEmpty(jsonObj, KeyValueJson.MIN, min);
                AddToJobjectIfNotEmpty(jsonObj, KeyValueJson.MAX, max);
                // The timestamp is the current time at generation rather than a template value, so
                // repeated calls produce different output.
                AddToJobjectIfNotEmpty(jsonObj, KeyValueJson.TIMESTAMP, DateTimeHelper.ParseToWebAccessFormat(DateTimeOffset.Now));

                return jsonObj;
            }
            catch (Exception e)
            {
                D.LogW("Failed to generate keyvalue: " + e.ToString());
            }

            return null;
        }

        /// <summary>
        /// Looks up the setpoint row by id through the core manager's server database. The caller
        /// treats a null result as no override.
        /// </summary>
        private MockKeyValueSetpointTable GetSetpointRecord(string id)
        {
            return CoreManager.Instance.ServerDb.DbAccess.Find<MockKeyValueSetpointTable>(id);
        }
    }
}
