using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Layer.Core.Model
{
    public class LayerDataSet : KeyValuesDataSet
    {
    }
}
