using VELSANIA.Core.Database;

namespace VELSANIA.Plugins.Survey.Core.Model
{
    public class DashboardSurveyDetailView : IDbView
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string KeyCategory { get; set; }
        public string KeyCategoryGroup { get; set; }

        public string GetQuery(params object[] args)
        {
            return @"SELECT ki.Name, ki.DisplayName, d.KeyCategory, d.KeyCategoryGroup FROM DashboardLocalKeyInfosTable d
                     INNER JOIN KeyInfosCacheTable ki ON ki.Id = d.Key
                     ORDER BY d.Id";
        }
    }
}
