/*
 * Shows the old value recorded for a change, placed in the Details category.
 */
using Android.Content;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI.Main.ChangeLog
{
    public class ChangeLogKvOldValue : BaseChangeLogKv
    {
        public ChangeLogKvOldValue(Context context) :
            base(context)
        {
            KeyInfo = new ChangeLogKeyInfoOldValue();
            KeyInfo.DisplayName = Strings.ChangeLogPropertyName_OldValue;
            // Only KeyInfo gets the Details category; this entry's own DisplayCategory stays
            // General.
            KeyInfo.DisplayCategory = Strings.ChangeLogPropertyCategory_Details;
        }

        public override void Initialize(MasterChangesTable changesInfo)
        {
            // A null or empty OldValue displays as "-", while RawValue keeps the original value,
            // null included.
            DisplayValue = string.IsNullOrEmpty(changesInfo.OldValue) ? "-" : changesInfo.OldValue;
            RawValue = changesInfo.OldValue;
        }
    }
}
