/*
 * Serves the mock current-user profile by loading the userprofilesme static-values JSON and adding
 * a culture property taken from ServerSettings.Culture, which MockDataManager.InitCulture fills
 * from the demo username. Missing or empty data, or a failure while parsing or adding the
 * property, sets ResultState to Fatal and returns error JSON.
 */
using System;
using Common.Data;
using Common.Util;
using Newtonsoft.Json.Linq;
using VELSANIA.Core.DataProvider.Mock;

namespace VELSANIA.Core.DataProvider.Entity
{
    public class MockCoreCurrentUserProfilesDataProvider : BaseMockDataProvider
    {
        public MockCoreCurrentUserProfilesDataProvider()
        {
        }

        public string GetData()
        {
            MockDataJsonReader reader = new MockDataJsonReader();
            string json = reader.GetStaticValuesJson("Core", "userprofilesme");
            if (string.IsNullOrEmpty(json))
            {
                this.ResultState = ResultState.Fatal;
                D.LogW("Empty static value json data: userprofilesme");
                return GetErrorLoadJson(ErrorValue.NotFoundMockUserProfilesData);
            }

            try
            {
                JObject obj = JObject.Parse(json);
                // JObject.Add throws if the file already has a culture property, so such a file
                // ends up in the catch block.
                obj.Add("culture", CoreManager.Instance.ServerSettings.Culture);
                json = obj.ToString();
            }
            catch (Exception ex)
            {
                this.ResultState = ResultState.Fatal;
                D.LogW("Failed to parse json: userprofilesme: " + ex.Message);
                return GetErrorLoadJson(ErrorValue.NotFoundMockUserProfilesData);
            }

            return json;
        }
    }
}
