using VELSANIA.Plugins.Climate.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller.KeyValuesDetail;

namespace VELSANIA.Plugins.Climate.Core.Controller
{
    public class ClimateSetting : KeyValuesDetailSetting<ClimateSettingsTable>
    {
        public static ClimateSetting Instance { get; } = new ClimateSetting();
    }
}
