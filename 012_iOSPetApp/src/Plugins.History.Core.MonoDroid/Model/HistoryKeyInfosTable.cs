using VELSANIA.Core.Database.SQLite;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.History.Core.Model
{
    /// <summary>
    /// The key infos the user selected for the history graphs, in their order (Key is the KeyInfosCacheTable Id).
    /// </summary>
    public class HistoryKeyInfosTable : BaseHistoryTable, ILocalKeyInfos
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }
        public string Key { get; set; }

        public HistoryKeyInfosTable()
        {
        }

        public HistoryKeyInfosTable(string key)
        {
            Key = key;
        }
    }
}
