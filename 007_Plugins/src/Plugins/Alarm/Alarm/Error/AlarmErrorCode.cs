/*
 * Holds a numeric error code constant used by the alarm plugin.
 */
namespace VELSANIA.Plugins.Alarm.Core.Error
{
    public class AlarmErrorCode
    {
        public const int ACKNOWLEDGE_GET_ALARM = 8392704;
    }
}
