/*
 * Abstract base for the type entry. It installs a type key description labelled with the type name
 * and the General category set by the base constructor, and leaves Initialize to subclasses.
 */
using Android.Content;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI.Main.ChangeLog
{
    public abstract class BaseChangeLogKvType : BaseChangeLogKv
    {
        public BaseChangeLogKvType(Context context) :
            base(context)
        {
            KeyInfo = new ChangeLogKeyInfoType();
            KeyInfo.DisplayName = Strings.ChangeLogPropertyName_Type;
            KeyInfo.DisplayCategory = DisplayCategory;
        }
    }
}
