/*
 * Serves alarm requests on mock machines without a server. Queries build a MockAlarmsDataProvider
 * and pass its JSON and status to RequestMock. Acknowledge calls echo the caller's data back as
 * Success with HTTP 202 Accepted.
 */
using System.Net;

using VELSANIA.Core.DataProvider.Entity;

namespace VELSANIA.Plugins.Alarm.Core.DataProvider.Entity
{
	public class MockAlarmsEntity : AlarmsEntity
	{

		public MockAlarmsEntity()
			: base()
		{
		}

		public override object GetAlarms(string[] locations, object userState, OnRequestCompleted completedHandler) {
			// Arguments evaluate left to right, so ResultState and StatusCode are read after
			// GetData has run.
			MockAlarmsDataProvider provider = new MockAlarmsDataProvider (locations);

			return RequestMock (provider.GetData(), provider.ResultState, provider.StatusCode, userState, completedHandler);
		}

		public override object GetActiveAlarms(string[] locations, bool ignoreWarning, object userState, OnRequestCompleted completedHandler) {
			// ignoreWarning is dropped, so the result holds both alarms and warnings, the same as
			// GetAlarms.
			return GetAlarms (locations, userState, completedHandler);
		}

		public override object GetWarnings(string[] locations, object userState, OnRequestCompleted completedHandler) {
			// true makes the provider skip alarm categories and return only warnings.
			MockAlarmsDataProvider provider = new MockAlarmsDataProvider (locations, true);

			return RequestMock (provider.GetData (), provider.ResultState, provider.StatusCode, userState, completedHandler);
		}

		public override object AcknowledgeAlarm (string id, string data, object userState, OnRequestCompleted completedHandler)
		{
			// Nothing is stored; the request data comes straight back as the response.
			return RequestMock (data, global::Common.Data.ResultState.Success, HttpStatusCode.Accepted, userState, completedHandler);
		}

		public override object AcknowledgeMultipleAlarm (string data, object userState, OnRequestCompleted completedHandler)
		{
			return RequestMock (data, global::Common.Data.ResultState.Success, HttpStatusCode.Accepted, userState, completedHandler);
		}

        public override object AcknowledgeAlarmPincode(string id, string data, string pinCode, object userState, OnRequestCompleted completedHandler)
        {
            return RequestMock(data, global::Common.Data.ResultState.Success, System.Net.HttpStatusCode.Accepted, userState, completedHandler);
        }
    }
}
