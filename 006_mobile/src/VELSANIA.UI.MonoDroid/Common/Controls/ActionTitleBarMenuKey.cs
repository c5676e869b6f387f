namespace VELSANIA.UI.Common.Controls
{
    /// <summary>
    /// Ids of the title bar's action items.
    /// </summary>
    public enum ActionTitleBarMenuKey
    {
        Save = 1
    }
}
