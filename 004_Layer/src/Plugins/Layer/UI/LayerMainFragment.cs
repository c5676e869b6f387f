using VELSANIA.Plugins.Layer.Core;
using VELSANIA.Plugins.Layer.Core.Controller;
using VELSANIA.Plugins.Layer.Core.Resources.Strings;
using VELSANIA.Plugins.Common.KeyValues.UI;
using VELSANIA.UI.Main;

namespace VELSANIA.Plugins.Layer.UI
{
	/// <summary>
	/// The display groups of the layer key values; a group opens the layer detail pager
	/// </summary>
	public class LayerMainFragment : KeyValuesMainFragment<LayerSummaryRightMenuViewType>
	{
		public LayerMainFragment()
			: base(LayerPlugin.KEYINFO_CATEGORY, Resource.Layout.layer_main_view, Resource.Id.LayerMain_List, Resource.Id.LayerMain_ProgressBar, Resource.Layout.layer_main_list_row)
		{
			LayerSetting.Instance.Initialize();
			TitleBarTitle = LayerStrings.Layer_Plugin_DisplayName;
			TitleBarIcon = Resource.Drawable.ic_menu_layer;
		}

		/// <summary>
		/// Current option for showing the advanced key values
		/// </summary>
		public override bool IsShowAdvanced
		{
			get { return LayerSetting.Instance.ShowAdvancedKeyInfo; }
		}

		protected override string UnableToConnectText
		{
			get { return LayerStrings.Layer_UnableToConnect_Text; }
		}

		protected override void SaveShowAdvanced(bool isShowAdvanced)
		{
			LayerSetting.Instance.ShowAdvancedKeyInfo = isShowAdvanced;
			LayerSetting.Instance.Update();
		}

		protected override BaseFragment CreateDetailFragment(string displayGroup)
		{
			return new LayerDetailFragment(displayGroup);
		}
	}
}
