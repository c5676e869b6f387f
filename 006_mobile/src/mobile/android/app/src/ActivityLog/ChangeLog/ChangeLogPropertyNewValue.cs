/*
 * Exposes the new value recorded for a change as a name/value property, labelled with the
 * new-value resource string.
 */
namespace VELSANIA.UI.Main.ChangeLog
{
    public class ChangeLogPropertyNewValue : BaseChangeLogProperty
    {
        public override string DisplayName
        {
            get
            {
                return Core.Resources.Strings.Strings.ChangeLogPropertyName_NewValue;
            }
        }

        public override string DisplayValue
        {
            get
            {
                // Without a row, the value is an empty string. With a row, NewValue is returned
                // unchanged, so it can be null.
                if (ChangesInfo != null)
                {
                    return ChangesInfo.NewValue;
                }
                return string.Empty;
            }
        }

        public ChangeLogPropertyNewValue() :
            base()
        {

        }
    }
}
