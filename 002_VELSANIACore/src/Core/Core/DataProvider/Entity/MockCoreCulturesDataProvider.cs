/*
 * Returns the Core cultures static-values JSON from the installed mock data unchanged. When the
 * file is missing, empty or unreadable, the reader gives an empty string, ResultState becomes
 * Fatal and error JSON is returned instead.
 */
using Common.Data;
using Common.Util;
using Newtonsoft.Json.Linq;
using VELSANIA.Core.DataProvider.Mock;

namespace VELSANIA.Core.DataProvider.Entity
{
    public class MockCoreCulturesDataProvider : BaseMockDataProvider
    {
        public MockCoreCulturesDataProvider()
        {
        }

        public string GetData()
        {
            MockDataJsonReader reader = new MockDataJsonReader();
            string json = reader.GetStaticValuesJson("Core", "cultures");
            if (string.IsNullOrEmpty(json))
            {
				this.ResultState = ResultState.Fatal;
                D.LogW("Empty static value json data: cultures");
                return GetErrorLoadJson(ErrorValue.NotFoundMockCulturesData);
            }

            return json;
        }
    }
}
