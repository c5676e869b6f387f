/*
 * Shows a change log row's NewValue text as a read-only string property in the details category.
 */
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.Main
{
    public class ChangeLogNewValueProperty : BaseTypeStringObjProperty<MasterChangesTable>
    {
        public override string Value { get => Obj.NewValue; set => Obj.NewValue = value; }

        public ChangeLogNewValueProperty()
        {
            // This literal id must stay equal to ChangeLogKeyInfoNewValue.ID. Category and Name
            // are written out here rather than split from the id.
            Metadata = new ObjMetadata
            {
                Id = "detail/newvalue",
                Category = "details",
                Name = "newvalue",
                DisplayCategory = Strings.ChangeLogPropertyCategory_Details,
                DisplayName = Strings.ChangeLogPropertyName_NewValue,
                ValueType = ValueDataType.String,
                ReadOnly = true
            };
        }
    }
}
