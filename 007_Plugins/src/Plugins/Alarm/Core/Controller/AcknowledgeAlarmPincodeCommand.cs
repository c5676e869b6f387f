/*
 * Acknowledges one alarm with a PIN code. It reads the cached row for the id, marks it as
 * acknowledged by the saved user at the current time, serializes it to JSON and sends that with
 * the PIN. ParseResult then overwrites the cached row with the alarm from the server reply.
 */
using Common.Data;
using Newtonsoft.Json.Linq;
using VELSANIA.Core;
using VELSANIA.Core.Error;
using VELSANIA.Plugins.Alarm.Core.DataProvider;
using VELSANIA.Plugins.Alarm.Core.DataProvider.Entity;
using VELSANIA.Plugins.Core.Alarm.Parser;
using Common.Util;
using VELSANIA.Plugins.Alarm.Core.Model;


namespace VELSANIA.Plugins.Alarm.Core.Controller
{
    public class AcknowledgeAlarmPincodeCommand : APICommand
    {
        string mAlarmId;
        string mPinCode;

        public AcknowledgeAlarmPincodeCommand(string alarmId, string pinCode)
        {
            APIName = "AcknowledgeAlarmPincodeCommand";

            mAlarmId = alarmId;
            mPinCode = pinCode;
        }

        protected override object APICall()
        {
            AlarmsCacheTable alarmtable = CoreManager.Instance.ServerDb.DbAccess.Find<AlarmsCacheTable>(mAlarmId);
            // With no cached row, no request is made; the command reports an error result and
            // returns null.
            if (alarmtable == null)
            {
                D.LogW("Failed to acknowledge alarm: Unable to get instance");
                Result.State = global::Common.Data.ResultState.Error;
                ErrData = new ErrorData();
                ErrData.Code = 8392704;
                ErrData.Origin = ErrorOrigin.Command;
                return null;
            }

            // Unlike the plain acknowledge command, this one leaves AcknowledgePinCodeRequired as
            // read from the cache, so its current value goes into the JSON body.
            alarmtable.AcknowledgedBy = CoreManager.Instance.AppSettings.SavedUser;
            alarmtable.CanAcknowledged = false;
            alarmtable.IsAcknowledged = true;
            alarmtable.AcknowledgedTime = System.DateTime.Now;

            string stringAlarmInfo = string.Empty;
            stringAlarmInfo = AlarmDataParser.Instance.ParseAlarmInfoToJson(alarmtable);

            return AlarmsEntity.Instance.AcknowledgeAlarmPincode(mAlarmId, stringAlarmInfo, mPinCode, this, HandleOnCompleted);
        }

        protected override void ParseResult()
        {
            AlarmsCacheTable alarm = AlarmDataParser.Instance.ParseSingleAlarm(Result.Value);

            //save final result
            CoreManager.Instance.ServerDb.DbAccess.Update(alarm);
        }
    }
}
