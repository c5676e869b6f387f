/*
 * View types for header and row cells in a sectioned list adapter.
 */
namespace VELSANIA.UI
{
    public enum ListViewType
    {
        Header = 0,
        Row = 1,
    }
}
