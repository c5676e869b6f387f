using VELSANIA.Core.Database.SQLite;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.History.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Model
{
    // The key infos the user selected for the survey detail's list, in their order
    public class SurveyDetailKeyInfosTable : BaseHistoryTable, ILocalKeyInfos
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }
        public string Key { get; set; }
    }
}
