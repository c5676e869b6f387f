/*
 * Parses version 1 server responses, where the JSON root is an array with one object per location
 * and key info. ParseKeyValues turns each object into a key-value cache row. ParseHistory expands
 * each object's parallel Values and TimeStamps arrays into one history row per sample, and fills
 * in precision from the data when the server does not send it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Common.Util;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Helpers;
using VELSANIA.Plugins.History.Core.Model;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Plugins.History.Core.Parser
{
    public class HistoryDataParserV1 : HistoryDataParser
    {
        public HistoryDataParserV1()
        {
        }

        public override List<HistoryKeyValuesCacheTable> ParseKeyValues(WaHttpResponse response)
        {
            List<HistoryKeyValuesCacheTable> list = new List<HistoryKeyValuesCacheTable>();

            // An empty array gives an empty list. Fields that are missing inside an element
            // default to "".
            var jsonArray = response.ParseAsJsArray();
            if (jsonArray.Count > 0)
            {
                foreach (JToken token in jsonArray)
                {
                    var locationId = token.GetTokenString("Location", "");
                    var keyInfoToken = token.SelectToken("Keyinfo");
                    var category = keyInfoToken.GetTokenString("Category", "");
                    var name = keyInfoToken.GetTokenString("Name", "");

                    var keyValues = new HistoryKeyValuesCacheTable();
                    keyValues.LocationId = locationId;
                    keyValues.KeyInfoCategory = category;
                    keyValues.KeyInfoName = name;
                    // The Guid is the category and name joined by a slash, so Category "Temp" and
                    // Name "Air" give "Temp/Air".
                    keyValues.Guid = string.Format("{0}/{1}", category, name);

                    list.Add(keyValues);
                }
            }

            return list;
        }


        public override List<HistoryCacheTable> ParseHistory(WaHttpResponse response)
        {
            List<HistoryCacheTable> list = new List<HistoryCacheTable>();

            var jsonArray = response.ParseAsJsArray();
            if (jsonArray.Count > 0)
            {
                foreach (JToken token in jsonArray)
                {
                    var locationId = token.GetTokenString("Location", "");
                    var keyInfoToken = token.SelectToken("Keyinfo");
                    var category = keyInfoToken.GetTokenString("Category", "");
                    var name = keyInfoToken.GetTokenString("Name", "");
                    // The unit is trimmed, so " °C " is stored as "°C".
                    var unit = keyInfoToken.GetTokenString("Unit", "").Trim();

                    var lineToken = keyInfoToken.SelectToken("Line");
                    var color = lineToken.GetTokenString("Color", "");
                    var lineType = lineToken.GetTokenString("Type", "");

                    // -1 marks that no precision was sent, and this triggers the inference step
                    // after the rows are built.
                    var precisionValue = keyInfoToken.GetTokenInt("Precision", -1);

                    var valuesToken = token.SelectToken("Values");
                    // An object with an empty Values array adds no rows and skips the precision
                    // step.
                    if (valuesToken.Count() > 0)
                    {
                        JToken[] values = token.SelectToken("Values").ToArray();
                        JToken[] timeStamps = token.SelectToken("TimeStamps").ToArray();
                        var count = values.Count();
                        D.Assert(count == timeStamps.Count()); // Both has same number of elements, else there is an error

                        for (int i = 0; i < count; i++)
                        {
                            var doubleValue = 0.0;
                            // Parses with the current culture. A value that cannot be parsed
                            // becomes 0. It is then stored as text, again formatted in the current
                            // culture.
                            double.TryParse(values[i].ToString(), out doubleValue);

                            // Values and timestamps are paired by index. DateTime.Parse throws on
                            // a timestamp it cannot read, and this aborts the whole parse.
                            list.Add(new HistoryCacheTable(
                                locationId,
                                category,
                                name,
                                doubleValue.ToString(),
                                DateTime.Parse(timeStamps[i].ToString()),
                                color,
                                unit,
                                precisionValue,
                                null,
                                lineType));
                        }

                        // Now we have value, determine the precision from data
                        if (precisionValue == -1)
                        {
                            var separators = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray();
                            // The list holds rows from every object parsed so far, so the maximum
                            // and the assignment below also cover rows from earlier locations. For
                            // example, rows showing 1.5 and 2.25 give the largest result
                            // GetPrecision returns for them, and every row gets that value.
                            precisionValue = list.Max(i => i.GetPrecision(separators));
                            list.ForEach(i => { i.Precision = precisionValue; });
                        }
                        D.LogC("New history: " + list.Count().ToString());
                    }
                }
            }

            return list;
        }
    }
}
