/*
 * Defines a filter selection mode and the IKeyInfo contract, which describes one key's identity,
 * display texts and icons, value typing, edit rules and line styling.
 */
namespace VELSANIA.Core.ResourcesData.Model
{
    public enum FilterSelection
    {
        /// <summary>
        /// NoFilter is value 0, so it is the default for an unset FilterSelection.
        /// </summary>
        NoFilter, CheckedList, UncheckedList
    }

    #region Keyinfo Identification Type

    // OCL_OCTypeIdentification shouldn't be use as ref anymore; use IKeyInfo to ref
    public interface IKeyInfo
    {
        string Id { get; set; }

        string Category { get; set; }

        string Name { get; set; }

        string Group { get; set; }

        string DisplayCategory { get; set; }

        string DisplayGroup { get; set; }

        string DisplayName { get; set; }

        string Description { get; set; }

        string KeyIcon { get; set; }

        string GroupIcon { get; set; }

        string CategoryIcon { get; set; }

        string ValueType { get; set; }

        string KeyValueType { get; set; }

        bool ReadOnly { get; set; }

        string DefaultValue { get; set; }

        /// <summary>
        /// Typed as decimal, unlike the string-typed value fields, so a step such as 0.1 stays
        /// exact.
        /// </summary>
        decimal StepPoint { get; set; }

        bool Required { get; set; }

        bool Advanced { get; set; }

        int KeyOrder { get; set; }

        string LineType { get; set; }

        string LineStyle { get; set; }

        string LineColor { get; set; }

        string Parent { get; set; }

        bool MultiLine { get; set; }
    }

    #endregion Keyinfo Identification Type
}
