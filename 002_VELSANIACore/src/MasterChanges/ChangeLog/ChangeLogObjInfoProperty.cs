/*
 * Shows a change log row's ObjectInfo text as a read-only string property in the details category.
 */
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.Main
{
    public class ChangeLogObjInfoProperty : BaseTypeStringObjProperty<MasterChangesTable>
    {
        public override string Value { get => Obj.ObjectInfo; set => Obj.ObjectInfo = value; }

        public ChangeLogObjInfoProperty()
        {
            // This literal id must stay equal to ChangeLogKeyInfoObjInfo.ID. Category and Name are
            // written out here rather than split from the id.
            Metadata = new ObjMetadata
            {
                Id = "detail/objinfo",
                Category = "details",
                Name = "objinfo",
                DisplayCategory = Strings.ChangeLogPropertyCategory_Details,
                DisplayName = Strings.ChangeLogPropertyName_ObjectInfo,
                ValueType = ValueDataType.String,
                ReadOnly = true
            };
        }
    }
}
