using Common.Plugins;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.UI.Helper;
using VELSANIA.Plugins.History.Core;
using VELSANIA.Plugins.History.Core.Controller;
using VELSANIA.Plugins.History.Core.Resources.Strings;
using VELSANIA.UI.Plugins;

namespace VELSANIA.Plugins.History.UI
{
    /// <summary>
    /// The History screen in the left menu: the history graphs of the selected key values, a page per location.
    /// </summary>
    [Plugin(CategoryName = "Menu", Name = NAME)]
    public class HistoryUIPlugin : BaseUIPlugin, IKeyInfoSubscriber
    {
        public const string NAME = "History";

        /// <summary>
        /// The key values to plot changed: the history screen loads them from the server again.
        /// </summary>
        public bool NeedRefreshFlag { get; set; }

        public override string DisplayCategory { get { return Strings.LeftMenu_Header_Menu; } }

        public override string DisplayName { get { return HistoryStrings.History_Plugin_DisplayName; } }

        public override string DisplayIconPath { get { return "ic_menu_history"; } }

        public override string DisabledDisplayIconPath { get { return "ic_menu_history_disabled"; } }

        public override IPlugin CorePlugin
        {
            get { return new HistoryPlugin(); }
        }

        public override void OnCreated(PluginsHost host, object userParam, bool toInitialize)
        {
            base.OnCreated(host, userParam, toInitialize);
            NeedRefreshFlag = true;
        }

        public override void Invoke(PluginsHost host, object param)
        {
            SwitchContent(new HistoryFragment(), param);
        }

        public IKeyInfoController GetKeyInfoController(object obj = null)
        {
            return new HistoryController();
        }

        public void UpdateRefreshFlag(object obj = null)
        {
            NeedRefreshFlag = true;
        }
    }
}
