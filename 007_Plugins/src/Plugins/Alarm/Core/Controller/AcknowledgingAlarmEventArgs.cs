/*
 * Event arguments naming the alarm id being acknowledged; AlarmId is set only within this
 * assembly.
 */
using System;
using VELSANIA.Core;

namespace VELSANIA.Plugins.Alarm.Core.Controller
{
	public class AcknowledgingAlarmEventArgs : BaseEventArgs
	{
		public AcknowledgingAlarmEventArgs(Object userState) : base(userState)
		{
		}

        public string AlarmId { get; internal set; }
    }
}
