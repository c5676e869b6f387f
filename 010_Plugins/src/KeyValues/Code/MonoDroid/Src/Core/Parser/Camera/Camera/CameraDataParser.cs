/*
 * Picks and runs the camera-list parser that matches the server's camera plugin version. Instance
 * reads the plugin's major version on every access and returns a new parser each time: V1 for
 * major 1, V2 for major 2, and a NotSupportedException naming the version for any other major.
 * Callers then pass the HTTP response to ParseCameras and get back a list of CamerasCacheTable
 * rows.
 */
using VELSANIA.Core;
using static VELSANIA.Core.VersionManager;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using System;
using System.Collections.Generic;
using Common.Util;
using VELSANIA.Core.Helpers;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Parser
{
    public abstract class CameraDataParser : BaseDataParser
    {
        public static CameraDataParser Instance
        {
            get
            {
                var version = CoreManager.Instance.VersionManager.GetServerPluginVersion(VELSANIA.Core.Plugins.ServerPluginList.CAMERA);
                // Only the major part of the version is compared, so any 1.x maps to V1 and any
                // 2.x maps to V2.
                switch (version.Major)
                {
                    case 1:
                        return new CameraDataParserV1();
                    case 2:
                        return new CameraDataParserV2();
                    default:
                        throw new NotSupportedException(string.Format("Unsupported version: {0}", version));
                }
            }
        }

        public abstract List<CamerasCacheTable> ParseCameras(WaHttpResponse response);
    }

    public class CameraDataParserV1 : CameraDataParser
    {
        /// <summary>
        /// Version 1 sends a top-level JSON array, with one camera object per element and no
        /// wrapper. The JSON "Location" key fills LocationId and "URI" fills Uri. There is no
        /// try/catch, so any exception from parsing the response reaches the caller.
        /// </summary>
        public override List<CamerasCacheTable> ParseCameras(WaHttpResponse response)
        {
            List<CamerasCacheTable> result = new List<CamerasCacheTable>();

            var jRoot = response.ParseAsJsArray();
            if (jRoot.Count > 0)
            {
                foreach (var jString in jRoot)
                {
                    var cc = new CamerasCacheTable()
                    {
                        Name = jString.GetTokenString("Name",""),
                        LocationId = jString.GetTokenString("Location",""),
                        Description = jString.GetTokenString("Description",""),
                        Uri = jString.GetTokenString("URI","")
                    };
                    result.Add(cc);
                }
            }
            return result;
        }
    }
}
