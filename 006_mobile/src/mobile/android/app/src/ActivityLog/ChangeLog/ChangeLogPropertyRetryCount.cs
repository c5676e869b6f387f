/*
 * Exposes a change's retry count as a name/value property, labelled with the retry-count resource
 * string.
 */
namespace VELSANIA.UI.Main.ChangeLog
{
    public class ChangeLogPropertyRetryCount : BaseChangeLogProperty
    {
        public override string DisplayName
        {
            get
            {
                return Core.Resources.Strings.Strings.ChangeLogPropertyName_RetryCount;
            }
        }

        public override string DisplayValue
        {
            get
            {
                // Without a row, the value is an empty string. With a row, the count is shown as
                // its ToString text, for example 0 becomes "0".
                if (ChangesInfo != null)
                {
                    return ChangesInfo.RetryCount.ToString();
                }
                return string.Empty;
            }
        }

        public ChangeLogPropertyRetryCount() :
            base()
        {

        }
    }
}
