/*
 * Turns a version 2 key-values response into key-value records enriched with locally stored unit
 * data. The response root holds an array under KeyValueJson.ROOT. For each element, ParseKeyValues
 * copies the value fields, range and precision, ParseRegistrations sets the registrations flag,
 * and CheckUnit replaces the unit with its symbol from UnitsTable. The units table is read once
 * per response and shared by all elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.ResourcesData.Parser.V2;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Plugins.Broiler.Core.Model;
using Newtonsoft.Json.Linq;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Broiler.Core.Parser
{
    public class BroilerDataParserV2 : BroilerDataParser
    {
        /// <summary>
        /// These are the bounds for non-integer values: a range reaching beyond them is treated as
        /// having no real limits.
        /// </summary>
        const string MIN_FLOAT_VALUE = "-1.1E20";
        const string MAX_FLOAT_VALUE = "1.1E20";

        public BroilerDataParserV2()
        {
        }
        
        public override List<T> ParseKeyValues<T>(WaHttpResponse response)
        {
            List<T> list = new List<T>();
            JToken root = response.ParseAsJsToken();
            JArray ROOT = root.SelectToken(KeyValueJson.ROOT) as JArray;
            List<UnitsTable> units = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<UnitsTable>();

            foreach (var item in ROOT)
            {
                var keyValue = new T();
                ParseKeyValues(item, keyValue);
                ParseRegistrations(item, keyValue);
                CheckUnit(keyValue, units);
                list.Add(keyValue);
            }
            return list;
        }

        private void ParseKeyValues(JToken jt, IKeyValues keyValue)
        {
            string Id = jt.GetTokenString(KeyValueJson.ID);
            string RelatedTo = jt.GetTokenString(KeyValueJson.RELATED_TO);
            string TimeStamp = jt.GetTokenString(KeyValueJson.TIMESTAMP);
            string Description = jt.GetTokenString(KeyValueJson.DESCRIPTION);
            string Icon = jt.GetTokenString(KeyValueJson.ICON);
            string Color = jt.GetTokenString(KeyValueJson.COLOR);

            string Value = string.Empty;
            string Unit = string.Empty;
            string UnitFull = string.Empty;

            int Precision = 0;

            // Without an actual object, the value and unit stay empty and the precision stays 0; a
            // negative precision is clamped to 0.
            var actual = jt.SelectToken(KeyValueJson.ACTUAL);
            if (actual != null)
            {
                Value = actual.GetTokenString(KeyValueJson.ACTUAL_DISPLAY);
                Unit = actual.GetTokenString(KeyValueJson.ACTUAL_UNIT);
                Precision = actual.GetTokenInt(KeyValueJson.ACTUAL_PRECISION);
                if (Precision < 0)
                {
                    Precision = 0;
                }
            }

            string KeyInfo = string.Empty;
            string KeyInfoTmp = jt.GetTokenString(KeyValueJson.KEYINFO);
            var KeyInfoSplit = KeyInfoTmp.Split('/');

            // Only the last two path segments are kept, so "a/b/c/d" gives "c/d", and a string
            // without '/' leaves KeyInfo empty.
            if (KeyInfoSplit.Length >= 2)
            {
                KeyInfo = KeyInfoSplit[KeyInfoSplit.Length - 2] + "/" + KeyInfoSplit[KeyInfoSplit.Length - 1];
            }

            // The full unit path goes to Unit and its last segment to UnitId, so "x/y" gives Unit
            // "x/y" and UnitId "y"; CheckUnit later resolves that segment.
            UnitFull = Unit;
            var UnitSplit = Unit.Split('/');
            if (UnitSplit.Length > 0)
                Unit = UnitSplit.Last();
            else
                Unit = string.Empty;

            // The location id is the last segment of the related-to path, so "p/q" gives "q".
            var ParentSplit = RelatedTo.Split('/');
            if (ParentSplit.Length > 0)
                keyValue.LocationGuid = ParentSplit[ParentSplit.Length - 1];

            var Min = jt.GetTokenString(KeyValueJson.MIN);
            var Max = jt.GetTokenString(KeyValueJson.MAX);
            bool HasMinMax = false;

            double valueMax, valueMin;
            // If either bound is missing, Min and Max stay at double.MinValue and double.MaxValue
            // and HasMinMax stays false. A bound that fails to parse becomes 0, because TryParse
            // sets its output to 0 on failure.
            double min = double.MinValue;
            double max = double.MaxValue;
            if (!string.IsNullOrEmpty(Min) && !string.IsNullOrEmpty(Max))
            {
                double.TryParse(Min, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out min);
                double.TryParse(Max, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out max);
                double.TryParse(MAX_FLOAT_VALUE, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out valueMax);
                double.TryParse(MIN_FLOAT_VALUE, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out valueMin);

                // Integer values (precision 0) use the Int32 range as the no-limit marker, and
                // other values use the 1.1E20 bounds. With precision 0, min 0 and max 100 give
                // HasMinMax true, while max 2147483647 gives false. With precision 2, max 1.1E20
                // gives false.
                if (Precision == 0)
                {
                    if (min <= Int32.MinValue || max >= Int32.MaxValue)
                    {
                        HasMinMax = false;
                    }
                    else
                    {
                        HasMinMax = true;
                    }
                }
                else
                {
                    if (min <= valueMin || max >= valueMax)
                    {
                        HasMinMax = false;
                    }
                    else
                    {
                        HasMinMax = true;
                    }
                }
            }

            keyValue.Min = min;
            keyValue.Max = max;
            keyValue.HasMinMax = HasMinMax;
            keyValue.Precision = Precision;
            keyValue.KeyInfo = KeyInfo; 
            keyValue.Value = Value;
            // The timestamp is parsed with the invariant culture, and an unparseable value throws
            // FormatException.
            keyValue.TimeStamp = System.DateTime.Parse(TimeStamp, CultureInfo.InvariantCulture);
            keyValue.Description = Description;
            keyValue.Icon = Icon;
            keyValue.Color = Color;
            keyValue.Unit = UnitFull;
            keyValue.UnitId = Unit;
            keyValue.Guid = Id;
        }

        private void ParseRegistrations(JToken jt, IRegistrationKv keyValue)
        {
            // Only presence matters: any non-empty registrations token sets HasRegistrations, and
            // its content is not read.
            string registratons = jt.GetTokenString(KeyValueJson.REGISTRATIONS);

            bool hasRegistrations = !string.IsNullOrEmpty(registratons);

            keyValue.HasRegistrations = hasRegistrations;
        }

        /// <summary>
        /// With an empty UnitId nothing changes. Otherwise, the first UnitsTable row whose Id
        /// equals UnitId supplies the display symbol and direction. When no row matches, both Unit
        /// and UnitId are cleared, so no unit is shown.
        /// </summary>
        private void CheckUnit(IKeyValues keyValue, List<UnitsTable> units)
        {
            if (!string.IsNullOrEmpty(keyValue.UnitId))
            {
                var unit = units.FirstOrDefault(i => i.Id == keyValue.UnitId);

                if (unit != null)
                {
                    keyValue.Unit = unit.Symbol;
                    keyValue.UnitDirection = unit.Direction;
                }
                else
                {
                    keyValue.Unit = string.Empty;
                    keyValue.UnitId = string.Empty;
                }
            }
        }
    }
}
