/*
 * Requests the key list from the server through LocationsKvEntity, with HandleOnCompleted as the
 * callback. ParseResult then replaces the local KeyInfosCacheTable cache with the parsed rows. It
 * also stores in the key-value settings whether any of those rows are advanced.
 */
using System.Collections.Generic;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Parser;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Controller
{
    public class GetServerKeyInfoCommand : APICommand
    {
        public const string CommandName = "GetServerKeyInfoCommand";

        public GetServerKeyInfoCommand()
        {
            APIName = "GetServerKeyInfo";
        }


        protected override object APICall()
        {
            return DataProvider.Entity.LocationsKvEntity.Instance.KeyInfos(
                null, null, this, HandleOnCompleted);
        }

        protected override void ParseResult()
        {
            bool hasAdvanced = false;
            List<KeyInfosCacheTable> allKeyInfos = KeyValueDataParser.Instance.ParseKeyInfos(Result.Value, out hasAdvanced);
            // Clearing before saving leaves only the latest server list in the cache, and
            // KeyInfoData.ParseFromDb later reads that cache whole.
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<KeyInfosCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.SaveItems(allKeyInfos, true);

            //Make sure local DB has been initialized.
            KeyValuesSetting setting = new KeyValuesSetting(CoreManager.Instance.ServerDb.DbAccess);
            setting.Initialize();
            setting.HasAdvancedKeyInfo = hasAdvanced;
            setting.Update();
        }
    }
}
