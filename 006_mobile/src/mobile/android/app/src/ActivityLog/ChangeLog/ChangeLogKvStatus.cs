/*
 * Shows a change's status as readable text, using ChangeLogUIHelper to turn the stored status into
 * a label.
 */
using Android.Content;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.UI.Main.ChangeLog.Helper;

namespace VELSANIA.UI.Main.ChangeLog
{
    public class ChangeLogKvStatus : BaseChangeLogKv
    {
        public ChangeLogKvStatus(Context context) :
            base(context)
        {
            KeyInfo = new ChangeLogKeyInfoStatus();
            KeyInfo.DisplayName = Strings.ChangeLogPropertyName_Status;
            KeyInfo.DisplayCategory = DisplayCategory;
        }

        public override void Initialize(MasterChangesTable changesInfo)
        {
            // A new helper is created on each Initialize call; no helper state is kept between
            // rows.
            ChangeLogUIHelper helper = new ChangeLogUIHelper();
            // The stored status is cast to ChangesStatus so the helper can map it to text.
            // RawValue keeps the stored status, so ordering follows status values rather than
            // labels.
            DisplayValue = helper.GetChangesStatusString((ChangesStatus)changesInfo.Status);
            RawValue = changesInfo.Status;
        }
    }
}
