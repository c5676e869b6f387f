/*
 * Binds a change log row's PluginType as its value. It displays the name of a different plugin,
 * the one named by UIPluginType.
 */
using Common.Plugins;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.Main
{
    public class ChangeLogPluginTypeProperty : BaseTypeStringObjProperty<MasterChangesTable>
    {
        public override string Value { get => Obj.PluginType; set => Obj.PluginType = value; }

        public ChangeLogPluginTypeProperty()
        {
            Metadata = new ObjMetadata
            {
                Id = VELSANIA.Core.Main.ChangeLog.ChangeLogKeyInfoPluginType.ID,
                Category = VELSANIA.Core.Main.ChangeLog.ChangeLogKeyInfoPluginType.ID.Split('/')[0],
                Name = VELSANIA.Core.Main.ChangeLog.ChangeLogKeyInfoPluginType.ID.Split('/')[1],
                DisplayCategory = Strings.ChangeLogPropertyCategory_General,
                DisplayName = Strings.ChangeLogPropertyName_PluginType,
                ValueType = ValueDataType.String,
                ReadOnly = true
            };
        }

        public override string GetDisplay()
        {
            var returnValue = "-";
            // The value is PluginType, but the display looks up UIPluginType. An empty or
            // unregistered UIPluginType shows "-".
            if (!string.IsNullOrEmpty(Obj.UIPluginType) && CoreManager.Instance.PluginHost.Plugins.ContainsKey(Obj.UIPluginType))
            {
                // Only an IUIPlugin can supply a DisplayName. Any other registered plugin type
                // leaves the placeholder.
                var plugin = CoreManager.Instance.PluginHost.Plugins[Obj.UIPluginType] as IUIPlugin;
                if (plugin != null)
                {
                    returnValue = plugin.DisplayName;
                }
            }

            return returnValue;
        }
    }
}
