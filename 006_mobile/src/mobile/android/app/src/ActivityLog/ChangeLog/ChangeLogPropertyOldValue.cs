/*
 * Exposes the old value recorded for a change as a name/value property, labelled with the
 * old-value resource string.
 */
namespace VELSANIA.UI.Main.ChangeLog
{
    public class ChangeLogPropertyOldValue : BaseChangeLogProperty
    {
        public override string DisplayName
        {
            get
            {
                return Core.Resources.Strings.Strings.ChangeLogPropertyName_OldValue;
            }
        }

        public override string DisplayValue
        {
            get
            {
                // Without a row, the value is an empty string. With a row, OldValue is returned as
                // stored, which may be null.
                if (ChangesInfo != null)
                {
                    return ChangesInfo.OldValue;
                }
                return string.Empty;
            }
        }

        public ChangeLogPropertyOldValue() :
            base()
        {

        }
    }
}
