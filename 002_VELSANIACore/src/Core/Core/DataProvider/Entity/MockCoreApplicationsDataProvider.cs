/*
 * Generates the mock applications list as JSON, with one application for each location returned by
 * LocationDataHelper.GetFullLocationList. Each entry gets a 1-based id and a name made of the
 * translated application word plus that id. It also gets a type cycled from mAppType, the
 * location's origin and a one-element locations array holding the location's Guid. If the
 * applications translation is missing, ResultState is set to Fatal and error JSON is returned
 * instead.
 */
using System;
using System.Collections.Generic;
using Common.Data;
using Common.Util;
using Newtonsoft.Json.Linq;
using VELSANIA.Core.DataProvider.Mock;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Core.ResourcesData.Mock;
using System.Text;
using VELSANIA.Core.Helpers;

namespace VELSANIA.Core.DataProvider.Entity
{
    public class MockCoreApplicationsDataProvider : BaseMockDataProvider
    {
        /// <summary>
        /// Holds twelve types to match the i % 12 in GetData. Changing the length without changing
        /// the modulus either leaves some types unused or indexes past the end of the array.
        /// </summary>
        private string[] mAppType = new string[] {"Pig Climate", "TroughCheckPro", "Web Access", "EasySlider", "CallInn", "HydroMixPro", 
                                                  "TriSort", "SiloCheckPro","DryExactPro","EcomaticPro", "Callmatic","WaterCheckPro"};

        public MockCoreApplicationsDataProvider()
        {
        }

        public string GetData()
        {
            MockDataJsonReader reader = new MockDataJsonReader();
            JToken translationToken = reader.GetTranslationToken("Core", "applications");

            if (translationToken == null)
            {
                this.ResultState = ResultState.Fatal;
                D.LogW("Failed to get translations token: applications");
                return GetErrorLoadJson(ErrorValue.NotFoundMockData);
            }

            string appName = translationToken.GetTokenString(MockDataJson.MOCK_APPLICATIONS, "Application");

            StringBuilder jsonBuilder = new StringBuilder();
            jsonBuilder.Append("{\"items\":[");

            int i = 0;
            LocationDataHelper helper = new LocationDataHelper();
            List<LocationsCacheTable> list = helper.GetFullLocationList();
            // With no locations the result is {"items":[]}. The fourteenth location (i = 13) gets
            // id "14" and type mAppType[1], since 13 % 12 = 1.
            foreach (LocationsCacheTable model in list)
            {
                if (i != 0)
                {
                    jsonBuilder.Append(",");
                }

                MockJsonHelper jsonHelper = new MockJsonHelper();
                jsonHelper.AddString("id", (i + 1).ToString());
                jsonHelper.AddString("name", string.Format("{0} {1}", appName,(i+1).ToString()));
                jsonHelper.AddString("type", mAppType[i%12]);
                jsonHelper.AddString("origin", model.Origin);
                
                jsonHelper.Add("locations", "[\"" + model.Guid + "\"]");
                
                jsonBuilder.Append(jsonHelper.ToJsonObject(false));
                i++;
            }

            jsonBuilder.Append("]}");
            return jsonBuilder.ToString();
        }
    }
}
