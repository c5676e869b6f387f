/*
 * Parses version 2 server responses, where key infos, locations and units appear as
 * slash-separated paths. ParseKeyValues reads the array under the key-values root and records each
 * entry's location, category, name, id and an optional valid min/max range. ParseHistory reads one
 * object of values and timestamps for a single key info. It resolves the unit symbol and line
 * style from the UnitsTable and KeyInfosCacheTable rows held in the server database, and builds
 * one history row per sample.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Common.Util;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Core.ResourcesData.Parser.V2;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.History.Core.Model;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Plugins.History.Core.Parser
{
    public class HistoryDataParserV2 : HistoryDataParser
    {
        /// <summary>
        /// These are the range limits for non-integer key values. A min or max at or beyond these
        /// limits counts as having no range.
        /// </summary>
        private const string MIN_FLOAT_VALUE = "-1.1E20";
        private const string MAX_FLOAT_VALUE = "1.1E20";

        public HistoryDataParserV2()
        {
        }

        public override List<HistoryKeyValuesCacheTable> ParseKeyValues(WaHttpResponse response)
        {
            List<HistoryKeyValuesCacheTable> list = new List<HistoryKeyValuesCacheTable>();
            var json = response.ParseAsJsToken();
            var values = json.SelectToken(KeyValueJson.ROOT) as JArray;

            foreach (var value in values)
            {
                var relatedTo = value.GetTokenString(KeyValueJson.RELATED_TO, "");
                var keyInfoId = value.GetTokenString(KeyValueJson.KEYINFO, "");
                var minStr = value.GetTokenString(KeyValueJson.MIN, "");
                var maxStr = value.GetTokenString(KeyValueJson.MAX, "");
                // Stays 0 when there is no Actual object, so the entry is then checked against the
                // integer limits.
                var actualPrecision = 0;

                var actualToken = value.SelectToken(KeyValueJson.ACTUAL);
                if (actualToken != null)
                {
                    actualPrecision = actualToken.GetTokenInt(KeyValueJson.ACTUAL_PRECISION, 0);
                }

                // These sentinels remain when either string is empty, and HasMinMax then stays
                // false.
                double min = Double.MinValue;
                double max = Double.MaxValue;
                var hasMinMax = false;

                if (!string.IsNullOrEmpty(minStr) && !string.IsNullOrEmpty(maxStr))
                {
                    // Parsing uses the invariant culture with thousands separators allowed, so
                    // "1,000.5" reads as 1000.5. Text that cannot be parsed sets the bound to 0.
                    double.TryParse(minStr, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out min);
                    double.TryParse(maxStr, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out max);
                    double maxDouble, minDouble;

                    double.TryParse(MAX_FLOAT_VALUE, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out maxDouble);
                    double.TryParse(MIN_FLOAT_VALUE, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out minDouble);

                    if (actualPrecision == 0)
                    {
                        // With precision 0 the int range is the limit. Min "0" and max "100" give
                        // true, while max "2147483647" gives false.
                        hasMinMax = !(min <= int.MinValue || max >= int.MaxValue);
                    }
                    else
                    {
                        hasMinMax = !(min <= minDouble || max >= maxDouble);
                    }
                }

                var keyValue = new HistoryKeyValuesCacheTable();

                // Set locationId
                var locationToken = relatedTo.Split('/');
                if(locationToken.Length > 0)
                {
                    // The location is the last path segment, so "sites/7/locations/42" gives "42".
                    keyValue.LocationId = locationToken[locationToken.Length-1];
                }

                // Set Category and name
                var nameToken = keyInfoId.Split('/');
                // With fewer than two segments the category and name are left unset.
                // "keyinfos/Temp/Air" gives category "Temp" and name "Air".
                if(nameToken.Length >= 2)
                {
                    keyValue.KeyInfoCategory = nameToken[nameToken.Length-2];
                    keyValue.KeyInfoName = nameToken[nameToken.Length-1];
                }

                // Unlike V1, the Guid comes from the server's ID field and not from the category
                // and name.
                keyValue.Guid = value.GetTokenString(KeyValueJson.ID, "");
                keyValue.Min = min;
                keyValue.Max = max;
                keyValue.HasMinMax = hasMinMax;

                list.Add(keyValue);
            }

            return list;
        }

        public override List<HistoryCacheTable> ParseHistory(WaHttpResponse response)
        {
            List<HistoryCacheTable> list = new List<HistoryCacheTable>();

            // Both tables are read in full before parsing, and they are needed to resolve the unit
            // symbol and the line style.
            var keyInfos = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<KeyInfosCacheTable>();
            var units = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<UnitsTable>();

            // The V2 history response is a single object for one location and key info, not an
            // array.
            JToken valuesObject = response.ParseAsJsToken();
            var relatedToId = valuesObject.GetTokenString(KeyValueJson.RELATED_TO, "");
            var keyInfoId = valuesObject.GetTokenString(KeyValueJson.KEYINFO, "");
            var unit = valuesObject.GetTokenString(KeyValueJson.HISTORY_UNIT, "");
            var precisionValue = valuesObject.GetTokenInt(KeyValueJson.HISTORY_PRECISION, -1);

            var tokens = unit.Split('/');
            if (tokens.Length > 0)
            {
                // Only the last segment of the unit path is looked up, and an unknown id gives an
                // empty unit.
                unit = CheckUnit(tokens.Last(), units);
            }
            else
            {
                unit = string.Empty;
            }

            var valuesToken = valuesObject.SelectToken(KeyValueJson.HISTORY_VALUES);
            // When there are no values, the result is an empty list.
            if (valuesToken.Count() > 0)
            {
                // Split name to get category and name
                string keyInfoCategory = string.Empty;
                string keyInfoName = string.Empty;
                var nameToken = keyInfoId.Split('/');
                if (nameToken.Length >= 2)
                {
                    keyInfoCategory = nameToken[nameToken.Length-2];
                    keyInfoName = nameToken[nameToken.Length-1];
                }

                // Check location.
                string locationId = string.Empty;
                var locationToken = relatedToId.Split('/');
                if (locationToken.Length > 0)
                {
                    locationId = locationToken[locationToken.Length-1];
                }

                // First throws InvalidOperationException when no cached key info has this category
                // and name, so the key info must already be stored in the server database.
                var keyInfo = keyInfos.First(i => i.Category == keyInfoCategory && i.Name == keyInfoName);

                string color = keyInfo.LineColor;
                string lineType = keyInfo.LineType;

                JToken[] values = valuesObject.SelectToken(KeyValueJson.HISTORY_VALUES).ToArray();
                JToken[] timeStamps = valuesObject.SelectToken(KeyValueJson.HISTORY_TIMESTAMPS).ToArray();
                var count = values.Count();
                D.Assert(count == timeStamps.Count());// Both has same number of elements, else there is an error

                for (int i = 0; i < count; i++)
                {
                    var doubleValue = 0.0;
                    double.TryParse(values[i].ToString(), out doubleValue);

                    // Values are parsed in the current culture and default to 0, and timestamps
                    // are parsed with DateTime.Parse, the same as in V1.
                    list.Add(new HistoryCacheTable(
                        locationId,
                        keyInfoCategory,
                        keyInfoName,
                        doubleValue.ToString(),
                        DateTime.Parse(timeStamps[i].ToString()),
                        color,
                        unit,
                        precisionValue,
                        null,
                        lineType));
                }

                if (precisionValue == -1)
                {
                    var separators = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray();
                    // Precision is inferred only over this response's rows, because the list
                    // covers a single key info and location.
                    precisionValue = list.Max(i => i.GetPrecision(separators));
                    list.ForEach(i => { i.Precision = precisionValue; });
                }
            }

            return list;
        }

        /// <summary>
        /// Maps a unit id to its symbol. An empty id, or an id with no matching row, returns an
        /// empty string.
        /// </summary>
        private string CheckUnit(string unitId, List<UnitsTable> units)
        {
            if (!string.IsNullOrEmpty(unitId))
            {
                var unitValue = units.FirstOrDefault(i => i.Id == unitId);
                if (unitValue != null)
                {
                    return unitValue.Symbol;
                }
            }

            return string.Empty;
        }
    }
}
