/*
 * Reads a response's objects array into SimpleObjectData items, in array order, each holding an
 * id, location, origin, caption, description and icon. SimpleObjectJson supplies the property
 * names. Unlike the RichedObjectDataParser methods, ParseSimpleObject catches nothing. A malformed
 * response, or a missing objects array (the as cast yields null and the foreach throws), raises an
 * exception to the caller instead of returning an empty list.
 */
using System.Collections.Generic;


using Common.Util;
using Common.Helper;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.ResourcesData.Controller;

using Newtonsoft.Json.Linq;

namespace VELSANIA.Core.ResourcesData.Parser.V2
{
    public class SimpleObjectDataParser : BaseDataParser
    {
        public SimpleObjectDataParser() { }

        public List<SimpleObjectData> ParseSimpleObject(WaHttpResponse response)
        {
            var list = new List<SimpleObjectData>();

            var jRoot = response.ParseAsJsToken();

            var jRootArray = jRoot.SelectToken(SimpleObjectJson.ROOT) as JArray;

            foreach (var jItemToken in jRootArray)
            {
                var item = new SimpleObjectData();

                item.Id = jItemToken.GetTokenString(SimpleObjectJson.ID);
                item.LocationId = jItemToken.GetTokenString(SimpleObjectJson.LOCATION);
                item.Origin = jItemToken.GetTokenString(SimpleObjectJson.ORIGIN);
                item.Caption = jItemToken.GetTokenString(SimpleObjectJson.CAPTION);
                item.Description = jItemToken.GetTokenString(SimpleObjectJson.DESCRIPTION);
                item.Icon = jItemToken.GetTokenString(SimpleObjectJson.ICON);

                list.Add(item);
            }

            return list;
        }
    }

    /// <summary>
    /// Property names read by ParseSimpleObject; ROOT and the id, origin and location names share
    /// their text with RichedObjectJson but are separate fields.
    /// </summary>
    public class SimpleObjectJson
    {
        public static readonly string ROOT = "objects";
        public static readonly string ID = "id";
        public static readonly string ORIGIN = "origin";
        public static readonly string LOCATION = "location";
        public static readonly string CAPTION = "caption";
        public static readonly string DESCRIPTION = "description";
        public static readonly string ICON = "icon";
    }
}
