namespace VELSANIA.Core.ResourcesData.Controller
{
    /// <summary>
    /// The index and id lookups all address the dataset counted by GetDataCount; Initialize loads
    /// that dataset before they are used.
    /// </summary>
    public interface IMasterdataObjPropertyHelper
    {
        // Initialised the masterdata dataset
        void Initialize();

        // Get the display value from the Masterdata dataset based on given data id
        string GetDataDisplay(string dataId);

        // Get the value from the Masterdata dataset based on given data index
        string GetDataValueByIndex(int index);

        // Get the display value from the Masterdata dataset based on given data index
        string GetDataDisplayByIndex(int index);

        // Get the index from the Masterdata dataset based on given data id
        int GetIndexOfData(string dataId);

        // Get the count of Masterdata dataset
        int GetDataCount();

        // Get the character to be used for image generation
        string GetCaption(int index);

        // Get the property which need to be with "subcaption" with the image's caption
        string GetSubCaption(int index);
    }
}
