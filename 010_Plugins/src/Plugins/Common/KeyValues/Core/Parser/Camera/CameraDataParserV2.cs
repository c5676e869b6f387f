/*
 * Parses the version-2 camera response, where the cameras are an array under CameraJsonV2.ROOT
 * rather than a top-level array. Each entry becomes one CamerasCacheTable, including Id, Origin
 * and IsLocal, which the version-1 parser does not fill.
 */
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Helpers;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;


namespace VELSANIA.Plugins.Common.KeyValues.Core.Parser
{
    public class CameraDataParserV2 : CameraDataParser
    {
        public override List<CamerasCacheTable> ParseCameras(WaHttpResponse response)
        {
            List<CamerasCacheTable> result = new List<CamerasCacheTable>();
            var json = response.ParseAsJsToken();
            // When ROOT is absent, the loop is skipped and an empty list is returned. There is no
            // try/catch, so errors from parsing the response reach the caller.
            var cameras = json.SelectToken(V2.CameraJsonV2.ROOT);
            if (cameras != null)
            {
                foreach (var item in cameras)
                {
                    var cc = new CamerasCacheTable()
                    {
                        Id = item.GetTokenString(V2.CameraJsonV2.ID),
                        Origin = item.GetTokenString(V2.CameraJsonV2.ORIGIN),
                        Name = item.GetTokenString(V2.CameraJsonV2.NAME),
                        LocationId = item.GetTokenString(V2.CameraJsonV2.LOCATION),
                        Description = item.GetTokenString(V2.CameraJsonV2.DESCRIPTION),
                        IsLocal = item.GetTokenBool(V2.CameraJsonV2.IS_LOCAL),
                        Uri = item.GetTokenString(V2.CameraJsonV2.URI)
                    };
                    result.Add(cc);
                }
            }
            return result;
        }
    }
}
