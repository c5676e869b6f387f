/*
 * Shows a change row's Id as a key/value entry in the General category.
 */
using Android.Content;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI.Main.ChangeLog
{
    public class ChangeLogKvId : BaseChangeLogKv
    {
        public ChangeLogKvId(Context context) :
            base(context)
        {
            KeyInfo = new ChangeLogKeyInfoId();
            KeyInfo.DisplayName = Strings.ChangeLogPropertyName_Id;
            KeyInfo.DisplayCategory = DisplayCategory;
        }

        public override void Initialize(MasterChangesTable changesInfo)
        {
            // The text form is for display only; RawValue keeps the Id itself so that comparisons
            // use the value, not its string.
            DisplayValue = changesInfo.Id.ToString();
            RawValue = changesInfo.Id;
        }
    }
}
