/*
 * Serves mock key-info data as JSON strings, built from a static-values token and a translations
 * map that are both looked up by Plugin and Module. GetKeyInfos gets items from GetKeyInfosData,
 * which skips incomplete items and adds an id and translated display texts to each. It then keeps
 * only items matching the constructor's category and name lists and wraps them in an "items"
 * object. The two Generate methods read the same static values the other way, emitting a flat
 * translation map or a trimmed item list. Plugin is never set here, so callers set it before any
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core.DataProvider.Mock;
using VELSANIA.Core.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Core.ResourcesData.Mock
{
    public class MockKeyInfosDataProvider : BaseMockDataProvider
    {
        /// <summary>
        /// Null means no category filter, while an empty array drops every item, since Any on it is
        /// false.
        /// </summary>
        string[] mCategories;
        string[] mNames;
        public string Plugin { get; set;}
        public string Module { get; set;}

        public MockKeyInfosDataProvider(string[] categories, string[] names)
        {
            // Module is fixed here and, with Plugin, picks both the static values and the
            // translations that every method reads.
            Module = "keyinfos";
            mCategories = categories;
            mNames = names;
        }

        public string GetKeyInfos()
        {
            JArray resultArr = new JArray();

            // Null when any lookup fails, in which case the result is just {"items": []}.
            var kis = GetKeyInfosData();
            if (kis != null)
            {
                // The category and name filters run one after the other, so an item must pass
                // both. For example, categories ["net"] with names ["ip"] keeps only the item
                // net/ip.
                if (mCategories != null)
                {
                    var fcats = new List<JToken>();
                    foreach (var t in kis)
                    {
                        var category = t.GetTokenString("category", "");
                        // Matching is exact and case-sensitive. An item without a category reads
                        // as "" and passes only if the list holds "".
                        if (mCategories.Any(i => i == category))
                            fcats.Add(t);
                    }
                    kis = fcats;
                }

                if (mNames != null)
                {
                    var fnames = new List<JToken>();
                    foreach (var t in kis)
                    {
                        var name = t.GetTokenString("name", "");
                        if (mNames.Any(i => i == name))
                            fnames.Add(t);
                    }
                    kis = fnames;
                }

                foreach (JToken obj in kis)
                {
                    resultArr.Add(obj);
                }
            }
            
            var resultJobj = new JObject();
            resultJobj.Add("items", resultArr);
            return resultJobj.ToString();
        }

        /// <summary>
        /// Returns null and logs a warning if the translations map, the static values, or their
        /// "items" token is missing.
        /// </summary>
        protected List<JToken> GetKeyInfosData()
        {
            var mockDataReader = new MockDataJsonReader();
            var langMap = GetTranslationsMap(Plugin, Module);
            if (langMap == null)
            {
                Common.Util.D.LogW($"Failed to get translations map: {Plugin}, {Module}");
                return null;
            }

            var staticVal = mockDataReader.GetStaticValuesToken(Plugin, Module);
            if (staticVal == null)
            {
                Common.Util.D.LogW($"Failed to get static values token: {Plugin}, {Module}");
                return null;
            }

            var sitemsToken = staticVal.SelectToken("items");
            if (sitemsToken == null)
            {
                Common.Util.D.LogW($"Failed to get static values items token: {Plugin}, {Module}");
                return null;
            }

            var keyValuesList = new List<JToken>();
            foreach (var item in sitemsToken)
            {
                var category = item.GetTokenString("category", "");
                var name = item.GetTokenString("name", "");
                // Items without both a category and a name are skipped, as neither an id nor the
                // translation keys can be built for them.
                if (string.IsNullOrEmpty(category) || string.IsNullOrEmpty(name))
                    continue;
                
                var group = item.GetTokenString("group", "");
                var categoryDisplay = string.Empty;
                var groupDisplay = string.Empty;
                var nameDisplay = string.Empty;
                var descDisplay = string.Empty;

                // Translation keys follow fixed patterns. For category "net", name "ip" and group
                // "addr" they are "net@category", "addr@group", "net/ip@name" and
                // "net/ip@description", the same keys GenerateKeyInfosTranslationJson writes.
                langMap.TryGetValue($"{category}@category", out categoryDisplay);
                if (!string.IsNullOrEmpty(group))
                {
                    langMap.TryGetValue($"{group}@group", out groupDisplay);
                }
                langMap.TryGetValue($"{category}/{name}@name", out nameDisplay);
                langMap.TryGetValue($"{category}/{name}@description", out descDisplay);
   
                // The display object and an id such as "net/ip" are added to the static-values
                // item itself. The returned tokens are therefore those items changed in place.
                // JObject.Add throws if an item already has an id or display property.
                var display = new JObject();
                display.Add("category", categoryDisplay);
                if (!string.IsNullOrEmpty(group))
                {
                    display.Add("group", groupDisplay);
                }
                display.Add("name", nameDisplay);
                display.Add("description", descDisplay);

                ((JObject)item).Add("id", string.Format("{0}/{1}", category, name));
                ((JObject)item).Add("display", display);
                keyValuesList.Add(item);
            }
            return keyValuesList;
        }

        /// <summary>
        /// Inverts display objects already present in the static items into a flat translation map
        /// keyed like the lookups in GetKeyInfosData. Items without a display object give empty
        /// name and description texts.
        /// </summary>
        public string GenerateKeyInfosTranslationJson()
        {
            var mockDataReader = new MockDataJsonReader();
            var staticVal = mockDataReader.GetStaticValuesToken(Plugin, Module);

            JObject translation = new JObject();
            var itemsArr = (staticVal.SelectToken("items") as JArray);
            var index = 0;
            foreach (var item in itemsArr)
            {
                var category = item.GetTokenString("category", "");
                var name = item.GetTokenString("name", "");
                var group = item.GetTokenString("group", "");

                var display = item.SelectToken("display");
                var categoryDisplay = string.Empty;
                var groupDisplay = string.Empty;
                var nameDisplay = string.Empty;
                var descriptionDisplay = string.Empty;

                if (display != null)
                {
                    categoryDisplay = display.GetTokenString("category", "");
                    nameDisplay = display.GetTokenString("name", "");
                    groupDisplay = display.GetTokenString("group", "");
                    descriptionDisplay = display.GetTokenString("description", "");
                }

                // Category and group entries are written only when both the key part and its text
                // are non-empty. Several items often share one category, so the try/catch swallows
                // JObject.Add's duplicate-key exception and keeps the first text. For example, two
                // items in "net" give a single "net@category" entry.
                if (!string.IsNullOrEmpty(category) && !string.IsNullOrEmpty(categoryDisplay))
                {
                    try
                    {
                        translation.Add($"{category}@category", new JValue(categoryDisplay));
                    }
                    catch (Exception) { }
                }
                if (!string.IsNullOrEmpty(group) && !string.IsNullOrEmpty(groupDisplay))
                {
                    try
                    {
                        translation.Add($"{group}@group", new JValue(groupDisplay));
                    }
                    catch (Exception) { }
                }
                // Name and description entries have no such guard, so two items with the same
                // category/name pair make JObject.Add throw.
                translation.Add($"{category}/{name}@name", new JValue(nameDisplay));
                translation.Add($"{category}/{name}@description", new JValue(descriptionDisplay));
                ++index;
            }
            return translation.ToString();
        }

        /// <summary>
        /// Rebuilds each static item with only its schema fields, dropping any display or id data.
        /// Missing fields get defaults: empty strings, readonly true, the other flags false, and
        /// order 0.
        /// </summary>
        public string GenerateKeyInfosStaticValuesJson()
        {
            var mockDataReader = new MockDataJsonReader();
            var staticVal = mockDataReader.GetStaticValuesToken(Plugin, Module);

            JArray keyValuesArr = new JArray();
            var itemsArr = (staticVal.SelectToken("items") as JArray);
            foreach (var item in itemsArr)
            {
                var newItem = new JObject();

                var category = item.GetTokenString("category", "");
                var name = item.GetTokenString("name", "");
                var group = item.GetTokenString("group", "");
                var valueType = item.GetTokenString("valuetype", "");
                var keyValueType = item.GetTokenString("keyvaluetype", "");
                var ro = item.GetTokenBool("readonly", true);
                var adv = item.GetTokenBool("advanced", false);
                var required = item.GetTokenBool("required", false);
                var multiLine = item.GetTokenBool("multiline", false);
                var order = item.GetTokenInt("order", 0);
                
                newItem.Add("category", category);
                newItem.Add("name", name);
                // As in GetKeyInfosData, group is written only when present, so items without one
                // carry no group key at all.
                if (!string.IsNullOrEmpty(group))
                {
                    newItem.Add("group", group);
                }
                newItem.Add("valuetype", valueType);
                newItem.Add("keyvaluetype", keyValueType);
                newItem.Add("readonly", ro);
                newItem.Add("advanced", adv);
                newItem.Add("required", required);
                newItem.Add("multiline", multiLine);
                newItem.Add("order", order);
                keyValuesArr.Add(newItem);
            }
            var resultObj = new JObject();
            resultObj.Add("items", keyValuesArr);
            return resultObj.ToString();
        }
    }
}
