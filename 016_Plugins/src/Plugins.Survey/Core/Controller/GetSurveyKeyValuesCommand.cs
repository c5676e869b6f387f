using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core;
using VELSANIA.Plugins.Broiler.Core.Parser;
using VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity;
using VELSANIA.Plugins.Survey.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Controller
{
    public class GetSurveyKeyValuesCommand : APICommand
    {
        public const string CommandName = "GetSurveyKeyValuesCommand";

        private string[] mCategories;
        private string[] mNames;
        private string[] mLocations;

        public GetSurveyKeyValuesCommand(string[] categories, string[] names, string[] locations)
        {
            this.APIName = "GetKeyvalues";
            mCategories = categories;
            mNames = names;
            mLocations = locations;
        }

        protected override object APICall()
        {
            return LocationsKvEntity.Instance.GetKeyvalues(mCategories, mNames, mLocations, this, this.HandleOnCompleted);
        }

        protected override void ParseResult()
        {
            var keyValues = BroilerDataParser.Instance.ParseKeyValues<SurveyKeyValuesCacheTable>(this.Result.Value);
            var cached = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<SurveyKeyValuesCacheTable>();

            // The new values replace those of the same location and key info
            var replaced = new List<SurveyKeyValuesCacheTable>();
            foreach (var keyValue in keyValues)
            {
                var old = cached.FirstOrDefault(c => c.LocationGuid == keyValue.LocationGuid && c.KeyInfo == keyValue.KeyInfo);
                if (old != null)
                {
                    keyValue.PreviousValue = old.Value;
                    replaced.Add(old);
                }
            }
            CoreManager.Instance.ServerDb.DbAccess.MultipleDelete(replaced);
            CoreManager.Instance.ServerDb.DbAccess.SaveItems(keyValues, true);
        }
    }
}
