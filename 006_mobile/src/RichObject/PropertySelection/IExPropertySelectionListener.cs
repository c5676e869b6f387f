namespace VELSANIA.UI.RichObject.PropertySelection
{
    /// <summary>
    /// Ex key infos selection listener.
    /// </summary>
    public interface IExPropertySelectionListener
    {
        /// <summary>
        /// Called when the selection state of the property named by key changes.
        /// </summary>
        void ValueChanged(string key, bool isSelected);
    }
}
