/*
 * Exposes the changed object's id as a name/value property, labelled with the object-id resource
 * string.
 */
namespace VELSANIA.UI.Main.ChangeLog
{
    public class ChangeLogPropertyObjId : BaseChangeLogProperty
    {
        public override string DisplayName
        {
            get
            {
                return Core.Resources.Strings.Strings.ChangeLogPropertyName_ObjId;
            }
        }

        public override string DisplayValue
        {
            get
            {
                // Without a row, the value is an empty string. With a row, ObjectId is returned as
                // stored, null included.
                if (ChangesInfo != null)
                {
                    return ChangesInfo.ObjectId;
                }
                return string.Empty;
            }
        }

        public ChangeLogPropertyObjId() :
            base()
        {

        }
    }
}
