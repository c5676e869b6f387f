using VELSANIA.Plugins.Broiler.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Model
{
    public class SurveyCellData : BroilerCellData
    {
    }
}
