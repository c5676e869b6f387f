
/*
 * Contract for one grid column: its key, names, width and position in the sort order.
 */
namespace VELSANIA.Plugins.Common.KeyValues.Core.Model
{
    public interface IKeyValuesColumnData
    {
        int SortOrder { get; set; }
        string Key { get; set; }
        string Name { get; set; }
        string DisplayName { get; set; }
        int Width { get; set; }
    }
}
