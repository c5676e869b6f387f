/*
 * Returns the Core plugins static-values JSON text exactly as the reader supplies it, without
 * parsing. The only check is whether the text is null or empty; in that case ResultState is set to
 * Fail and an error JSON string is returned instead.
 */
using System;
using Common.Data;
using Common.Util;
using VELSANIA.Core.DataProvider.Mock;
using VELSANIA.Core.ResourcesData.Mock;
using VELSANIA.Core.Helpers;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Core.DataProvider.Entity
{
    public class MockCorePluginsDataProvider : BaseMockDataProvider
    {
        #region Attributes
        #endregion

        #region Properties
        #endregion

        #region Constructors
        public MockCorePluginsDataProvider()
        {
        }

        #endregion

        #region Methods
        
        public string GetData()
        {
            var reader = new MockDataJsonReader();

            var data = reader.GetStaticValuesJson("Core", "plugins");
            if (String.IsNullOrEmpty(data))
            {
                this.ResultState = ResultState.Fail;
                D.LogW("Empty static value json data: plugins");
                return GetErrorLoadJson(12293);
            }

            return data;
        }
        
        #endregion
    }
}
