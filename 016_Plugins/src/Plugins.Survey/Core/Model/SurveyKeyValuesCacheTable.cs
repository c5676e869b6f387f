using VELSANIA.Plugins.Broiler.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Model
{
    public class SurveyKeyValuesCacheTable : BroilerKeyValuesCacheTable
    {
        // The value before the last refresh (the dashboard widgets show whether it went up or down)
        public string PreviousValue { get; set; }
    }
}
