using System.Collections.Generic;
using VELSANIA.Plugins.Alarm.Core.Controller;

namespace Plugins.Alarm.Core.Operation
{
    /// <summary>
    /// Keeps the alarms whose acknowledgement is on its way to the server.
    /// </summary>
    public class AlarmOperationController
    {
        readonly HashSet<string> mAcknowledging = new HashSet<string>();

        public void AlarmAcknowledging(object sender, AcknowledgingAlarmEventArgs e)
        {
            mAcknowledging.Add(e.AlarmId);
        }

        public void AlarmAcknowledged(object sender, AcknowledgeAlarmEventArgs e)
        {
            if (e.Alarm != null)
            {
                mAcknowledging.Remove(e.Alarm.Id);
            }
        }
    }
}
