/*
 * Extra key under which a plugin name is carried in notification intents.
 */
namespace VELSANIA.UI
{
    public static class NotificationIntent
    {
        public const string PLUGIN_NAME = "PluginName";
    }
}
