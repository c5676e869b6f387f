/*
 * Plugin contract that reports the current alarm count as an integer.
 */
namespace VELSANIA.Core.Plugins
{
    public interface IAlarmPlugin
    {
        int GetAlarmCount();
    }
}
