/*
 * Event arguments carrying an acknowledged alarm's detail view; only code in the same assembly can
 * set Alarm.
 */
using System;
using VELSANIA.Core; 
using VELSANIA.Plugins.Alarm.Core.Model;

namespace VELSANIA.Plugins.Alarm.Core.Controller
{
    public class AcknowledgeAlarmEventArgs : BaseEventArgs
    {
        public AcknowledgeAlarmEventArgs(Object userState)
            : base(userState)
        {
        }

        public AlarmDetailView Alarm { get; internal set; }
    }
}
