/*
 * Holds one error entry parsed from a multiple-alarm acknowledgement reply, with every field kept
 * as a string.
 */
using System;

namespace VELSANIA.Plugins.Alarm.Core.Controller
{
	public class AlarmErrors
	{
		public string HttpCode { get; set; }

		public string Code { get; set; }

		public string Type { get; set; }

        public string Message { get; set; }

        public string Extra { get; set; }

	}
}
