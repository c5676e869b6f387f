/*
 * Parser for version 1 of the key-value plugin. It reads a JSON array of key infos into
 * KeyInfosCacheTable rows in array order. All rows are marked read-only and get their 0-based
 * position as KeyOrder. The out flag reports whether any item is marked Advanced.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Plugins;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using Common.Helper;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Parser
{
    public class KeyValueDataParserV1 : KeyValueDataParser
    {
        public KeyValueDataParserV1()
            : base()
        {
        }

        public override List<KeyInfosCacheTable> ParseKeyInfos(WaHttpResponse response, out bool hasAdvancedKeyInfo)
        {
            List<KeyInfosCacheTable> bCol = new List<KeyInfosCacheTable>(); //non categorial KeyInfos
            // Set before parsing, so an empty array still leaves it false.
            hasAdvancedKeyInfo = false;
            JArray jArray = response.ParseAsJsArray();
            // An empty array returns an empty list.
            if (jArray.Count > 0)
            {
                var index = 0;
                foreach (var item in jArray)
                {
                    KeyInfosCacheTable infos = new KeyInfosCacheTable();

                    string name = item.GetTokenString("Name", "");
                    infos.Name = name; //without category name. For temperature kv, name is Air 
                    infos.Category = item.GetTokenString("Category", "");
                    infos.Id = infos.Category + "/" + infos.Name; //Id=Temperature/Air
                    infos.DisplayName = item.GetTokenString("DisplayName", ""); //Category/DisplayName=Temperatur/Luft
                    infos.DisplayGroup = item.GetTokenString("DisplayGroup", ""); // -->Group 
                    // Group is copied from DisplayGroup, so both hold the same text.
                    infos.Group = infos.DisplayGroup;
                    infos.DisplayCategory = item.GetTokenString("DisplayCategory", "");
                    infos.Description = item.GetTokenString("Description", "");
                    infos.KeyValueType = item.GetTokenString("ValueType", ""); //Example: KeyValueTypes.Temperature

                    #region advanced
                    infos.Advanced = item.GetTokenBool("Advanced", false); //<-- Advanced flag from MMS
                    // The flag is ORed, so one advanced item is enough to make it true.
                    hasAdvancedKeyInfo = hasAdvancedKeyInfo || infos.Advanced;
                    #endregion

                    #region LineStyle
                    // When there is no "Line" object, the three line fields keep their defaults.
                    JToken jLineStyle = item.SelectToken("Line");
                    if (jLineStyle != null)
                    {
                        infos.LineStyle = jLineStyle.GetTokenString("Draw", "");
                        infos.LineType = jLineStyle.GetTokenString("Type", "");
                        infos.LineColor = jLineStyle.GetTokenString("Color", "");
                    }
                    #endregion

                    // Every V1 key info is read-only.
                    infos.ReadOnly = true; 
                    //Key position
                    infos.KeyOrder = index;

                    bCol.Add(infos);
                    // One step per item, so with three items KeyOrder runs 0, 1, 2.
                    index++;
                }
            }
            return bCol;
        }
    }
}
