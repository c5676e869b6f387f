using VELSANIA.Plugins.Climate.Core;
using VELSANIA.Plugins.Climate.Core.Controller;
using VELSANIA.Plugins.Climate.Core.Resources.Strings;
using VELSANIA.Plugins.Common.KeyValues.UI;
using VELSANIA.UI.Main;

namespace VELSANIA.Plugins.Climate.UI
{
  /// <summary>
  /// The display groups of the climate key values; a group opens the climate detail pager
  /// </summary>
  public class ClimateMainFragment : KeyValuesMainFragment<ClimateSummaryRightMenuViewType>
  {
    public ClimateMainFragment()
      : base(ClimatePlugin.KEYINFO_CATEGORY, Resource.Layout.climate_main_view, Resource.Id.ClimateMain_List, Resource.Id.ClimateMain_ProgressBar, Resource.Layout.climate_main_list_row)
    {
      ClimateSetting.Instance.Initialize();
      TitleBarTitle = ClimateStrings.Climate_Plugin_DisplayName;
      TitleBarIcon = Resource.Drawable.ic_menu_climate;
    }

    /// <summary>
    /// Current option for showing the advanced key values
    /// </summary>
    public override bool IsShowAdvanced
    {
      get { return ClimateSetting.Instance.ShowAdvancedKeyInfo; }
    }

    protected override string UnableToConnectText
    {
      get { return ClimateStrings.Climate_UnableToConnect_Text; }
    }

    protected override void SaveShowAdvanced(bool isShowAdvanced)
    {
      ClimateSetting.Instance.ShowAdvancedKeyInfo = isShowAdvanced;
      ClimateSetting.Instance.Update();
    }

    protected override BaseFragment CreateDetailFragment(string displayGroup)
    {
      return new ClimateDetailFragment(displayGroup);
    }
  }
}
