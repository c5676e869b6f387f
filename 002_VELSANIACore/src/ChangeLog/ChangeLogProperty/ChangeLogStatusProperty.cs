/*
 * Shows a change log row's integer Status as a property. Its value is the number as text, and its
 * display is a localized status name chosen from the ChangesStatus members.
 */
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.Main
{
    public class ChangeLogStatusProperty : BaseTypeStringObjProperty<MasterChangesTable>
    {
        /// <summary>
        /// The getter gives the number as text. The setter changes Status only when the text parses
        /// as an int, so "3" stores 3 and "abc" leaves Status unchanged.
        /// </summary>
        public override string Value { get => Obj.Status.ToString(); set { int status = 0; if (int.TryParse(value, out status)) { Obj.Status = status; } } }

        public ChangeLogStatusProperty()
        {
            Metadata = new ObjMetadata
            {
                Id = VELSANIA.Core.Main.ChangeLog.ChangeLogKeyInfoStatus.ID,
                Category = VELSANIA.Core.Main.ChangeLog.ChangeLogKeyInfoStatus.ID.Split('/')[0],
                Name = VELSANIA.Core.Main.ChangeLog.ChangeLogKeyInfoStatus.ID.Split('/')[1],
                DisplayCategory = Strings.ChangeLogPropertyCategory_General,
                DisplayName = Strings.ChangeLogPropertyName_Status,
                ValueType = ValueDataType.String,
                ReadOnly = true
            };
        }

        public override string GetDisplay()
        {
            // This stays empty for any Status that matches none of the six cases below.
            var returnValue = string.Empty;
            // Casting an int to the enum never throws. Values outside the listed members simply
            // match no case.
            switch ((ChangesStatus)Obj.Status)
            {
                case ChangesStatus.Unknown:
                    returnValue = Strings.ChangeLogStatus_Unknown;
                    break;
                case ChangesStatus.Pending:
                    returnValue = Strings.ChangeLogStatus_Pending;
                    break;
                case ChangesStatus.Success:
                    returnValue = Strings.ChangeLogStatus_Success;
                    break;
                case ChangesStatus.Failed:
                    returnValue = Strings.ChangeLogStatus_Failed;
                    break;
                case ChangesStatus.Executing:
                    returnValue = Strings.ChangeLogStatus_Executing;
                    break;
                case ChangesStatus.Cancelled:
                    returnValue = Strings.ChangeLogStatus_Cancelled;
                    break;
            }

            return returnValue;
        }
    }
}
