/*
 * Builds version 2 alarm requests, with queries that use comma-joined locations and acknowledge
 * calls that upload data. GET-style queries build an "alarms" path and append parameters through
 * QueryHelper.MakeQuery, which shares one queryStr by ref, then call Request. Acknowledgement goes
 * through Upload, using PUT on a single alarm's IsAcknowledged resource or POST on the
 * collection-level one.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using VELSANIA.Core.DataProvider.Entity;

namespace VELSANIA.Plugins.Alarm.Core.DataProvider.Entity
{
	public class AlarmsEntityV2 : AlarmsEntity
	{

		public AlarmsEntityV2()
			: base()
		{
		}
		
		public override object GetAlarms(string[] locations, object userState, OnRequestCompleted completedHandler) {
			string queryStr = "?";
			string path = "alarms";
			
			// Version 2 joins location ids with "," instead of the "+" used by version 1.
			path += QueryHelper.MakeQuery (ref queryStr, "location", locations, ",");
			
			return Request (path, null, userState, completedHandler, true);
		}

		public override object GetActiveAlarms(string[] locations, bool ignoreWarning, object userState, OnRequestCompleted completedHandler) {
			string queryStr = "?";
			string path = "alarms";
			
			path += QueryHelper.MakeQuery (ref queryStr, "IsActive", "true");
			// When ignoreWarning is false, null is passed rather than "false".
			path += QueryHelper.MakeQuery (ref queryStr, "IgnoreWarning", ignoreWarning ? "true" : null);
			path += QueryHelper.MakeQuery (ref queryStr, "location", locations, ",");
			
			return Request (path, null, userState, completedHandler, true);
		}

		public override object AcknowledgeAlarm (string id, string data, object userState, OnRequestCompleted completedHandler)
		{
            // The id is placed directly into the path; for example, id "7" gives
            // "alarms/7/IsAcknowledged". The body is the caller's data, unchanged.
            string path = string.Format ("alarms/{0}/IsAcknowledged", id);
            return Upload ("PUT", path, data, userState, completedHandler);
        }

        public override object AcknowledgeAlarmPincode (string id, string data, string pinCode, object userState, OnRequestCompleted completedHandler)
        {
            string queryStr = "?";
            string path = string.Format("alarms/{0}/IsAcknowledged", id);

            // The pin code goes on the same PUT path as a query parameter, not in the body.
            path += QueryHelper.MakeQuery(ref queryStr, "pincode", pinCode);

            return Upload("PUT", path, data, userState, completedHandler);
		}

        public override object AcknowledgeMultipleAlarm (string data, object userState, OnRequestCompleted completedHandler)
        {
            // Not tied to any one alarm id; which alarms are affected depends only on the caller's
            // data.
            string path = "alarms/IsAcknowledged";
            return base.Upload ("POST", path, data, userState, completedHandler);
        }
    }
}
