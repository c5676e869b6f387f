using VELSANIA.Core.Grid;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.ResourcesData.Controller
{
    /// <summary>
    /// GetRawValue returns IComparable so values can be compared without knowing their type;
    /// comparing two different underlying types may throw.
    /// </summary>
    public interface IObjProperty
    {
        // Metadata
        ObjMetadata Metadata { get; }

        // Value
        string Value { get; set; }

        // Initialise all fields
        void Initialize();

        // Get the display value to be viewed
        string GetDisplay();

        // Get the actual typed value from the string
        System.IComparable GetRawValue();

        // Get the grid cell object
        GridCellData GetGridCell();

        // Check object value min max
        bool CheckMinMax();

        // Check if it meets the required field if it has been set to required
        bool IsRequiredFieldFillIn();

        // Check if it is empty value
        bool IsEmptyValue();
    }

    /// <summary>
    /// Adds the index lookups of IMasterdataObjPropertyHelper to IObjProperty. GetDataDisplay by id
    /// is not included; Initialize comes from IObjProperty.
    /// </summary>
    public interface ITypeObjectObjProperty : IObjProperty
    {
        /// <summary>
        /// Returns the value at the given dataset index; it pairs with GetDataDisplayByIndex for
        /// the same index.
        /// </summary>
        string GetDataValueByIndex(int index);

        // Get the display value from the Masterdata dataset based on given data index
        string GetDataDisplayByIndex(int index);

        // Get the index from the Masterdata dataset based on given data id
        int GetIndexOfData(string dataId);

        // Get the count of Masterdata dataset
        int GetDataCount();

        // Get the caption
        string GetCaption(int index);

        // Get the property which need to be with "subcaption" with the image's caption
        string GetSubCaption(int index);
    }
}
