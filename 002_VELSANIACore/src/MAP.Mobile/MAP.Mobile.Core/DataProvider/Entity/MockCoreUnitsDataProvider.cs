/*
 * Produces the Core units JSON by merging translated names and symbols into the static unit list.
 * Translation property names have the form id@name or id@symbol. GetData uses GetId and
 * GetTranslateItem to group them per id into MockUnitTranslation objects. It then walks the static
 * "items" array and sets each matching unit's name and symbol through UpdateTokenValue. A missing
 * translation or static section, a missing items array, or any translation key of neither kind
 * sets ResultState to Fail and returns an error JSON string.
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
    public class MockCoreUnitsDataProvider : BaseMockDataProvider
    {
        #region Attributes

        /// <summary>
        /// Says which field a translation key fills. Invalid marks a key whose part after the first
        /// @ is neither name nor symbol.
        /// </summary>
        public enum TranslateItem
        {
            Invalid = 0,
            Name = 1,
            Symbol = 2
        };

        /// <summary>
        /// Collects the two translated strings for one unit id. Either one stays null when its key
        /// is absent.
        /// </summary>
        public class MockUnitTranslation
        {
            public string Name { get; set; }
            
            public string Symbol { get; set; }
        }
        
        #endregion

        #region Properties
        #endregion

        #region Constructors
        public MockCoreUnitsDataProvider()
        {
        }

        #endregion

        #region Methods
        
        public string GetData()
        {
            var reader = new MockDataJsonReader();
            var unitTranslations = new Dictionary<string, MockUnitTranslation>();

            var translationToken = reader.GetTranslationToken("Core", "units");
            if (translationToken == null)
            {
                this.ResultState = ResultState.Fail;
                D.LogW("Failed to get translations token: units");
                return GetErrorLoadJson(12297);
            }

            foreach (var token in translationToken)
            {
                var property = token as JProperty;
                // A key m@name with value Metre creates or reuses the entry for id m and sets its
                // Name. A later m@symbol fills Symbol on that same entry.
                var id = GetId(property.Name);
                if (!unitTranslations.ContainsKey(id))
                {
                    unitTranslations.Add(id, new MockUnitTranslation());
                }

                MockUnitTranslation translation = unitTranslations[id];

                var translateItem = GetTranslateItem(property.Name);
                if (translateItem == TranslateItem.Name)
                {
                    translation.Name = property.Value.ToString();
                }
                else if (translateItem == TranslateItem.Symbol)
                {
                    translation.Symbol = property.Value.ToString();
                }
                else
                {
                    // A single malformed key aborts the whole request; it is not skipped.
                    this.ResultState = ResultState.Fail;
                    D.LogW("Invalid translate item type: units");
                    return GetErrorLoadJson(12297);
                }
            }

            var staticValueToken = reader.GetStaticValuesToken("Core", "units");
            if (staticValueToken == null)
            {
                this.ResultState = ResultState.Fail;
                D.LogW("Failed to get static values token: units");
                return GetErrorLoadJson(12297);
            }

            var staticValueArray = staticValueToken.SelectToken("items") as JArray;
            if (staticValueArray == null)
            {
                this.ResultState = ResultState.Fail;
                D.LogW("Invalid static values token: units");
                return GetErrorLoadJson(12297);
            }

            foreach (var token in staticValueArray)
            {
                var id = token.GetTokenString("id");

                // Units with no translation entry keep exactly the name and symbol the static data
                // gives them.
                MockUnitTranslation translation = null;
                unitTranslations.TryGetValue(id, out translation);

                if (translation != null)
                {
                    // Both fields are written even when only one was translated, so the
                    // untranslated one becomes null. The cast expects every item to be a JSON
                    // object.
                    this.UpdateTokenValue((JObject)token, "name", translation.Name);
                    this.UpdateTokenValue((JObject)token, "symbol", translation.Symbol);
                }
            }

            return staticValueToken.ToString();
        }

        /// <summary>
        /// Returns the part before the first @, or the whole name when there is no @. For example,
        /// a@b@c gives a.
        /// </summary>
        private string GetId(string name)
        {
            var split = name.Split('@', StringSplitOptions.None);
            if (split.Length == 0)
            {
                return String.Empty;
            }

            return split[0];
        }

        /// <summary>
        /// Compares the second @-separated part case-sensitively, so m@Name, or a key with no @, is
        /// Invalid. Parts after the second are ignored.
        /// </summary>
        private TranslateItem GetTranslateItem(string name)
        {
            var split = name.Split('@', StringSplitOptions.None);
            if (split.Length > 1)
            {
                if (split[1] == "name")
                {
                    return TranslateItem.Name;
                }
                else if (split[1] == "symbol")
                {
                    return TranslateItem.Symbol;
                }
            }

            return TranslateItem.Invalid;
        }

        /// <summary>
        /// When the property exists as a scalar, its value is replaced in place. Otherwise a new
        /// property holding newValue is appended, so a unit without a symbol field gains one.
        /// </summary>
        private void UpdateTokenValue(JObject token, string path, object newValue)
        {
            var jvalue = token.SelectToken(path) as JValue;
            if (jvalue == null)
            {
                jvalue = new JValue(newValue);
                token.Add(path, jvalue);
                return;
            }

            jvalue.Value = newValue;
        }
        
        #endregion
    }
}
