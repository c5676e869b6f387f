using VELSANIA.Core;
using VELSANIA.Plugins.Survey.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Controller
{
    public class SurveyEventArgs : BaseEventArgs
    {
        public SurveyEventArgs(object userState)
            : base(userState)
        {
        }

        public SurveyDataSet SurveyTableData { get; set; }
    }
}
