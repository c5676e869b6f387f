/*
 * View types for the right menu's header and menu rows.
 */
namespace VELSANIA.UI.Main.RightMenu
{
    public enum RightMenuViewType
    {
        Header = 0,
        MenuRow =1
    }
}
