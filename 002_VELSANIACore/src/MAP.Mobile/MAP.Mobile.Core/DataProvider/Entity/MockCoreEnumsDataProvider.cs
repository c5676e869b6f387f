/*
 * Builds the mock JSON for the Core enumerations from two sections that the reader loads under
 * Core and "enumerations": a flat translation object and a static-values document holding an
 * "items" array. GetData fills a dictionary from the translations and writes each enum value's
 * translated text into its "displayname" field in place. It then returns the whole document or,
 * when the constructor was given an enum id, only that enum. A missing section or items array, or
 * an id that matches no enum, sets ResultState to Fail and returns an error JSON string.
 */
using System;
using Common.Data;
using Common.Util;
using VELSANIA.Core.DataProvider.Mock;
using System.Collections.Generic;
using VELSANIA.Core.Helpers;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Core.DataProvider.Entity
{
    public class MockCoreEnumsDataProvider : BaseMockDataProvider
    {
        #region Attributes

        /// <summary>
        /// An empty mEnumId, the constructor's default, asks for every enumeration. A non-empty one
        /// asks for a single enumeration.
        /// </summary>
        private string mEnumId;

        #endregion

        #region Properties
        #endregion

        #region Constructors

        public MockCoreEnumsDataProvider(string enumId = "")
        {
            mEnumId = enumId;
        }

        #endregion

        #region Methods
        
        public string GetData()
        {
            var reader = new MockDataJsonReader();

            var translationValues = new Dictionary<string, string>();
            var translationToken = reader.GetTranslationToken("Core", "enumerations");
            if (translationToken == null)
            {
                this.ResultState = ResultState.Fail;
                D.LogW("Failed to get translations token: enumerations");
                return GetErrorLoadJson(12298);
            }

            // Translation keys take the form enumId@value, for example X@3 for value 3 of enum X.
            // Each property value is the display text.
            foreach (var token in translationToken)
            {
                var property = token as JProperty;
                translationValues.Add(property.Name, property.Value.ToString());
            }

            var staticValueToken = reader.GetStaticValuesToken("Core", "enumerations");
            if (staticValueToken == null)
            {
                this.ResultState = ResultState.Fail;
                D.LogW("Failed to get static values token: enumerations");
                return GetErrorLoadJson(12298);
            }

            var staticValueEnumsArray = staticValueToken.SelectToken("items") as JArray;
            if (staticValueEnumsArray == null)
            {
                this.ResultState = ResultState.Fail;
                D.LogW("Invalid static values token: enumerations");
                return GetErrorLoadJson(12298);
            }

            foreach (var token in staticValueEnumsArray)
            {
                var enumsId = token.GetTokenString("id");
                var enumsValuesArray = token.SelectToken("values") as JArray;
                if (enumsValuesArray != null)
                {
                    foreach (var enumValueToken in enumsValuesArray)
                    {
                        var value = enumValueToken.GetTokenInt("value");

                        var translation = String.Empty;
                        // A value with no translation leaves translation null, and that null is
                        // then written into displayname.
                        translationValues.TryGetValue($"{enumsId}@{value}", out translation);

                        // The displayname is replaced only when it already exists as a scalar. No
                        // field is created for values that lack one.
                        var jvalueTranslation = enumValueToken.SelectToken("displayname") as JValue;
                        if (jvalueTranslation != null)
                        {
                            jvalueTranslation.Value = translation;
                        }
                    }
                }
            }

            // The id is compared exactly and case-sensitively. MockEnumsEntity strips dots from it
            // before it gets here.
            if (!String.IsNullOrEmpty(mEnumId))
            {
                foreach (var token in staticValueEnumsArray)
                {
                    var id = token.GetTokenString("id");
                    if (id == mEnumId)
                    {
                        return token.ToString();
                    }
                }

                this.ResultState = ResultState.Fail;
                D.LogW($"Failed to find enumerations: {mEnumId}");
                return GetErrorLoadJson(12298);
            }

            // The document returned here has every enum's display names already translated.
            return staticValueToken.ToString();
        }
        
        #endregion
    }
}
