/*
 * Abstract base for the object-info entry. Its label comes from the subclass's DisplayName and its
 * value from the row's ObjectInfo text.
 */
using Android.Content;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.ResourcesData.Controller;

namespace VELSANIA.UI.Main.ChangeLog
{
    public abstract class BaseChangeLogKvObjInfo : BaseChangeLogKv
    {
        public abstract string DisplayName { get;}

        public BaseChangeLogKvObjInfo(Context context) :
            base(context)
        {
            KeyInfo = new ChangeLogKeyInfoObjInfo();
            // DisplayName is read here, while the base constructor chain is still running, so an
            // override must not depend on fields that its own constructor assigns.
            KeyInfo.DisplayName = DisplayName;
            KeyInfo.DisplayCategory = DisplayCategory;
        }

        public override void Initialize(MasterChangesTable changesInfo)
        {
            // A null ObjectInfo displays as an empty string but stays null as RawValue.
            DisplayValue = changesInfo.ObjectInfo;
            RawValue = changesInfo.ObjectInfo;
        }
    }
}
