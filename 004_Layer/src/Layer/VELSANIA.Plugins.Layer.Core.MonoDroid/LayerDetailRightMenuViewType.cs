/*
 * Row kinds for the detail right menu; the last four members alias the first four values.
 */
namespace VELSANIA.Plugins.Layer.UI
{
    public enum LayerDetailRightMenuViewType
    {
        Header = 0,
        MenuRow,
        MenuToggleRow,
        MenuLocationRow,
        EmptyRow = Header,
        Toggle = MenuToggleRow,
        Normal = MenuRow,
        Toggle2 = MenuLocationRow
    }
}
