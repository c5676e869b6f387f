namespace VELSANIA.UI.RichObject.KeyInfoSelector
{
    /// <summary>
    /// Ex key infos selection listener.
    /// </summary>
    public interface IExKeyInfosSelectionListener
    {
        /// <summary>
        /// Called when the selection state of the entry named by key changes.
        /// </summary>
        void ValueChanged(string key, bool isSelected);
    }
}
