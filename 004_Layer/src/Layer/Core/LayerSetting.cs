using VELSANIA.Plugins.Layer.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller.KeyValuesDetail;

namespace VELSANIA.Plugins.Layer.Core.Controller
{
    public class LayerSetting : KeyValuesDetailSetting<LayerSettingsTable>
    {
        public static LayerSetting Instance { get; } = new LayerSetting();
    }
}
