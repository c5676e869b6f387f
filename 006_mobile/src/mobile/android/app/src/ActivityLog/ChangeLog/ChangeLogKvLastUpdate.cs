/*
 * Shows when a change row was last updated as a key/value entry, formatted as a date and time.
 */
using System;
using Android.Content;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI.Main.ChangeLog
{
    public class ChangeLogKvLastUpdate : BaseChangeLogKv
    {
        public ChangeLogKvLastUpdate(Context context) :
            base(context)
        {
            KeyInfo = new ChangeLogKeyInfoLastUpdate();
            KeyInfo.DisplayName = Strings.ChangeLogPropertyName_LastUpdate;
            KeyInfo.DisplayCategory = DisplayCategory;
        }

        public override void Initialize(MasterChangesTable changesInfo)
        {
            // KeyValueDataHelper formats LastUpdate as a DateTime value for display. RawValue
            // keeps the unformatted LastUpdate, so ordering follows the timestamp rather than the
            // formatted text.
            DisplayValue = KeyValueDataHelper.GetDisplayValue(ValueDataType.DateTime, changesInfo.LastUpdate, changesInfo.LastUpdate, 0, "", "");
            RawValue = changesInfo.LastUpdate;
        }
    }
}
