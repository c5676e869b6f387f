using System.Linq;
using VELSANIA.Core;
using VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Parser;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Controller.KeyValuesDetail
{
    /// <summary>
    /// Gets the key values of a category's display group in all locations into the detail cache.
    /// </summary>
    public class GetKeyValuesDetailCommand : APICommand
    {
        private readonly string mCategory;
        private readonly string mDisplayGroup;
        private string[] mKeyInfoIds;

        public GetKeyValuesDetailCommand(string category, string displayGroup)
        {
            APIName = "GetKeyValuesDetail";
            mCategory = category;
            mDisplayGroup = displayGroup;
        }

        protected override object APICall()
        {
            var keyInfos = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<KeyInfosCacheTable>()
                .Where(k => k.Category == mCategory && k.DisplayGroup == mDisplayGroup).ToList();
            mKeyInfoIds = keyInfos.Select(k => k.Id).ToArray();

            return LocationsKvEntity.Instance.GetKeyvalues(new[] { mCategory }, keyInfos.Select(k => k.Name).ToArray(), null, this, HandleOnCompleted);
        }

        protected override void ParseResult()
        {
            var keyValues = new KeyValuesDetailDataParser().ParseKeyValues(Result.Value);
            CoreManager.Instance.ServerDb.DbAccess.Delete<KeyValuesDetailCacheTable>("KeyInfo", mKeyInfoIds);
            CoreManager.Instance.ServerDb.DbAccess.SaveItems(keyValues);
        }
    }
}
