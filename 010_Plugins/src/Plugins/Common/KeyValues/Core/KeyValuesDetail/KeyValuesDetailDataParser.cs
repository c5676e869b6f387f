using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Core.ResourcesData.Parser.V2;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Parser
{
    /// <summary>
    /// Parses the key values of locations (Location KV plugin 2.x) for the detail screens' cache.
    /// </summary>
    public class KeyValuesDetailDataParser : BaseDataParser
    {
        const double MIN_FLOAT_VALUE = -1.1E20;
        const double MAX_FLOAT_VALUE = 1.1E20;

        public List<KeyValuesDetailCacheTable> ParseKeyValues(WaHttpResponse response)
        {
            var list = new List<KeyValuesDetailCacheTable>();
            var units = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<UnitsTable>();

            foreach (var item in (JArray)response.ParseAsJsToken().SelectToken(KeyValueJson.ROOT))
            {
                var keyValue = new KeyValuesDetailCacheTable
                {
                    Guid = item.GetTokenString(KeyValueJson.ID),
                    LocationGuid = item.GetTokenString(KeyValueJson.RELATED_TO).Split('/').Last(),
                    KeyInfo = string.Join("/", item.GetTokenString(KeyValueJson.KEYINFO).Split('/').Reverse().Take(2).Reverse()),
                    TimeStamp = DateTime.Parse(item.GetTokenString(KeyValueJson.TIMESTAMP), CultureInfo.InvariantCulture),
                    Description = item.GetTokenString(KeyValueJson.DESCRIPTION),
                    Icon = item.GetTokenString(KeyValueJson.ICON),
                    Color = item.GetTokenString(KeyValueJson.COLOR),
                    HasRegistrations = !string.IsNullOrEmpty(item.GetTokenString(KeyValueJson.REGISTRATIONS)),
                    Unit = string.Empty,
                    Min = double.MinValue,
                    Max = double.MaxValue
                };

                var actual = item.SelectToken(KeyValueJson.ACTUAL);
                if (actual != null)
                {
                    keyValue.Value = actual.GetTokenString(KeyValueJson.ACTUAL_DISPLAY);
                    keyValue.Precision = Math.Max(0, actual.GetTokenInt(KeyValueJson.ACTUAL_PRECISION));
                    var unit = units.FirstOrDefault(u => u.Id == actual.GetTokenString(KeyValueJson.ACTUAL_UNIT).Split('/').Last());
                    if (unit != null)
                    {
                        keyValue.Unit = unit.Symbol;
                        keyValue.UnitId = unit.Id;
                        keyValue.UnitDirection = unit.Direction;
                    }
                }

                // A range the server marks as unlimited is no range
                double min, max;
                if (double.TryParse(item.GetTokenString(KeyValueJson.MIN), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out min)
                    && double.TryParse(item.GetTokenString(KeyValueJson.MAX), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out max))
                {
                    keyValue.Min = min;
                    keyValue.Max = max;
                    keyValue.HasMinMax = keyValue.Precision == 0 ? min > int.MinValue && max < int.MaxValue
                                                                 : min > MIN_FLOAT_VALUE && max < MAX_FLOAT_VALUE;
                }
                list.Add(keyValue);
            }
            return list;
        }
    }
}
