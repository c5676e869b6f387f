/*
 * Builds a mock registrations JSON document for one key value. It splits the id into a location
 * and a name, and uses them to read a static JSON token and a translation map. It then edits that
 * token in place: first the legend texts, then the action names, then the registration action
 * names. Last, it merges the saved mock records for this id from the server database, removing
 * deleted ones and inserting the rest by time. GetData serializes the result. GetJsonData returns
 * null when the map or the token is missing, or when any exception is thrown on the way.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Util;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Mock;
using VELSANIA.Core.Helpers;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Parser.V2;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity
{
    public class MockCommonLocationRegistrationDataProvider : BaseMockDataProvider
    {
        /// <summary>
        /// Key value id set once in the constructor. The text before the first '|' is the location,
        /// the segment after the first '/' is the name, and the whole id must equal KeyValueGuid
        /// for saved records to be merged.
        /// </summary>
        string mId;

        public MockCommonLocationRegistrationDataProvider(string id)
        {
            mId = id;

        }

        public string GetData()
        {
            var jTokenValue = GetJsonData();   
            
            return jTokenValue.ToString();
        }

        JToken GetJsonData()
        {
            MockDataJsonReader jsonReader = new MockDataJsonReader();
            try
            {
                // For an id such as "Loc1|Temperature/Air", this gives name "Air" and location
                // "Loc1". An id with no '/' throws IndexOutOfRangeException here, which the catch
                // below turns into a null result.
                var name = mId.Split('/')[1];
               var location = mId.Split('|')[0];

                // Translation keys in this map take the form name + "@" + field, for example
                // "Air@" followed by a field constant.
                var map = GetTranslationsMap("Plugins/Common.Locations/Registrations", location);
                if (map == null)
                {
                    D.LogW("Failed to get translations map: " + location.ToLower());
                    return null;
                }


                // With the example id, the filter is "Loc1/Air" and selects this key value's
                // static entry.
                var filter = string.Format("{0}/{1}", location, name);
                var tokenValue = jsonReader.GetStaticValuesToken("Plugins/Common.Locations/Registrations", filter);
               
                if (tokenValue == null)
                {
                    D.LogW("Failed to get static values token: " + filter);
                    return null;
                }

                // All three steps change tokenValue in place, so the returned token already
                // carries the translations and the merged records.
                GenerateLegend(tokenValue, name, map);
                GenerateActions(tokenValue, name, map);
                GenerateRegistrations(tokenValue, name, map);

                return tokenValue;
            }
            catch (System.Exception)
            {

            }
            // Reached only after an exception in the try block, so every failure reaches the
            // caller as null with no log.
            return null;
        }

        /// <summary>
        /// The caption is always added: when the map has no entry, TryGetValue leaves value null.
        /// The cast assumes the legend token exists and is an object; otherwise the exception ends
        /// in GetJsonData's catch.
        /// </summary>
        void GenerateLegend(JToken jItem, string name, Dictionary<string, string> translationMap)
        {
            var legendToken =  jItem.SelectToken(RegistrationsJsonV2.LEGENDS);

            string value = string.Empty;

            translationMap.TryGetValue(name + "@" + RegistrationsJsonV2.LEGEND_CAPTION, out value);
            ((JObject)legendToken).Add(RegistrationsJsonV2.LEGEND_CAPTION, value);

            // Top and bottom sections are filled only when an info-group translation exists.
            // Without one, only the caption is set.
            if (translationMap.TryGetValue(name +   "@" + RegistrationsJsonV2.LEGEND_INFO_GROUP, out value))
            {
                ((JObject)legendToken).Add(RegistrationsJsonV2.LEGEND_INFO_GROUP, value);

                if (translationMap.TryGetValue(name + "@" + RegistrationsJsonV2.LEGEND_TOP, out value))
                {
                    ((JObject)legendToken).Add(RegistrationsJsonV2.LEGEND_TOP, value);

                    JArray topItems = legendToken.SelectToken(RegistrationsJsonV2.LEGEND_TOP_ITEMS) as JArray;
                    if (topItems != null)
                    {
                        var num = 1;
                        foreach (JToken item in topItems)
                        {
                            // Items are numbered from 1 in array order, so the first top item
                            // looks up name + "@" + LEGEND_TOP_ITEMS + "1". An item with no entry
                            // keeps its fields unchanged.
                            string key = string.Format("{0}@{1}{2}", name, RegistrationsJsonV2.LEGEND_TOP_ITEMS, num);

                            if (translationMap.TryGetValue(key, out value))
                            {
                                ((JObject)item).Add(RegistrationsJsonV2.LEGEND_ITEM_DISPLAYNAME, value);
                            }
                            // The counter advances even when nothing was found, so each number
                            // stays tied to its array position.
                            num++;  //next sub item 
                        }
                    }
                }

                // Checked on its own, so the bottom section is filled whether or not a top
                // translation was found.
                if (translationMap.TryGetValue(name + "@" + RegistrationsJsonV2.LEGEND_BOTTOM, out value))
                {
                    ((JObject)legendToken).Add(RegistrationsJsonV2.LEGEND_BOTTOM, value);

                    JArray bottomItems = legendToken.SelectToken(RegistrationsJsonV2.LEGEND_BOTTOM_ITEMS) as JArray;
                    if (bottomItems != null)
                    {
                        var num = 1;
                        foreach (JToken item in bottomItems)
                        {
                            string key = string.Format("{0}@{1}{2}", name, RegistrationsJsonV2.LEGEND_BOTTOM_ITEMS, num);

                            if (translationMap.TryGetValue(key, out value))
                            {
                                ((JObject)item).Add(RegistrationsJsonV2.LEGEND_ITEM_DISPLAYNAME, value);
                            }
                            num++; //next sub item 
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same 1-based position keys as the legend items, built from ACTION_NAME: the
        /// second action looks up name + "@" + ACTION_NAME + "2". Add throws if an action already
        /// has that property.
        /// </summary>
        void GenerateActions(JToken jItem, string name, Dictionary<string, string> translationMap)
        {
            JArray actions = jItem.SelectToken(RegistrationsJsonV2.ACTIONS) as JArray;
            string value = string.Empty;

            if (actions != null)
            {
                var index = 1;
                foreach (JToken item in actions)
                {
                    string key = string.Format("{0}@{1}{2}", name, RegistrationsJsonV2.ACTION_NAME, index);

                    if (translationMap.TryGetValue(key, out value))
                    {
                        ((JObject)item).Add(RegistrationsJsonV2.ACTION_NAME, value);
                    }
                    index++;
                }
            }
        }

        void GenerateRegistrations(JToken jItem, string name, Dictionary<string, string> translationMap)
        {
            JArray registrations = jItem.SelectToken(RegistrationsJsonV2.REGISTRATIONS) as JArray;
            string value = string.Empty;

            if (registrations != null)
            {

                // replace action name with translated values
                foreach (JToken item in registrations)
                {
                    // The key comes from the registration's own action value rather than its
                    // position. Action "Feed" under name "Air" gives "Air@Feed", and a missing
                    // action gives "Air@".
                    string action = item.GetTokenString(RegistrationsJsonV2.REGISTRATION_ACTION, "");
                    string key = string.Format("{0}@{1}", name, action);

                    // The indexer overwrites an existing ACTION_NAME, unlike the Add calls used
                    // for the legend and the actions.
                    if (translationMap.TryGetValue(key, out value))
                    {
                        ((JObject)item)[RegistrationsJsonV2.ACTION_NAME] = value;
                    }
                }

                // Saved records are applied in list order, so a removal only sees records inserted
                // earlier in this loop and the static entries.
                var savedData = GetSavedMockData();

                foreach (var record in savedData)
                {
                    if(record.IsDeleted)
                    {
                        // A deletion removes the first registration whose action, value (0 when
                        // missing) and time all match exactly. A deletion with no match is
                        // ignored.
                        var jItemRecord = registrations.FirstOrDefault((r) => r.GetTokenString(RegistrationsJsonV2.REGISTRATION_ACTION, "") == record.Action
                                                                      && r.GetTokenInt(RegistrationsJsonV2.REGISTRATION_VALUE, 0) == record.Value 
                                                                      && r.GetTokenDateTime(RegistrationsJsonV2.REGISTRATION_TIME) == record.Time);
                        if (jItemRecord != null)
                        {
                            registrations.Remove(jItemRecord);
                        }
                    }
                    else
                    {
                        // Finds the earliest registration at or after the record's time, but its
                        // position comes from the unsorted array. For an array held as 11:00,
                        // 10:00, a 10:30 record matches 11:00 at index 0.
                        var jItemInsertAfter = registrations.OrderBy(r => r.GetTokenDateTime(RegistrationsJsonV2.REGISTRATION_TIME))
                                                            .FirstOrDefault((r) => r.GetTokenDateTime(RegistrationsJsonV2.REGISTRATION_TIME) >= record.Time);
                        var index = 0;
                        if(jItemInsertAfter != null)
                        {
                            // The new record goes right after the match: 10:30 lands at index 1,
                            // between 11:00 and 10:00. When nothing matches (a time later than all
                            // entries), it goes to the front.
                            index = registrations.IndexOf(jItemInsertAfter) + 1;
                        }

                        JObject jItemRecord = new JObject();
                        jItemRecord.Add(RegistrationsJsonV2.REGISTRATION_ACTION, record.Action);
                        jItemRecord.Add(RegistrationsJsonV2.REGISTRATION_VALUE, record.Value);
                        // Written to the second, with no fraction and no zone.
                        jItemRecord.Add(RegistrationsJsonV2.REGISTRATION_TIME, record.Time.ToString("yyyy-MM-ddTHH:mm:ss"));
                        // Flags merged mock records as deletable.
                        jItemRecord.Add(RegistrationsJsonV2.REGISTRATION_CAN_DELETE, true);

                        registrations.Insert(index, jItemRecord);
                    }
                }
            }
        }

        /// <summary>
        /// Loads every saved row, then keeps in memory only those whose KeyValueGuid equals mId.
        /// </summary>
        List<MockKeyValueRegistrationTable> GetSavedMockData()
        {
            var dbList = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<MockKeyValueRegistrationTable>();
            return dbList.Where((r) => r.KeyValueGuid == mId).ToList();
        }
    }
}
