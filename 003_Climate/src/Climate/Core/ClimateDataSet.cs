using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Climate.Core.Model
{
    public class ClimateDataSet : KeyValuesDataSet
    {
    }
}
