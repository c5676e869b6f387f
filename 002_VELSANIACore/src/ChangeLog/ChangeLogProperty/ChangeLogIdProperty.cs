/*
 * Shows the change log row's numeric Id as a property through the numeric base class, with
 * metadata marked read-only.
 */
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;
using System;

namespace VELSANIA.Core.Main
{
    public class ChangeLogIdProperty : BaseTypeNumericObjProperty<MasterChangesTable>
    {
        /// <summary>
        /// The setter casts to int, which drops any fraction toward zero. For example, 12.7 is
        /// stored as 12.
        /// </summary>
        public override decimal? ActualNumericValue { get => (decimal)Obj.Id; set => Obj.Id = (int)value; }

        public ChangeLogIdProperty()
        {
            Metadata = new ObjMetadata
            {
                Id = VELSANIA.Core.Main.ChangeLog.ChangeLogKeyInfoId.ID,
                Category = VELSANIA.Core.Main.ChangeLog.ChangeLogKeyInfoId.ID.Split('/')[0],
                Name = VELSANIA.Core.Main.ChangeLog.ChangeLogKeyInfoId.ID.Split('/')[1],
                DisplayCategory = Strings.ChangeLogPropertyCategory_General,
                DisplayName = Strings.ChangeLogPropertyName_Id,
                ValueType = ValueDataType.String,
                ReadOnly = true
            };
        }
    }
}
