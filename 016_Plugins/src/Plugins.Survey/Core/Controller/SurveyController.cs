using VELSANIA.Core;
using VELSANIA.Plugins.Survey.Core.Database;
using VELSANIA.Plugins.Survey.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Controller
{
    public class SurveyController
    {
        // The survey grid (one column per selected key info) and the detail pages (one list row per selected key info)
        public ISurveyController Summary { get; private set; }
        public ISurveyController Detail { get; private set; }

        public SurveySetting Settings { get; private set; }

        public SurveyController()
        {
            Settings = new SurveySetting(CoreManager.Instance.AppDb.DbAccess);
            Settings.Initialize();
            Summary = new SurveyDataController<SurveySummaryKeyInfosTable>(Settings, true);
            Detail = new SurveyDataController<SurveyDetailKeyInfosTable>(Settings, false);
        }

        public void ClearAll()
        {
            SurveyDatabase.ClearAll();
        }
    }
}
