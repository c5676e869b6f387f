/*
 * Exposes a change's status as a name/value property by delegating both to a
 * ChangeLogStatusProperty. DisplayName comes from its metadata and DisplayValue from GetDisplay.
 * Initialize must run first, since that is where mProp receives the row.
 */
using VELSANIA.Core.Main;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.ResourcesData.Controller;

namespace VELSANIA.UI.Main.ChangeLog
{
    public class ChangeLogPropertyStatus : BaseChangeLogProperty
    {
        private ChangeLogStatusProperty mProp;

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

        public ChangeLogPropertyStatus() :
            base()
        {
            mProp = new ChangeLogStatusProperty();
        }

        public override void Initialize(MasterChangesTable changesInfo)
        {
            base.Initialize(changesInfo);

            // base.Initialize also stores the row in ChangesInfo, so the base class and mProp
            // refer to the same row.
            mProp.Obj = changesInfo;
        }
    }
}
