/*
 * Turns enum definitions from a JSON response into table rows: one EnumsTable per enum and one
 * EnumValuesTable per value, gathered in an EnumsContainer. The abstract EnumsDataParser hands out
 * a parser chosen from the API major version. EnumsDataParserV2 implements both entry points by
 * feeding each enum token to a shared Parse step. ParseAll expects an array under the root key,
 * while ParseSingle treats the whole response as one enum.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Main.Session.Model;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using VELSANIA.Core.ResourcesData.Parser.V2;
using VELSANIA.Core.Helpers;

namespace VELSANIA.Core.Main.Session.Parser
{
    public class EnumsContainer
    {
        public List<EnumsTable> EnumList { get; set; }

        public List<EnumValuesTable> EnumValueList { get; set; }

        /// <summary>
        /// Both lists start empty, so parsers can append without null checks, and a response with
        /// no enums yields an empty container.
        /// </summary>
        public EnumsContainer()
        {
            EnumList = new List<EnumsTable>();
            EnumValueList = new List<EnumValuesTable>();
        }
    }

    public abstract class EnumsDataParser : BaseDataParser
    {
        /// <summary>
        /// Builds a new parser on every read. Only major version 2 is handled, and any other
        /// version throws NotSupportedException.
        /// </summary>
        public static EnumsDataParser Instance
        {
            get
            {
                switch (CoreManager.Instance.VersionManager.APIVersion.Major)
                {
                    case 2:
                        return new EnumsDataParserV2();

                    default:
                        throw new NotSupportedException("Unsupported version: " + CoreManager.Instance.VersionManager.APIVersion.Major);
                }
            }
        }

        public EnumsDataParser()
        {
        }

        public virtual EnumsContainer ParseAll(WaHttpResponse response)
        {
            throw new NotImplementedException();
        }

        public virtual EnumsContainer ParseSingle(WaHttpResponse response)
        {
            throw new NotImplementedException();
        }
    }

    public class EnumsDataParserV2 : EnumsDataParser
    {
        public EnumsDataParserV2()
        {
        }

        public override EnumsContainer ParseAll(WaHttpResponse response)
        {
            var result = new EnumsContainer();
            var token = response.ParseAsJsToken();
            

            if (token != null) {
                // A missing or non-array root leaves the container empty rather than failing.
                var itemArray = token.SelectToken(EnumJson.ROOT) as JArray;
                if (itemArray != null)
                {                   
                    foreach (var item in itemArray)
                    {
                        Parse(result, item);
                    }
                }
            }

            return result;
        }

        public override EnumsContainer ParseSingle(WaHttpResponse response)
        {
            var result = new EnumsContainer();
            var token = response.ParseAsJsToken();

            if (token != null) {
                Parse(result, token);
            }

            return result;
        }

        private void Parse(EnumsContainer item, JToken token)
        {
            if (token != null)
            {
                var tableItem = new EnumsTable();
                tableItem.Id = token.SelectToken(EnumJson.ID).ToString();
                tableItem.Combinable = ((bool)token.SelectToken(EnumJson.COMBINABLE));
                item.EnumList.Add(tableItem);

                var valuesArray = token.SelectToken(EnumJson.VALUES) as JArray;
                foreach (var subItem in valuesArray)
                {
                    var valuesItem = new EnumValuesTable();
                    // Each value row is tied to its enum through Type, which holds the enum's Id.
                    // A value with missing fields still gets Value 0 and empty strings but keeps
                    // its owner.
                    valuesItem.Type = tableItem.Id;
                    valuesItem.Value = subItem.GetTokenInt(EnumJson.VALUES_VALUE, 0);
                    valuesItem.DisplayName = subItem.GetTokenString(EnumJson.VALUES_DISPLAYNAME, "");
                    valuesItem.Description = subItem.GetTokenString(EnumJson.VALUES_DESCRIPTION, "");
                    item.EnumValueList.Add(valuesItem);
                }
            }
        }
    }
}
