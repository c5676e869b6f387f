namespace VELSANIA.Plugins.Survey.Core.Controller
{
    public enum SurveySettingType
    {
        ShowPen = 0,
        LastUpdatedSurveySummaryTimestamp = 1,
        LastUpdatedSurveyDetailTimestamp = 2
    }
}
