/*
 * Exposes a change row's Id as a name/value property by delegating both to a ChangeLogIdProperty.
 * That object gets the row only when Initialize assigns its Obj, so DisplayValue should be read
 * after Initialize.
 */
using VELSANIA.Core.Main;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.ResourcesData.Controller;

namespace VELSANIA.UI.Main.ChangeLog
{
    public class ChangeLogPropertyId : BaseChangeLogProperty
    {
        private ChangeLogIdProperty mProp;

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

        public ChangeLogPropertyId() :
            base()
        {
            mProp = new ChangeLogIdProperty();
        }

        public override void Initialize(MasterChangesTable changesInfo)
        {
            base.Initialize(changesInfo);

            // base.Initialize keeps the row in ChangesInfo as well, so mProp and the base class
            // see the same row.
            mProp.Obj = changesInfo;
        }
    }
}
