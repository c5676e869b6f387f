/*
 * Maps each element of the camera array under the ROOT key to a CamerasCacheTable row, in array
 * order, using a name, location id, description and URI.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Helpers;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Parser.V2;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Parser
{
    public class CameraDataParserV2 : CameraDataParser
    {
        public CameraDataParserV2()
            : base()
        { }

        public override List<CamerasCacheTable> ParseCameras(WaHttpResponse response)
        {
            var cameras = new List<CamerasCacheTable>();

            JToken jRoot = response.ParseAsJsToken();
            // Nothing is caught here, so a missing or non-array ROOT makes the foreach throw to
            // the caller.
            JArray jItem = jRoot.SelectToken(CameraJsonV2.ROOT) as JArray; //List of locations

            foreach (JToken elem in jItem)
            {

                // A missing field becomes an empty string, so every camera is kept even if
                // incomplete.
                var camera = new CamerasCacheTable()
                {
                    Name = elem.GetTokenString(CameraJsonV2.NAME, ""),
                    LocationId = elem.GetTokenString(CameraJsonV2.LOCATION, ""),
                    Description = elem.GetTokenString(CameraJsonV2.DESCRIPTION, ""),
                    Uri = elem.GetTokenString(CameraJsonV2.URI, "")
                };

                cameras.Add(camera);
            }

            return cameras;
        }
    }
}
