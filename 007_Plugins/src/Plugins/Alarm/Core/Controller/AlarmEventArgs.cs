/*
 * Event payload for alarm loads and bulk acknowledgements: all alarms, the ones newer than the
 * stored marker, and per-alarm errors. The setters are internal, so only this assembly fills them.
 */
namespace VELSANIA.Plugins.Alarm.Core.Controller
{
  using VELSANIA.Core;
  using VELSANIA.Plugins.Alarm.Core.Model;
  using System.Collections.Generic;

  public class AlarmEventArgs : BaseEventArgs
  {
    public AlarmEventArgs(object userState)
      : base(userState)
    {
    }

    public IEnumerable<AlarmDetailView> Alarms { get; internal set; }

    public IEnumerable<AlarmDetailView> NewAlarms { get; internal set; }

    public List<AlarmErrors> AlarmErrors { get; internal set; }
  }
}
