/*
 * Holds JSON property names as static strings for object responses. ROOT, ID, ORIGIN, LOCATION,
 * VALID and PROCESS_TIME carry the same text as the matching fields of RichedObjectJson, but they
 * are separate fields, so editing one set does not change the other.
 */
using Common.Util;
using Common.Helper;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.ResourcesData.Controller;

using Newtonsoft.Json.Linq;


namespace VELSANIA.Core.ResourcesData.Parser.V2
{
    public class FlatObjectJson
    {
        public static readonly string PROCESS_TIME = "processtime";

        public static readonly string ROOT = "objects";
        public static readonly string ID = "id";
        public static readonly string ORIGIN = "origin";
        public static readonly string LOCATION = "location";
        public static readonly string VALID = "valid";
        public static readonly string COUNT = "count";
        public static readonly string TOTAL = "total";
        public static readonly string PAGE = "page";
        public static readonly string PAGECOUNT = "pagecount";                
    }
}
