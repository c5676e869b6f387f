/*
 * Keys for two stored alarm timestamps, numbered 0 and 1.
 */
namespace VELSANIA.Plugins.Alarm.Core.Controller
{
	public enum AlarmSettingType
	{
		LastAlarmTimestamp = 0,
		LastUpdatedAlarmTimestamp = 1

	}
}
