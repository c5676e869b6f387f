/*
 * Supplies event arguments that carry one alarm detail, and an error helper whose message map adds
 * one alarm-specific code on top of the common ones.
 */
using VELSANIA.Core.Error;
using VELSANIA.Plugins.Alarm.Core.Resources.Strings;
using VELSANIA.UI;

namespace VELSANIA.Plugins.Alarm.UI
{
    class AcknowledgeAlarmEventArgs : System.EventArgs
    {
        public Core.Model.AlarmDetailView Alarm { get; internal set; }

        public AcknowledgeAlarmEventArgs() : base()
        {
        }
    }

    public class AlarmErrorHelper : VELSANIA.UI.CommonErrorHelper
    {
        public AlarmErrorHelper()
        {
            mMessageMap.Add(8392704, AlarmStrings.Alarm_Error_AcknowledgeGetAlarm);
        }
    }
}
