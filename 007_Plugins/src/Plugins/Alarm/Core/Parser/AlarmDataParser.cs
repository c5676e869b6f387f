using System;
using System.Collections.Generic;
using Common.Helper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Helpers;
using VELSANIA.Plugins.Alarm.Core.Controller;
using VELSANIA.Plugins.Alarm.Core.Model;

namespace VELSANIA.Plugins.Core.Alarm.Parser
{
    /// <summary>
    /// Reads the alarms of the ALARM server plugin, and writes the acknowledgements sent to it.
    /// </summary>
    public class AlarmDataParser : BaseDataParser
    {
        #region Singleton

        public static AlarmDataParser Instance
        {
            get
            {
                return new AlarmDataParser();
            }
        }

        #endregion

        /// <summary>
        /// A location is sent as the link "/wa/2/locations/{id}".
        /// </summary>
        private const string LOCATION_LINK = "/wa/2/locations/{0}";

        public List<AlarmsCacheTable> ParseAlarms(WaHttpResponse response)
        {
            List<AlarmsCacheTable> list = new List<AlarmsCacheTable>();
            JArray jItems = response.ParseAsJsToken().SelectToken("items") as JArray;
            if (jItems != null)
            {
                foreach (var jItem in jItems)
                {
                    list.Add(ParseAlarm(jItem));
                }
            }

            return list;
        }

        public AlarmsCacheTable ParseSingleAlarm(WaHttpResponse response)
        {
            return ParseAlarm(response.ParseAsJsToken());
        }

        public string ParseAlarmInfoToJson(AlarmsCacheTable alarm)
        {
            JObject jAlarm = new JObject();
            jAlarm.AddStringValue("id", alarm.Id);
            jAlarm.AddStringValue("origin", alarm.Origin);
            jAlarm.AddStringValue("generationtime", alarm.GenerationTime.ParseToWebAccessFormat());
            jAlarm.AddStringValue("location", string.Format(LOCATION_LINK, alarm.Location));
            jAlarm.AddStringValue("category", alarm.Category);
            jAlarm.AddStringValue("displaycategory", alarm.DisplayCategory);
            jAlarm.AddStringValue("icon", alarm.CategoryIcon);
            jAlarm.AddStringValue("name", alarm.Name);
            jAlarm.AddStringValue("displayname", alarm.DisplayName);
            jAlarm.AddStringValue("description", alarm.Description);
            jAlarm.AddNumericValue("group", alarm.Group);
            jAlarm.AddNumericValue("code", alarm.Code);
            jAlarm.AddStringValue("source", alarm.Source);
            jAlarm.Add("isacknowledged", alarm.IsAcknowledged);
            jAlarm.Add("canacknowledge", alarm.CanAcknowledged);
            jAlarm.AddStringValue("reason", alarm.Reason);
            jAlarm.AddStringValue("solution", alarm.Solution);
            jAlarm.AddStringValue("type", alarm.Type);
            jAlarm.AddStringValue("acknowledgedby", alarm.AcknowledgedBy);
            jAlarm.AddStringValue("acknowledgedtime", alarm.AcknowledgedTime.ParseToWebAccessFormat());
            jAlarm.AddStringValue("ceasedtime", alarm.CeasedTime.ParseToWebAccessFormat());
            jAlarm.Add("isceased", alarm.IsCeased);
            jAlarm.Add("acknowledgepincoderequired", alarm.AcknowledgePinCodeRequired);
            return jAlarm.ToString(Formatting.None);
        }

        public string ParseAlarmMultipleAcknowledgeToJson(List<string> alarmIds, bool isAcknowledged, string user, DateTime time)
        {
            JObject jBody = new JObject();
            jBody.Add("ids", new JArray(alarmIds));
            jBody.Add("isacknowledged", isAcknowledged);
            jBody.AddStringValue("acknowledgedby", user);
            jBody.AddStringValue("acknowledgedtime", time.ParseToWebAccessFormat());
            return jBody.ToString(Formatting.None);
        }

        public List<AlarmErrors> ParseAlarmMultipleAcknowledgeError(WaHttpResponse response)
        {
            List<AlarmErrors> list = new List<AlarmErrors>();
            JArray jErrors = response.ParseAsJsToken().SelectToken("errors") as JArray;
            if (jErrors != null)
            {
                foreach (var jError in jErrors)
                {
                    list.Add(new AlarmErrors()
                    {
                        HttpCode = jError.GetTokenString("httpcode"),
                        Code = jError.GetTokenString("code"),
                        Type = jError.GetTokenString("type"),
                        Message = jError.GetTokenString("message"),
                        Extra = jError.GetTokenString("extra")
                    });
                }
            }

            return list;
        }

        private AlarmsCacheTable ParseAlarm(JToken jAlarm)
        {
            string location = jAlarm.GetTokenString("location");

            AlarmsCacheTable alarm = new AlarmsCacheTable();
            alarm.Id = jAlarm.GetTokenString("id");
            alarm.Origin = jAlarm.GetTokenString("origin");
            alarm.GenerationTime = jAlarm.GetTokenDateTime("generationtime");
            alarm.Location = location.Substring(location.LastIndexOf('/') + 1);
            alarm.Category = jAlarm.GetTokenString("category");
            alarm.DisplayCategory = jAlarm.GetTokenString("displaycategory");
            alarm.CategoryIcon = jAlarm.GetTokenString("icon");
            alarm.Name = jAlarm.GetTokenString("name");
            alarm.DisplayName = jAlarm.GetTokenString("displayname");
            alarm.Description = jAlarm.GetTokenString("description");
            alarm.Group = jAlarm.GetTokenInt("group");
            alarm.Code = jAlarm.GetTokenInt("code");
            alarm.Source = jAlarm.GetTokenString("source");
            alarm.IsAcknowledged = jAlarm.GetTokenBool("isacknowledged");
            alarm.CanAcknowledged = jAlarm.GetTokenBool("canacknowledge");
            alarm.Reason = jAlarm.GetTokenString("reason");
            alarm.Solution = jAlarm.GetTokenString("solution");
            alarm.Type = jAlarm.GetTokenString("type");
            alarm.AcknowledgedBy = jAlarm.GetTokenString("acknowledgedby");
            alarm.AcknowledgedTime = jAlarm.GetTokenDateTime("acknowledgedtime");
            alarm.CeasedTime = jAlarm.GetTokenDateTime("ceasedtime");
            alarm.IsCeased = jAlarm.GetTokenBool("isceased");
            alarm.AcknowledgePinCodeRequired = jAlarm.GetTokenBool("acknowledgepincoderequired");
            return alarm;
        }
    }
}
