/*
 * View types for the property detail list's header and object rows.
 */
namespace VELSANIA.UI.RichObject.PropertyDetail
{
    public enum DetailPageViewType
    {
        Header = 0,
        RichedObject = 1
    }
}
