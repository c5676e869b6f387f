/*
 * Alarm view row with an added list position and header flag.
 */
namespace VELSANIA.Plugins.Alarm.Core.Model
{
  public class DashboardAlarmDetailView : AlarmDetailView
  {
    public int Position { get; set; }

    public bool IsHeader { get; set; }
  }
}
