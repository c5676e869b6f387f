/*
 * Fetches active alarms from the server, optionally skipping warnings, and rebuilds the local
 * alarm cache from the reply.
 */
using System.Collections.Generic;
using VELSANIA.Core;
using VELSANIA.Plugins.Alarm.Core.DataProvider.Entity;
using VELSANIA.Plugins.Alarm.Core.Model;
using VELSANIA.Plugins.Core.Alarm.Parser;

namespace VELSANIA.Plugins.Alarm.Core.Controller
{
	public class GetActiveAlarmsCommand : APICommand
	{
		bool mIgnoreWarning;
		public GetActiveAlarmsCommand(bool ignoreWarning = false)
        {
            APIName = "GetActiveAlarms";
			mIgnoreWarning = ignoreWarning;
		}

		protected override object APICall()
		{
			return AlarmsEntity.Instance.GetActiveAlarms(null, mIgnoreWarning, this, HandleOnCompleted);
		}

		protected override void ParseResult()
		{
			// The table is cleared before saving, so the cache holds only this reply's alarms; an
			// empty reply leaves the cache empty.
			CoreManager.Instance.ServerDb.DbAccess.ClearTable<AlarmsCacheTable>();

			List<AlarmsCacheTable> listOfAlarms = AlarmDataParser.Instance.ParseAlarms(Result.Value);

			if (listOfAlarms.Count > 0)
				CoreManager.Instance.ServerDb.DbAccess.SaveItems<AlarmsCacheTable>(listOfAlarms, true);



		}

	}
}
