/*
 * Acknowledges a single alarm through the server, and maps alarm type names to and from the
 * AlarmType enum. The command looks up the cached alarm row by id, marks it in memory as
 * acknowledged by the saved user, serializes that row to JSON and sends it with the id. When the
 * reply arrives, ParseResult replaces the cached row with the server's version. AlarmTypes is
 * stateless and does not depend on the command.
 */
using System;
using VELSANIA.Core;
using VELSANIA.Core.Error;
using VELSANIA.Plugins.Alarm.Core.DataProvider.Entity;
using VELSANIA.Plugins.Alarm.Core.Model;
using VELSANIA.Plugins.Core.Alarm.Parser;
using Common.Util;


namespace VELSANIA.Plugins.Alarm.Core.Controller
{
    public class AcknowledgeAlarmCommand : APICommand
    {
        string mAlarmId;

        public AcknowledgeAlarmCommand(string alarmId)
        {
            APIName = "AcknowledgeAlarmCommand";

            mAlarmId = alarmId;
        }

        protected override object APICall()
        {

            AlarmsCacheTable alarmtable = CoreManager.Instance.ServerDb.DbAccess.Find<AlarmsCacheTable>(mAlarmId);
            // A missing cache row stops the command before any request is sent: the result is
            // flagged as an error and null is returned instead of a request handle.
            if (alarmtable == null)
            {
                D.LogW("Failed to acknowledge alarm: Unable to get instance");
                Result.State = global::Common.Data.ResultState.Error;
                ErrData = new ErrorData();
                ErrData.Code = 8392704;
                ErrData.Origin = ErrorOrigin.Command;
                return null;
            }

            // These edits are not written to the local table here; they only shape the JSON body,
            // and the stored row changes only when ParseResult saves the server's version.
            alarmtable.AcknowledgedBy = CoreManager.Instance.AppSettings.SavedUser;
            alarmtable.CanAcknowledged = false;
            alarmtable.IsAcknowledged = true;
            alarmtable.AcknowledgedTime = DateTime.Now;
            alarmtable.AcknowledgePinCodeRequired = false;


            string stringAlarmInfo= string.Empty;
            stringAlarmInfo = AlarmDataParser.Instance.ParseAlarmInfoToJson(alarmtable);
            return AlarmsEntity.Instance.AcknowledgeAlarm(mAlarmId, stringAlarmInfo, this, HandleOnCompleted);
        }


	    protected override void ParseResult()
	    {
	        AlarmsCacheTable alarm = AlarmDataParser.Instance.ParseSingleAlarm(Result.Value);


            //save final result
            CoreManager.Instance.ServerDb.DbAccess.Update(alarm);

        }
    }

    public static class AlarmTypes
    {
        public static AlarmType GetAlarmType(string type)
        {
            if (string.IsNullOrEmpty(type))
                return AlarmType.Alarm;

            // Matching is case-sensitive, so "warning" falls to the default and yields Alarm, as
            // do null and empty strings.
            switch (type)
            {
                case "Warning":
                    return AlarmType.Warning;

                case "Alarm":
                    return AlarmType.Alarm;

                default:
                    return AlarmType.Alarm;
            }
        }

        public static string GetAlarmTypeInString(AlarmType type)
        {
            switch (type)
            {
                case AlarmType.Warning:
                    return "Warning";
                case AlarmType.Alarm:
                    return "Alarm";
                default:
                    return "Alarm";
            }
        }
    }
}
