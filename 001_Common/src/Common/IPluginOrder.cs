/*
 * Supplies the category and plugin name arrays whose positions decide plugin sort order.
 */
namespace Common
{
    public interface IPluginOrder
    {
        string[] Categories { get; }
        string[] Plugins { get; }
    }
}
