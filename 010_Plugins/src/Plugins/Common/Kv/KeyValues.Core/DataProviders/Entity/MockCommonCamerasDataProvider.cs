/*
 * Builds mock camera JSON with one camera per location. A shared URI comes from the cameras
 * settings, and the display name and description come from the cameras translations. Missing
 * location ids are filled from the location helper on the first call and then kept. A missing
 * settings or translation token sets ResultState to Error and returns the error-load JSON.
 */
using System.Linq;
using Common.Data;
using Common.Util;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Mock;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Parser.V2;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity
{
    public class MockCommonCamerasDataProvider : BaseMockDataProvider
    {
        /// <summary>
        /// Location ids to create cameras for. Null is replaced on the first GetData call by all
        /// locations without the farm.
        /// </summary>
        private string[] mLocationIds;

        public MockCommonCamerasDataProvider(string[] locationIds)
        {
            mLocationIds = locationIds;
        }

        public string GetData()
        {
            if (mLocationIds == null)
            {
                var locationsDbHelper = new LocationDataHelper();
                var locationList = locationsDbHelper.GetFullLocationListWithoutFarm();
                mLocationIds = locationList.Select(i => i.Guid).ToArray();
            }

            var jsonReader = new MockDataJsonReader();
            var settingsToken = jsonReader.GetSettingsToken("Plugins/Common", "cameras");
            if (settingsToken == null)
            {
                this.ResultState = ResultState.Error;
                D.LogW("Failed to get settings token: cameras");
                return GetErrorLoadJson(12300);
            }

            var uri = settingsToken.GetTokenString("uri");

            var translationToken = jsonReader.GetTranslationToken("Plugins/Common", "cameras");
            if (translationToken == null)
            {
                this.ResultState = ResultState.Error;
                D.LogW("Failed to get translations token: cameras");
                return GetErrorLoadJson(12300);
            }

            var name = translationToken.GetTokenString("name");
            var description = translationToken.GetTokenString("description");

            var jsonArray = new JArray();
            // Numbering starts at 1 and serves as both the id and the name suffix. If the
            // translated name is "Camera", the second location gets id "2" and name "Camera - 2".
            int number = 1;
            foreach (var locationId in mLocationIds)
            {
                var jsonObject = new JObject();
                jsonObject.Add(CameraJsonV2.ID, number.ToString());
                // Every mock camera has an empty origin, is marked non-local, and shares the same
                // URI and description.
                jsonObject.Add(CameraJsonV2.ORIGIN, string.Empty);
                jsonObject.Add(CameraJsonV2.NAME, $"{name} - {number}");
                jsonObject.Add(CameraJsonV2.LOCATION, locationId);
                jsonObject.Add(CameraJsonV2.DESCRIPTION, description);
                jsonObject.Add(CameraJsonV2.IS_LOCAL, false);
                jsonObject.Add(CameraJsonV2.URI, uri);
                jsonArray.Add(jsonObject);
                number++;
            }

            var rootObj = new JObject();
            // The array is wrapped under the camera root key and returned as indented JSON text.
            rootObj.Add(CameraJsonV2.ROOT, jsonArray);
            return rootObj.ToString();
        }
    }
}
