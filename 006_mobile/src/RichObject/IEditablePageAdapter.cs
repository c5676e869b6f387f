namespace VELSANIA.UI.RichObject
{
    /// <summary>
    /// store the user's edit info
    /// we can not save the value in the db, so we or get the value from this.
    /// </summary>
    public interface IEditablePageAdapter
    {
        /// <summary>
        /// check if the key info can edit or not.
        /// </summary>
        bool CanEdit { get; set; }
        /// <summary>
        /// check if need rednote.
        /// </summary>
        bool ShowIsRequiredIndicator { get; }
    }
}
