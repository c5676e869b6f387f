using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core;
using VELSANIA.Plugins.Common.KeyValues.Core.Database;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.History.Core.Model;

namespace VELSANIA.Plugins.History.Core.Database
{
    public class HistoryDatabase
    {
        public static void InitializeDatabase()
        {
            KeyValuesDatabase.InitializeDatabase();
            CoreManager.Instance.AppDb.DbAccess.InitializeOrUpgrade<HistorySettingsTable>();
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<HistoryKeyInfosTable>();
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<HistoryKeyValuesCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<HistoryCacheTable>();
        }

        public static void ClearAll()
        {
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<HistoryKeyValuesCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<HistoryCacheTable>();
        }

        /// <summary>
        /// The key infos selected when none of the selected ones is on the server: the basic historized ones, in the server's order.
        /// </summary>
        public static List<HistoryKeyInfosTable> GetDefaultKeyInfos()
        {
            return CoreManager.Instance.ServerDb.DbAccess.GetAllItems<KeyInfosCacheTable>()
                .Where(k => k.KeyValueType == "Historized" && !k.Advanced)
                .OrderBy(k => k.KeyOrder)
                .Select(k => new HistoryKeyInfosTable(k.Id)).ToList();
        }
    }
}
