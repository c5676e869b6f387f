/*
 * Turns a version 1 key-values response, a JSON array of objects, into a list of key-value
 * records. Each element's fields are copied across, the key info is built from the nested Keyinfo
 * object, and the unit is appended to the value text.
 */
using System.Collections.Generic;
using System.Globalization;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Plugins.Broiler.Core.Model;
using Newtonsoft.Json.Linq;
using VELSANIA.Core.Helpers;

namespace VELSANIA.Plugins.Broiler.Core.Parser
{
    public class BroilerDataParserV1 : BroilerDataParser
    {
        public BroilerDataParserV1()
        {
        }

        public override List<T> ParseKeyValues<T>(WaHttpResponse response)  
        {
            List<T> list = new List<T>();
            JArray ROOT = response.ParseAsJsArray();
            // An empty array produces an empty list.
            if (ROOT.Count > 0)
            {
                foreach (var item in ROOT)
                {
                    string Location = item.GetTokenString("Location");
                    string Value = item.GetTokenString("Value");
                    string TimeStamp = item.GetTokenString("TimeStamp");
                    string Description = item.GetTokenString("Description");
                    string Icon = item.GetTokenString("Icon");
                    string Color = item.GetTokenString("Color");
                    var keyInfoObj = item.SelectToken("Keyinfo");
                    // Category "A" and Name "B" give KeyInfo "A/B". That same string is also used
                    // as the record's Guid.
                    string KeyInfo = keyInfoObj.GetTokenString("Category") + "/" + keyInfoObj.GetTokenString("Name");
                    string Unit = keyInfoObj.GetTokenString("Unit").Trim();

                    var keyValue = new T();
                    keyValue.LocationGuid = Location;
                    keyValue.KeyInfo = KeyInfo;
                    // The unit is kept both appended to the value and on its own. Value "21.5"
                    // with unit "kg" becomes "21.5 kg", and with an empty unit the trailing space
                    // is trimmed, leaving "21.5".
                    keyValue.Value = string.Format("{0} {1}", Value, Unit).Trim();
                    // An unparseable timestamp makes DateTime.Parse throw FormatException, which
                    // aborts the whole list.
                    keyValue.TimeStamp = System.DateTime.Parse(TimeStamp, CultureInfo.InvariantCulture);
                    keyValue.Description = Description;
                    keyValue.Icon = Icon;
                    keyValue.Color = Color;
                    keyValue.Unit = Unit;
                    keyValue.Guid = keyValue.KeyInfo;

                    list.Add(keyValue);
                }
            }
            return list;
        }
    }
}
