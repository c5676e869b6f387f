/*
 * Shows a change's error message text as a key/value entry in the General category.
 */
using Android.Content;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI.Main.ChangeLog
{
    public class ChangeLogKvErrorMessage : BaseChangeLogKv
    {
        public ChangeLogKvErrorMessage(Context context) :
            base(context)
        {
            KeyInfo = new ChangeLogKeyInfoErrorMessage();
            KeyInfo.DisplayName = Strings.ChangeLogPropertyName_Message;
            KeyInfo.DisplayCategory = DisplayCategory;
        }

        public override void Initialize(MasterChangesTable changesInfo)
        {
            // A null message displays as an empty string through the base setter, but RawValue
            // stays null.
            DisplayValue = changesInfo.ErrorMessage;
            RawValue = changesInfo.ErrorMessage;
        }
    }
}
