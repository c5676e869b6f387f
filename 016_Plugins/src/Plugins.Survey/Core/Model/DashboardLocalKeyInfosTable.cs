using VELSANIA.Core.Database.SQLite;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.History.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Model
{
    // The dashboard's key infos: the fixed widgets (KeyCategory "default") and the groups of widgets the user added
    public class DashboardLocalKeyInfosTable : BaseHistoryTable, ILocalKeyInfos
    {
        public const string DEFAULT = "default";
        public const string CUSTOM = "custom";

        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }
        public string Key { get; set; }
        public string KeyCategory { get; set; }
        public string KeyCategoryGroup { get; set; }
    }
}
