/*
 * Exposes a change's last-update time as a name/value property by delegating both to a
 * ChangeLogLastUpdateProperty. DisplayName comes from its metadata and DisplayValue from
 * GetDisplay, which sees the row only after Initialize sets mProp.Obj.
 */
using VELSANIA.Core.Main;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.ResourcesData.Controller;

namespace VELSANIA.UI.Main.ChangeLog
{
    public class ChangeLogPropertyLastUpdate : BaseChangeLogProperty
    {
        private ChangeLogLastUpdateProperty mProp;

        public override string DisplayName
        {
            get
            {
                return mProp.Metadata.DisplayName;
            }
        }

        public override string DisplayValue
        {
            get
            {
                return mProp.GetDisplay();
            }
        }

        public ChangeLogPropertyLastUpdate() :
            base()
        {
            mProp = new ChangeLogLastUpdateProperty();
        }

        public override void Initialize(MasterChangesTable changesInfo)
        {
            base.Initialize(changesInfo);

            // base.Initialize also stores the row in ChangesInfo, keeping both views of the row
            // consistent.
            mProp.Obj = changesInfo;
        }
    }
}
