/*
 * Shows how many times a change has been retried as a key/value entry in the General category.
 */
using Android.Content;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI.Main.ChangeLog
{
    public class ChangeLogKvRetryCount : BaseChangeLogKv
    {
        public ChangeLogKvRetryCount(Context context) :
            base(context)
        {
            KeyInfo = new ChangeLogKeyInfoObjId();
            KeyInfo.DisplayName = Strings.ChangeLogPropertyName_RetryCount;
            KeyInfo.DisplayCategory = DisplayCategory;
        }

        public override void Initialize(MasterChangesTable changesInfo)
        {
            // The display gets the count's text, while RawValue keeps the count itself, so
            // ordering follows its value and not its string.
            DisplayValue = changesInfo.RetryCount.ToString();
            RawValue = changesInfo.RetryCount;
        }
    }
}
