/*
 * Plugin hook for deleting invalid server settings that belong to one profile id.
 */
namespace VELSANIA.Core.Main.Setting
{
    public interface IPluginServerSetting
    {
        void DeleteInvalidServerSetting(int profileId);
    }
}
