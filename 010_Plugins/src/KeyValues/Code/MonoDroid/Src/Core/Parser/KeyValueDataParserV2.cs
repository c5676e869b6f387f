/*
 * Converts key-value data between app models and the server's version-2 JSON, in both directions.
 * Two methods build compact JSON strings, one for an actual-value update and one for a single
 * registration. The other two turn responses into cache rows: one reads key infos, and one reads a
 * registrations response into four outputs. The two registration methods share the
 * RegistrationsJsonV2 key names, and TimeDiff carries the offset between the two parsed times so
 * it can be added back when sending.
 */
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Parser.V2;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Parser.V2;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Parser
{
    public class KeyValueDataParserV2 : KeyValueDataParser
    {
        /// <summary>
        /// Builds the update as one compact JSON object. Display, unit, precision and readonly are
        /// always written, and the value's JSON kind depends on the data type. For STRING the value
        /// is written as a string. For any other type it is written as a number if it parses as a
        /// double and as a boolean otherwise. For example, "12.5" becomes numeric and "true" fails
        /// the double parse and goes to AddBooleanValue.
        /// </summary>
        public override string ParseKeyValuesActual(KeyValuesActualData keyValuesActualData)
        {
            JObject updatev2 = new JObject();
            double val = double.MinValue;

            updatev2.AddStringValue(KeyValueJson.ACTUAL_DISPLAY, keyValuesActualData.Display);
            if (keyValuesActualData.ValueDataType == ValueDataType.STRING)
            {
                updatev2.AddStringValue(KeyValueJson.ACTUAL_VALUE, keyValuesActualData.Value);
            }
            else
            {
                // NumberStyles.Any with the invariant culture accepts forms such as "1,000", "1e3"
                // and surrounding whitespace, so these count as numeric. The device culture has no
                // effect on the result.
                bool success = double.TryParse(keyValuesActualData.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out val);
                if (success)
                {
                    updatev2.AddNumericValue(KeyValueJson.ACTUAL_VALUE, keyValuesActualData.Value);
                }
                else
                {
                    updatev2.AddBooleanValue(KeyValueJson.ACTUAL_VALUE, keyValuesActualData.Value);
                }
            }
            updatev2.AddStringValue(KeyValueJson.ACTUAL_UNIT, keyValuesActualData.Unit);
            updatev2.AddNumericValue(KeyValueJson.ACTUAL_PRECISION, keyValuesActualData.Precision);
            updatev2.AddBooleanValue(KeyValueJson.READONLY, keyValuesActualData.ReadOnly);
            return updatev2.ToString(Formatting.None);
        }

        /// <summary>
        /// Reads the array under KeyInfoJson.ROOT and builds one KeyInfosCacheTable per entry. The
        /// `as JArray` gives null when ROOT is absent or is not an array, and the foreach then
        /// throws instead of returning an empty list.
        /// </summary>
        public override List<KeyInfosCacheTable> ParseKeyInfos(WaHttpResponse response, out bool hasAdvancedKeyInfo)
        {
            List<KeyInfosCacheTable> result = new List<KeyInfosCacheTable>();
            // An out parameter must be assigned before the method returns. It starts false and is
            // only ever OR-ed upward inside the loop.
            hasAdvancedKeyInfo = false;

            var response_json = response.ParseAsJsToken();
            var infosArray = response_json.SelectToken(KeyInfoJson.ROOT) as JArray;
            foreach (var jInfo in infosArray)
            {
                var keyinfo = new KeyInfosCacheTable();
                keyinfo.Id = jInfo.GetTokenString(KeyInfoJson.ID, "");
                keyinfo.Name = jInfo.GetTokenString(KeyInfoJson.NAME, "");
                keyinfo.Category = jInfo.GetTokenString(KeyInfoJson.CATEGORY, "");
                keyinfo.Group = jInfo.GetTokenString(KeyInfoJson.GROUP, "");

                // The display names sit in a nested object. If that object is missing, these four
                // fields keep the defaults of a new KeyInfosCacheTable.
                var getdisplay = jInfo.SelectToken(KeyInfoJson.DISPLAY);
                if (getdisplay != null)
                {
                    keyinfo.DisplayName = getdisplay.GetTokenString(KeyInfoJson.DISPLAY_NAME, "");
                    keyinfo.DisplayGroup = getdisplay.GetTokenString(KeyInfoJson.DISPLAY_GROUP, "");
                    keyinfo.DisplayCategory = getdisplay.GetTokenString(KeyInfoJson.DISPLAY_CATEGORY, "");
                    keyinfo.Description = getdisplay.GetTokenString(KeyInfoJson.DISPLAY_DESCRIPTION, "");
                }

                keyinfo.KeyIcon = jInfo.GetTokenString(KeyInfoJson.KEYICON, "");
                keyinfo.GroupIcon = jInfo.GetTokenString(KeyInfoJson.GROUPICON, "");
                keyinfo.CategoryIcon = jInfo.GetTokenString(KeyInfoJson.CATEGORYICON, "");
                keyinfo.ValueType = jInfo.GetTokenString(KeyInfoJson.VALUETYPE, "");
                keyinfo.KeyValueType = jInfo.GetTokenString(KeyInfoJson.KEYVALUETYPE, "");
                // A guest user always gets read-only keys, whatever the server sends. For any
                // other user the entry's READONLY flag is read, with true passed as the fallback
                // argument.
                if (VELSANIA.Core.Main.Security.Controller.SecurityAccessController.IsGuestUser())
                {
                    keyinfo.ReadOnly = true;
                }
                else
                {
                    keyinfo.ReadOnly = jInfo.GetTokenBool(KeyInfoJson.READONLY, true);
                }
                keyinfo.StepPoint = jInfo.GetTokenInt(KeyInfoJson.STEPPOINT);
                keyinfo.KeyOrder = jInfo.GetTokenInt(KeyInfoJson.ORDER);
                keyinfo.Advanced = jInfo.GetTokenBool(KeyInfoJson.ADVANCED);
                // Once any entry is advanced, the flag stays true. For example, entries that are
                // false, true, false give true.
                hasAdvancedKeyInfo = hasAdvancedKeyInfo || keyinfo.Advanced;

                // Line styling comes from an optional nested object, handled the same way as the
                // display object above.
                var gettingline = jInfo.SelectToken(KeyInfoJson.LINE);
                if (gettingline != null)
                {
                    keyinfo.LineStyle = gettingline.GetTokenString(KeyInfoJson.LINE_STYLE, "");
                    keyinfo.LineType = gettingline.GetTokenString(KeyInfoJson.LINE_TYPE, "");
                    keyinfo.LineColor = gettingline.GetTokenString(KeyInfoJson.LINE_COLOR, "");
                }

                result.Add(keyinfo);
            }

            return result;
        }

        /// <summary>
        /// Fills four results from one response, and every row is tagged with keyValueId. The
        /// settings, actions and infos outputs are created first, so they are non-null even when
        /// their JSON sections are absent. Infos come from the legends, actions from the actions
        /// array, and the returned list from the registrations array.
        /// </summary>
        public override List<RegistrationsCacheTable> ParseKeyValueRegistrations(WaHttpResponse response, string keyValueId, out RegistrationSettingsCacheTable settings, out List<RegistrationsActionsCacheTable> actions, out List<RegistrationsInfoCacheTable> infos)
        {
            List<RegistrationsCacheTable> result = new List<RegistrationsCacheTable>();
            settings = new RegistrationSettingsCacheTable();
            actions = new List<RegistrationsActionsCacheTable>();
            infos = new List<RegistrationsInfoCacheTable>();

            var json = response.ParseAsJsToken();
            settings.KeyValueGuid = keyValueId;
            settings.StartTime = json.GetTokenDateTime(RegistrationsJsonV2.START_TIME);
            string hasValue = json.GetTokenString(RegistrationsJsonV2.HAS_VALUE);
            // A missing or empty HAS_VALUE counts as true, and only an explicit value is read as a
            // boolean. For example, an absent key gives true and "false" gives false.
            settings.HasActionValue = string.IsNullOrEmpty(hasValue) || json.GetTokenBool(RegistrationsJsonV2.HAS_VALUE);

            var legends = json.SelectToken(RegistrationsJsonV2.LEGENDS);
            if (legends != null)
            {
                settings.Caption = legends.GetTokenString(RegistrationsJsonV2.LEGEND_CAPTION);
                settings.InfoHeadline = legends.GetTokenString(RegistrationsJsonV2.LEGEND_INFO_GROUP);

                settings.TopInfoSection = legends.GetTokenString(RegistrationsJsonV2.LEGEND_TOP);
                settings.BottomInfoSection = legends.GetTokenString(RegistrationsJsonV2.LEGEND_BOTTOM);

                // An info section needs a headline plus at least one of the top or bottom
                // headlines. A headline with top "" and bottom "Y" gives true, and an empty
                // headline gives false whatever the other two are.
                settings.HasInfoSection = !string.IsNullOrEmpty(settings.InfoHeadline) && (!string.IsNullOrEmpty(settings.TopInfoSection) || !string.IsNullOrEmpty(settings.BottomInfoSection));

                // Top legend items are added before bottom items, so the infos list holds every
                // Top row followed by every Bottom row, each marked with its Section.
                var topInfosArray = legends.SelectToken(RegistrationsJsonV2.LEGEND_TOP_ITEMS) as JArray;
                if (topInfosArray != null)
                {
                    foreach (var jInfo in topInfosArray)
                    {
                        var item = new RegistrationsInfoCacheTable
                        {
                            KeyValueGuid = keyValueId,
                            Section = RegistrationsInfoCacheTable.InfoSection.Top,
                            DisplayName = jInfo.GetTokenString(RegistrationsJsonV2.LEGEND_ITEM_DISPLAYNAME),
                            Value = jInfo.GetTokenString(RegistrationsJsonV2.LEGEND_ITEM_VALUE),
                            DisplayUnit = jInfo.GetTokenString(RegistrationsJsonV2.LEGEND_ITEM_DISPLAYUNIT)
                        };
                        infos.Add(item);
                    }
                }
                var bottomInfosArray = legends.SelectToken(RegistrationsJsonV2.LEGEND_BOTTOM_ITEMS) as JArray;
                if (bottomInfosArray != null)
                {
                    foreach (var jInfo in bottomInfosArray)
                    {
                        var item = new RegistrationsInfoCacheTable
                        {
                            KeyValueGuid = keyValueId,
                            Section = RegistrationsInfoCacheTable.InfoSection.Bottom,
                            DisplayName = jInfo.GetTokenString(RegistrationsJsonV2.LEGEND_ITEM_DISPLAYNAME),
                            Value = jInfo.GetTokenString(RegistrationsJsonV2.LEGEND_ITEM_VALUE),
                            DisplayUnit = jInfo.GetTokenString(RegistrationsJsonV2.LEGEND_ITEM_DISPLAYUNIT)
                        };
                        infos.Add(item);
                    }
                }
            }

            var actionsJsonArray = json.SelectToken(RegistrationsJsonV2.ACTIONS) as JArray;
            if (actionsJsonArray != null)
            {
                foreach (var jAction in actionsJsonArray)
                {
                    string maxValue = jAction.GetTokenString(RegistrationsJsonV2.ACTION_MAX);
                    // TryParse always overwrites this initializer. The fallback for a missing or
                    // non-numeric max therefore comes only from the branch below, which sets
                    // int.MaxValue.
                    long maxValueConvert = long.MaxValue;
                    if (!long.TryParse(maxValue, out maxValueConvert))
                    {
                        maxValueConvert = int.MaxValue;
                    }
                    var item = new RegistrationsActionsCacheTable
                    {
                        KeyValueGuid = keyValueId,
                        Action = jAction.GetTokenString(RegistrationsJsonV2.ACTION_NAME),
                        MinValue = jAction.GetTokenInt(RegistrationsJsonV2.ACTION_MIN),
                        MaxValue = maxValueConvert > int.MaxValue ? int.MaxValue : Convert.ToInt32(maxValueConvert)
                    };
                    actions.Add(item);
                }
            }

            var registrationsJsonArray = json.SelectToken(RegistrationsJsonV2.REGISTRATIONS) as JArray;
            if (registrationsJsonArray != null)
            {
                foreach (var jItem in registrationsJsonArray)
                {
                    DateTime time = jItem.GetTokenDateTime(RegistrationsJsonV2.REGISTRATION_TIME);
                    // The same JSON time is read through two helpers. Their difference in hours is
                    // kept as TimeDiff so that the outgoing serializer can add it back to Time.
                    DateTime ori_time = jItem.GetTokenOriDateTime(RegistrationsJsonV2.REGISTRATION_TIME);


                    var item = new RegistrationsCacheTable
                    {
                        KeyValueGuid = keyValueId,
                        Action = jItem.GetTokenString(RegistrationsJsonV2.REGISTRATION_ACTION),
                        Value = jItem.GetTokenInt(RegistrationsJsonV2.REGISTRATION_VALUE),
                        Time = jItem.GetTokenDateTime(RegistrationsJsonV2.REGISTRATION_TIME),
                        TimeDiff = (ori_time - time).TotalHours,
                        CanDelete = jItem.GetTokenBool(RegistrationsJsonV2.REGISTRATION_CAN_DELETE)
                    };
                    result.Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// Serializes one registration for sending. The time written is Time plus TimeDiff hours,
        /// so a Time of 08:00 with a TimeDiff of 2 is sent with hour 10.
        /// </summary>
        public override string ParseKeyValueRegistrations(RegistrationsCacheTable registration)
        {
            DateTime getTime = registration.Time.AddHours(registration.TimeDiff);
            JObject json = new JObject();
            json.Add(RegistrationsJsonV2.REGISTRATION_ACTION, registration.Action);
            json.Add(RegistrationsJsonV2.REGISTRATION_VALUE, registration.Value);
            // The fixed format has no zone or fraction part. The invariant culture keeps the
            // digits and separators the same on every device culture.
            json.Add(RegistrationsJsonV2.REGISTRATION_TIME, getTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
            // Outgoing registrations always carry candelete as true, whatever the CanDelete value
            // of the cached row.
            json.Add(RegistrationsJsonV2.REGISTRATION_CAN_DELETE, true);
            return json.ToString(Formatting.None);
        }
    }
}
