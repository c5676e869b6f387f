/*
 * Abstract base for the change-type entry. It installs a change-type key description labelled with
 * the change-type name and the General category set by the base constructor, and leaves Initialize
 * to subclasses.
 */
using Android.Content;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI.Main.ChangeLog
{
    public abstract class BaseChangeLogKvChangeType : BaseChangeLogKv
    {
        public BaseChangeLogKvChangeType(Context context) :
            base(context)
        {
            KeyInfo = new ChangeLogKeyInfoChangeType();
            KeyInfo.DisplayName = Strings.ChangeLogPropertyName_ChangeType;
            KeyInfo.DisplayCategory = DisplayCategory;
        }
    }
}
