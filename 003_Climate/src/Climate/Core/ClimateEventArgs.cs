using VELSANIA.Core;
using VELSANIA.Plugins.Climate.Core.Model;

namespace VELSANIA.Plugins.Climate.Core.Controller
{
    public class ClimateEventArgs : BaseEventArgs
    {
        public ClimateEventArgs(object userState)
            : base(userState)
        {
        }

        public ClimateDataSet ClimateTableData { get; set; }
    }
}
