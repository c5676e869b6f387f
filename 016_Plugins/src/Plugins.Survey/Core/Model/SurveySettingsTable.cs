using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;
using VELSANIA.Core.Main.Setting.Model;
using VELSANIA.Plugins.History.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Model
{
    public class SurveySettingsTable : BaseHistoryTable, IDbTable, ISettings
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }
        public string KeyField { get; set; }
        public string Value { get; set; }
        [Ignore]
        public object UserState { get; set; }
    }
}
