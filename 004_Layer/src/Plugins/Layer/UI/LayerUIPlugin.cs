using Common.Plugins;

using VELSANIA.Core.Plugins;
using VELSANIA.Plugins.Layer.Core;
using VELSANIA.Plugins.Layer.Core.Resources.Strings;
using VELSANIA.Plugins.Common.KeyValues.UI;
using VELSANIA.UI.Plugins;

namespace VELSANIA.Plugins.Layer.UI
{
	/// <summary>
	/// The Layer row of the left menu: the display groups of the layer key values, each opening its detail pager
	/// </summary>
	[Plugin(CategoryName = AppPlugin.CATEGORY_MENU, Name = AppPlugin.LAYER)]
	public class LayerUIPlugin : KeyValuesDetailUIPlugin<LayerUIPlugin.LayerCacheData>
	{
		public override string DisplayName { get { return LayerStrings.Layer_Plugin_DisplayName; } }

		public override string DisplayIconPath { get { return "ic_menu_layer"; } }

		public override string DisabledDisplayIconPath { get { return "ic_menu_layer_disabled"; } }

		public override IPlugin CorePlugin { get { return new LayerPlugin(); } }

		public override void Invoke(PluginsHost host, object param)
		{
			SwitchContent(new LayerMainFragment(), param);
		}

		public class LayerCacheData : KeyValuesDetailCacheData
		{
		}
	}
}
