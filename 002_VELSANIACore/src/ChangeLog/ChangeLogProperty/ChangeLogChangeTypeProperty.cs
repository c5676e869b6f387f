/*
 * Shows a change log row's SubType as a string property that its metadata marks read-only. The
 * plugin that recorded the change turns the row's Type and SubType into the displayed text.
 */
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.Main
{
    public class ChangeLogChangeTypeProperty : BaseTypeStringObjProperty<MasterChangesTable>
    {
        public override string Value { get => Obj.SubType; set => Obj.SubType = value; }

        public ChangeLogChangeTypeProperty()
        {
            // Category and Name are the two halves of the key id split at '/'. For example,
            // "general/changetype" gives "general" and "changetype".
            Metadata = new ObjMetadata
            {
                Id = VELSANIA.Core.Main.ChangeLog.ChangeLogKeyInfoChangeType.ID,
                Category = VELSANIA.Core.Main.ChangeLog.ChangeLogKeyInfoChangeType.ID.Split('/')[0],
                Name = VELSANIA.Core.Main.ChangeLog.ChangeLogKeyInfoChangeType.ID.Split('/')[1],
                DisplayCategory = Strings.ChangeLogPropertyCategory_General,
                DisplayName = Strings.ChangeLogPropertyName_ChangeType,
                ValueType = ValueDataType.String,
                ReadOnly = true
            };
        }

        public override string GetDisplay()
        {
            var returnValue = "-";
            // Checking ContainsKey before indexing avoids a lookup failure. An empty or
            // unregistered PluginType keeps the "-" placeholder.
            if (!string.IsNullOrEmpty(Obj.PluginType) && CoreManager.Instance.PluginHost.Plugins.ContainsKey(Obj.PluginType))
            {
                // A registered plugin that is not an ISyncChangesPlugin gives null here, so the
                // placeholder stays.
                var plugin = CoreManager.Instance.PluginHost.Plugins[Obj.PluginType] as ISyncChangesPlugin;
                if (plugin != null)
                {
                    // The plugin's own info object is fetched again on every display call and
                    // passed in with Type and SubType.
                    returnValue = plugin.GetChangeType(Obj.Type, Obj.SubType, plugin.GetPluginSyncChangesInfo());
                }
            }

            return returnValue;
        }
    }
}
