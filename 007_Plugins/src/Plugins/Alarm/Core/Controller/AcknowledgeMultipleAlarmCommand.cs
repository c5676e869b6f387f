/*
 * Acknowledges several alarms in one request. APICall serializes the id list, the acknowledgement
 * flag, the saved user and the current time into a single body. When the reply arrives,
 * ParseResult reads per-alarm errors into AlarmErrors and, only if there are none, marks each
 * listed cached alarm as acknowledged locally. Alarms returned in the reply are then written to
 * the cache in every case.
 */
using System.Collections.Generic;
using VELSANIA.Core;
using VELSANIA.Core.Error;
using VELSANIA.Plugins.Alarm.Core.DataProvider.Entity;
using VELSANIA.Plugins.Alarm.Core.Model;
using VELSANIA.Plugins.Core.Alarm.Parser;
using Common.Util;

namespace VELSANIA.Plugins.Alarm.Core.Controller
{
    public class AcknowledgeMultipleAlarmCommand : APICommand
    {
        public List<string> AlarmIds;

        /// <summary>
        /// Starts empty and is replaced by the parsed error list in ParseResult, so callers should
        /// read it after completion.
        /// </summary>
        public List<AlarmErrors> AlarmErrors;

        public AcknowledgeMultipleAlarmCommand(List<string> alarmIds)
        {
            APIName = "AcknowledgeMultipleAlarmCommand";

            AlarmIds = alarmIds;

            AlarmErrors = new List<AlarmErrors>();
        }

        protected override object APICall()
        {
                    string body = string.Empty;
			body = AlarmDataParser.Instance.ParseAlarmMultipleAcknowledgeToJson(AlarmIds, true,CoreManager.Instance.AppSettings.SavedUser, System.DateTime.Now);

			return AlarmsEntity.Instance.AcknowledgeMultipleAlarm(body, this, HandleOnCompleted);
        }

		void AcknowledgeAlarm()
		{
			foreach(string alarmId in AlarmIds)
			{
				AlarmsCacheTable alarmtable = CoreManager.Instance.ServerDb.DbAccess.Find<AlarmsCacheTable>(alarmId);
			    // An id missing from the cache sets the error state, but the loop continues, so
			    // the remaining alarms are still updated.
			    if (alarmtable == null)
			    {
			        D.LogW("Failed to acknowledge alarm: Unable to get instance");
			        Result.State = global::Common.Data.ResultState.Error;
			        ErrData = new ErrorData();
			        ErrData.Code = 8392704;
			        ErrData.Origin = ErrorOrigin.Command;
			        continue;
			    }

			    alarmtable.AcknowledgedBy = CoreManager.Instance.AppSettings.SavedUser;
			    alarmtable.CanAcknowledged = false;
			    alarmtable.IsAcknowledged = true;
			    alarmtable.AcknowledgedTime = System.DateTime.Now;
			    CoreManager.Instance.ServerDb.DbAccess.Update(alarmtable);
			}
		}

        protected override void ParseResult()
        {
            List<AlarmErrors> result = AlarmDataParser.Instance.ParseAlarmMultipleAcknowledgeError(Result.Value);
            AlarmErrors = result;
            // Local marking runs only when the reply holds no errors; for example, one error among
            // three ids leaves all three cached rows unmarked here.
            if (AlarmErrors.Count == 0)
            {
                AcknowledgeAlarm();
            }

            //Get saved anyway, because we are only saving the successfully acknowledged alarms.
            List<AlarmsCacheTable> alarms = AlarmDataParser.Instance.ParseAlarms(Result.Value);
            foreach (AlarmsCacheTable alarm in alarms)
            {
                //save final result
                CoreManager.Instance.ServerDb.DbAccess.Update(alarm);
            }
        }
    }
}
