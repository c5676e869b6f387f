using VELSANIA.Core.Database.SQLite;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.History.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Model
{
    // The key infos the user selected as the survey grid's columns, in their order (Key is the KeyInfosCacheTable Id)
    public class SurveySummaryKeyInfosTable : BaseHistoryTable, ILocalKeyInfos
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }
        public string Key { get; set; }
    }
}
