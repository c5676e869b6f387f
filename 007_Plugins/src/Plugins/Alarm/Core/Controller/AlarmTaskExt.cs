/*
 * Finds the controller registered in a scheduler under "AlarmTask", the value of
 * AlarmController.Name. It returns null when the host, its task map or the entry is missing. The
 * cast throws if another type is stored under that key.
 */
namespace VELSANIA.Plugins.Alarm.Core.Controller
{
  using VELSANIA.Core.Main.TaskScheduler;

  public static class AlarmTaskExt
  {
    public static AlarmController GetAlarmTask(this ITaskScheduler host)
    {
      if (host != null && host.Tasks != null && host.Tasks.ContainsKey("AlarmTask"))
      {
        return (AlarmController)host.Tasks["AlarmTask"];
      }

      return null;
    }
  }
}
