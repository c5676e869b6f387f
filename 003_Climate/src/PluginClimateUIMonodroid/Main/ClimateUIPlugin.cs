using Common.Plugins;

using VELSANIA.Core.Plugins;
using VELSANIA.Plugins.Climate.Core;
using VELSANIA.Plugins.Climate.Core.Resources.Strings;
using VELSANIA.Plugins.Common.KeyValues.UI;
using VELSANIA.UI.Plugins;

namespace VELSANIA.Plugins.Climate.UI
{
  /// <summary>
  /// The Climate row of the left menu: the display groups of the climate key values, each opening its detail pager
  /// </summary>
  [Plugin(CategoryName = AppPlugin.CATEGORY_MENU, Name = AppPlugin.CLIMATE)]
  public class ClimateUIPlugin : KeyValuesDetailUIPlugin<ClimateUIPlugin.ClimateCacheData>
  {
    public override string DisplayName { get { return ClimateStrings.Climate_Plugin_DisplayName; } }

    public override string DisplayIconPath { get { return "ic_menu_climate"; } }

    public override string DisabledDisplayIconPath { get { return "ic_menu_climate_disabled"; } }

    public override IPlugin CorePlugin { get { return new ClimatePlugin(); } }

    public override void Invoke(PluginsHost host, object param)
    {
      SwitchContent(new ClimateMainFragment(), param);
    }

    public class ClimateCacheData : KeyValuesDetailCacheData
    {
    }
  }
}
