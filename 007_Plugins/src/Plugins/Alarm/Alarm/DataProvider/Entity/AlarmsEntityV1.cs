/*
 * Builds version 1 alarm queries: each method starts from the relative path "alarms", appends
 * parameters through QueryHelper.MakeQuery with one queryStr shared by ref, and sends the result
 * through the base Request.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using VELSANIA.Core.DataProvider.Entity;

namespace VELSANIA.Plugins.Alarm.Core.DataProvider.Entity
{
	public class AlarmsEntityV1 : AlarmsEntity
	{

		public AlarmsEntityV1()
			: base()
		{
		}

		public override object GetAlarms(string[] locations, object userState, OnRequestCompleted completedHandler) {
			string queryStr = "?";
			string path = "alarms";

			// In version 1, location ids are joined with "+".
			path += QueryHelper.MakeQuery (ref queryStr, "location", locations, "+");

			return Request (path, null, userState, completedHandler, true);
		}

		public override object GetActiveAlarms(string[] locations, bool ignoreWarning, object userState, OnRequestCompleted completedHandler) {
			string queryStr = "?";
			string path = "alarms";

			// The IsActive filter goes in before the locations; ignoreWarning is not sent by this
			// version.
			path += QueryHelper.MakeQuery (ref queryStr, "IsActive", "true");
			path += QueryHelper.MakeQuery (ref queryStr, "location", locations, "+");

			return Request (path, null, userState, completedHandler, true);
		}
	}
}
