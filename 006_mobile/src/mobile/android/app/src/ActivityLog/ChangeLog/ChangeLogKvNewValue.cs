/*
 * Shows the new value recorded for a change, placed in the Details category.
 */
using Android.Content;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI.Main.ChangeLog
{
    public class ChangeLogKvNewValue : BaseChangeLogKv
    {
        public ChangeLogKvNewValue(Context context) :
            base(context)
        {
            KeyInfo = new ChangeLogKeyInfoNewValue();
            KeyInfo.DisplayName = Strings.ChangeLogPropertyName_NewValue;
            // Only KeyInfo gets the Details category; this entry's own DisplayCategory keeps the
            // General value from the base constructor.
            KeyInfo.DisplayCategory = Strings.ChangeLogPropertyCategory_Details;
        }

        public override void Initialize(MasterChangesTable changesInfo)
        {
            // A null or empty NewValue displays as "-" so the cell is not blank, while RawValue
            // keeps the original value, null included.
            DisplayValue = string.IsNullOrEmpty(changesInfo.NewValue) ? "-" : changesInfo.NewValue;
            RawValue = changesInfo.NewValue;
        }
    }
}
