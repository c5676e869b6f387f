/*
 * Row kinds for the summary right menu: a header, then toggle rows.
 */
namespace VELSANIA.Plugins.Layer.UI
{
    public enum LayerSummaryRightMenuViewType
    {
        Header = 0,
        MenuToggleRow
    }
}
