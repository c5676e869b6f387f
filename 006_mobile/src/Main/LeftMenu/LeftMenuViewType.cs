/*
 * View types for the left menu's header, menu rows and connection rows.
 */
namespace VELSANIA.UI.Main.LeftMenu
{
    public enum LeftMenuViewType
    {
        Header = 0,
        MenuRow = 1,
        MenuConnectionRow = 2
    }
}
