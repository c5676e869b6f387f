/*
 * Key names for the version-2 camera JSON. ROOT names the array of camera entries, and
 * CameraDataParserV2 reads each entry's fields through the other constants.
 */
namespace VELSANIA.Plugins.Common.KeyValues.Core.Parser.V2
{
    public class CameraJsonV2
    {
        public static readonly string ROOT = "items";
        public static readonly string ID = "id";
        public static readonly string ORIGIN = "origin";
        public static readonly string NAME = "name";
        public static readonly string LOCATION = "location";
        public static readonly string DESCRIPTION = "description";
        public static readonly string IS_LOCAL = "islocal";
        public static readonly string URI = "uri";
    }
}
