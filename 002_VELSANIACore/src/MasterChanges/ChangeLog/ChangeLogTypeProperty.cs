/*
 * Shows a change log row's integer Type as a string property. The display text comes from the
 * ISyncChangesPlugin registered under the row's PluginType.
 */
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.Main
{
    public class ChangeLogTypeProperty : BaseTypeStringObjProperty<MasterChangesTable>
    {
        /// <summary>
        /// Non-numeric text leaves Type unchanged. "2" stores 2.
        /// </summary>
        public override string Value { get => Obj.Type.ToString(); set { int type = 0; if (int.TryParse(value, out type)) { Obj.Type = type; } } }

        public ChangeLogTypeProperty()
        {
            Metadata = new ObjMetadata
            {
                Id = VELSANIA.Core.Main.ChangeLog.ChangeLogKeyInfoType.ID,
                Category = VELSANIA.Core.Main.ChangeLog.ChangeLogKeyInfoType.ID.Split('/')[0],
                Name = VELSANIA.Core.Main.ChangeLog.ChangeLogKeyInfoType.ID.Split('/')[1],
                DisplayCategory = Strings.ChangeLogPropertyCategory_General,
                DisplayName = Strings.ChangeLogPropertyName_Type,
                ValueType = ValueDataType.String,
                ReadOnly = true
            };
        }

        public override string GetDisplay()
        {
            // The placeholder remains when PluginType is empty, not registered, or not an
            // ISyncChangesPlugin.
            var returnValue = "-";
            if (!string.IsNullOrEmpty(Obj.PluginType) && CoreManager.Instance.PluginHost.Plugins.ContainsKey(Obj.PluginType))
            {
                var plugin = CoreManager.Instance.PluginHost.Plugins[Obj.PluginType] as ISyncChangesPlugin;
                if (plugin != null)
                {
                    // Unlike the change type display, only the numeric Type is passed, without
                    // SubType or plugin info.
                    returnValue = plugin.GetSyncChangesType(Obj.Type);
                }
            }

            return returnValue;
        }
    }
}
