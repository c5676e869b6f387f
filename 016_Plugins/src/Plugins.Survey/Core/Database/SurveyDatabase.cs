using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core;
using VELSANIA.Plugins.Common.KeyValues.Core.Database;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Survey.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Database
{
    public class SurveyDatabase
    {
        public static void InitializeDatabase()
        {
            KeyValuesDatabase.InitializeDatabase();
            CoreManager.Instance.AppDb.DbAccess.InitializeOrUpgrade<SurveySettingsTable>();
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<SurveyKeyValuesCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<SurveySummaryKeyInfosTable>();
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<SurveyDetailKeyInfosTable>();
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<DashboardLocalKeyInfosTable>();
        }

        public static void ClearAll()
        {
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<SurveyKeyValuesCacheTable>();
        }

        /// <summary>
        /// The key infos selected when none of the selected ones is on the server: the basic ones that the survey
        /// can show (no history only values), by category in the server's order.
        /// </summary>
        public static List<T> GetDefaultKeyInfos<T>() where T : ILocalKeyInfos, new()
        {
            return CoreManager.Instance.ServerDb.DbAccess.GetAllItems<KeyInfosCacheTable>()
                .Where(k => (k.KeyValueType == "None" || k.KeyValueType == "Actual") && !k.Advanced)
                .OrderBy(k => k.Category).ThenBy(k => k.KeyOrder)
                .Select(k => new T { Key = k.Id }).ToList();
        }
    }
}
