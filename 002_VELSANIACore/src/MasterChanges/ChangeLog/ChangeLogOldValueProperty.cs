/*
 * Shows a change log row's OldValue text as a read-only string property in the details category.
 */
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.Main
{
    public class ChangeLogOldValueProperty : BaseTypeStringObjProperty<MasterChangesTable>
    {
        public override string Value { get => Obj.OldValue; set => Obj.OldValue = value; }

        public ChangeLogOldValueProperty()
        {
            // This literal id must stay equal to ChangeLogKeyInfoOldValue.ID. Category and Name
            // are written out here rather than split from the id.
            Metadata = new ObjMetadata
            {
                Id = "detail/oldvalue",
                Category = "details",
                Name = "oldvalue",
                DisplayCategory = Strings.ChangeLogPropertyCategory_Details,
                DisplayName = Strings.ChangeLogPropertyName_OldValue,
                ValueType = ValueDataType.String,
                ReadOnly = true
            };
        }
    }
}
