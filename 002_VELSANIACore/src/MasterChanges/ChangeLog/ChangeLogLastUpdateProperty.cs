/*
 * Shows a change log row's LastUpdate text as a read-only date-time property.
 */
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.Main
{
    public class ChangeLogLastUpdateProperty : BaseTypeDateTimeObjProperty<MasterChangesTable>
    {
        /// <summary>
        /// LastUpdate is kept as a string. BaseSyncChangesController writes it with
        /// DateTimeHelper.ParseToWebAccessFormat, and LastUpdateSort holds the matching ticks for
        /// ordering.
        /// </summary>
        public override string Value { get => Obj.LastUpdate; set => Obj.LastUpdate = value; }

        public ChangeLogLastUpdateProperty()
        {
            // The metadata declares Datetime, while the other change log properties declare
            // String.
            Metadata = new ObjMetadata
            {
                Id = VELSANIA.Core.Main.ChangeLog.ChangeLogKeyInfoLastUpdate.ID,
                Category = VELSANIA.Core.Main.ChangeLog.ChangeLogKeyInfoLastUpdate.ID.Split('/')[0],
                Name = VELSANIA.Core.Main.ChangeLog.ChangeLogKeyInfoLastUpdate.ID.Split('/')[1],
                DisplayCategory = Strings.ChangeLogPropertyCategory_General,
                DisplayName = Strings.ChangeLogPropertyName_LastUpdate,
                ValueType = ValueDataType.Datetime,
                ReadOnly = true
            };
        }
    }
}
