/*
 * Assembles mock key-info items for location categories from static-value files, attaching
 * translated display text to each item, and returns them under an items array. GetData fills in
 * all categories from the category helper when none were given. It gathers items per category
 * through GetDataByCategory, then keeps only items whose name is in the requested names when a
 * filter is set. A category whose translations, static values or items list is missing contributes
 * nothing instead of failing the whole call.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Data;
using Common.Util;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Mock;
using VELSANIA.Core.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity
{
    public class MockCommonLocationKeyInfosDataProvider : BaseMockDataProvider
    {
        /// <summary>
        /// Categories to load. Null means all categories, resolved once in GetData and then kept.
        /// </summary>
        string[] mCategories;
        /// <summary>
        /// Name filter. Null means no filtering, while an empty array drops every item because the
        /// match uses Any.
        /// </summary>
        string[] mNames;

        public MockCommonLocationKeyInfosDataProvider(string[] categories, string[] names)
        {
            mCategories = categories;
            mNames = names;
        }

        public string GetData()
        {
            if (mCategories == null)
            {
                var categoryHelper = new MockLocationKvCategoryHelper();
                mCategories = categoryHelper.GetAllCategories().ToArray();
            }

            // Load data
            var jsonDataList = new List<JToken>();
            foreach (var category in mCategories)
            {
                var jsonDatas = GetDataByCategory(category);
                // A null result marks a category whose source data was missing; it is skipped and
                // the remaining categories still load.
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
                    var name = jsonData.GetTokenString("name");
                    // Matches the raw name field from the static values, not the translated
                    // display name, using exact case-sensitive equality.
                    if (mNames.Any(i => i == name))
                    {
                        tempDataList.Add(jsonData);
                    }
                }

                jsonDataList = tempDataList;
            }

            // Output
            var itemsArray = new JArray();
            foreach (var jsonData in jsonDataList)
            {
                itemsArray.Add(jsonData);
            }

            var tokenObj = new JObject();
            tokenObj.Add("items", itemsArray);

            return tokenObj.ToString();
        }

        /// <summary>
        /// Returns the category's static items, each changed in place by adding a display object.
        /// Its text comes from translation keys of the form name@name, name@description and
        /// group@group, plus a plain category key. Null means a source was missing.
        /// </summary>
        private List<JToken> GetDataByCategory(string category)
        {
            var jsonReader = new MockDataJsonReader();
            var translationsMap = GetTranslationsMap("Plugins/Common.Locations/KeyInfos", category.ToLower());
            if (translationsMap == null)
            {
                D.LogW("Failed to get translations map: " + category.ToLower());
                return null;
            }

            var staticValuesToken = jsonReader.GetStaticValuesToken("Plugins/Common.Locations/KeyInfos", category.ToLower());
            if (staticValuesToken == null)
            {
                D.LogW("Failed to get static values token: " + category.ToLower());
                return null;
            }

            var itemsToken = staticValuesToken.SelectToken("items");
            if (itemsToken == null)
            {
                D.LogW("Failed to get static values items token: " + category.ToLower());
                return null;
            }

            var translationCategory = string.Empty;
            // The out argument always overwrites the string.Empty start value, so a missing key
            // yields whatever TryGetValue assigns on a miss.
            translationsMap.TryGetValue("category", out translationCategory);

            var jsonArray = new List<JToken>();
            foreach (var itemToken in itemsToken)
            {
                var name = itemToken.GetTokenString("name");
                // Items without a name are dropped, because every translation key is built from
                // it.
                if (string.IsNullOrEmpty(name)) continue;

                var group = itemToken.GetTokenString("group");
                var translationGroup = string.Empty;
                var translationName = string.Empty;
                var translationDescription = string.Empty;
                // The group translation is looked up only when the item has a group; otherwise the
                // group display text keeps its empty start value.
                if (!string.IsNullOrEmpty(group))
                {
                    translationsMap.TryGetValue(group + "@group", out translationGroup);
                }

                translationsMap.TryGetValue(name + "@name", out translationName);
                translationsMap.TryGetValue(name + "@description", out translationDescription);

                // The item token must be a JObject for the cast below. It must also not already
                // have a display property, or JObject.Add throws. Neither exception is caught
                // here.
                var displayToken = new JObject();
                displayToken.Add("category", translationCategory);
                displayToken.Add("group", translationGroup);
                displayToken.Add("name", translationName);
                displayToken.Add("description", translationDescription);
                ((JObject)itemToken).Add("display", displayToken);
                jsonArray.Add(itemToken);
            }

            return jsonArray;
        }
    }
}
