/*
 * View types for the multi-edit list; ITEM and ROW are aliases with the same values.
 */
namespace VELSANIA.UI.RichObject.PropertyMultiEdit
{
    public enum MultiEditDetailPageViewType
    {
        Header = 0,
        Row = 1,

        // Other names
        ITEM = Header,
        ROW = Row
    }
}
