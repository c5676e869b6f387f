/*
 * Alarm severity kinds; Warning takes the implicit value 1.
 */
namespace VELSANIA.Plugins.Alarm.Core.Controller
{
    public enum AlarmType
    {
        Alarm = 0,
        Warning
    }
}
