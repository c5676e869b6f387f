/*
 * Shows a change's error code as a key/value entry in the General category.
 */
using Android.Content;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI.Main.ChangeLog
{
    public class ChangeLogKvErrorCode : BaseChangeLogKv
    {
        public ChangeLogKvErrorCode(Context context) :
            base(context)
        {
            KeyInfo = new ChangeLogKeyInfoErrorCode();
            KeyInfo.DisplayName = Strings.ChangeLogPropertyName_ErrorCode;
            KeyInfo.DisplayCategory = DisplayCategory;
        }

        public override void Initialize(MasterChangesTable changesInfo)
        {
            // The display gets the code's ToString text, while RawValue keeps the code itself, so
            // comparisons use the value rather than its text.
            DisplayValue = changesInfo.ErrorCode.ToString();
            RawValue = changesInfo.ErrorCode;
        }
    }
}
