/*
 * Shows the id of the changed object, placed in the Details category.
 */
using Android.Content;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI.Main.ChangeLog
{
    public class ChangeLogKvObjId : BaseChangeLogKv
    {
        public ChangeLogKvObjId(Context context) :
            base(context)
        {
            KeyInfo = new ChangeLogKeyInfoObjId();
            KeyInfo.DisplayName = Strings.ChangeLogPropertyName_ObjId;
            // Only KeyInfo gets the Details category; this entry's own DisplayCategory stays
            // General.
            KeyInfo.DisplayCategory = Strings.ChangeLogPropertyCategory_Details;
        }

        public override void Initialize(MasterChangesTable changesInfo)
        {
            // A null ObjectId displays as an empty string, while RawValue stays null.
            DisplayValue = changesInfo.ObjectId;
            RawValue = changesInfo.ObjectId;
        }
    }
}
