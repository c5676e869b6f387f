/*
 * Tells OnClearData whether the server or the culture changed.
 */
namespace Common.Plugins
{
    public enum PluginClearReason
    {
        ServerChanged,
        CultureChanged
    }
}
