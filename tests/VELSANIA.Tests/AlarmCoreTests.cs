using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Common.Helper;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Plugins;
using VELSANIA.Plugins.Alarm.Core;
using VELSANIA.Plugins.Alarm.Core.Controller;
using VELSANIA.Plugins.Alarm.Core.Model;
using VELSANIA.Plugins.Alarm.Core.Resources.Strings;
using VELSANIA.Plugins.Core.Alarm.Parser;
using Xunit;

namespace VELSANIA.Tests
{
    /// <summary>
    /// The alarm plugin's core on the demo farm, through the controllers the alarm screens use.
    /// </summary>
    [Collection("app")]
    public class AlarmCoreTests
    {
        readonly AlarmController mController;

        public AlarmCoreTests()
        {
            TestApp.ConnectToDemoFarm();
            CoreManager.Instance.AppSettings.SavedUser = "demo";
            mController = new AlarmController();
        }

        static AlarmEventArgs Load(AlarmController controller, bool refresh)
        {
            AlarmEventArgs loaded = null;
            controller.GetAlarmData(refresh, true, false, (sender, e) => loaded = e);
            Assert.True(TestApp.WaitFor(() => loaded != null));
            Assert.True(loaded.IsSuccess);
            return loaded;
        }

        AlarmDetailView Alarm(string displayName)
        {
            return Load(mController, false).Alarms.Single(a => a.DisplayName == displayName);
        }

        AcknowledgeAlarmEventArgs Acknowledge(Action acknowledge)
        {
            AcknowledgeAlarmEventArgs acknowledged = null;
            mController.OnAlarmAcknowledged += (sender, e) => acknowledged = e;
            acknowledge();
            Assert.True(TestApp.WaitFor(() => acknowledged != null));
            Assert.True(acknowledged.IsSuccess);
            return acknowledged;
        }

        [Fact]
        public void ActiveAlarms_AreListedOnTheirHouses_AndCountedForTheMenu()
        {
            var alarms = Load(mController, true).Alarms;

            Assert.Equal(new[] { "High temperature: House 2", "Low temperature: House 3", "Low water consumption: House 1", "Power failure: House 1" },
                         alarms.Select(a => a.DisplayName + ": " + a.LocationName.Split(" - ").Last()).OrderBy(a => a));
            Assert.Equal("Warning", alarms.Single(a => a.Code == 201).Type);
            Assert.Equal(4, ((IAlarmPlugin)CoreManager.Instance.PluginHost.Plugins[AppPlugin.ALARM_CORE]).GetAlarmCount());
            Assert.Equal("Alarms", AlarmStrings.AlarmPlugin_DisplayName);
        }

        [Fact]
        public void Polling_TheScheduledAlarmTaskReportsEachAlarmAsNewOnce()
        {
            var task = CoreManager.Instance.TaskScheduler.GetAlarmTask();
            Load(task, false); // requests run in turn: the login's first poll is over after this one
            task.Settings.LastAlarmTimestamp = TestApp.Machine.LastLoginDateTime.AddMinutes(-1).ParseToWebAccessFormat();
            task.Settings.Update();

            Assert.Equal(4, Load(task, true).NewAlarms.Count());
            Assert.Empty(Load(task, true).NewAlarms);
        }

        [Fact]
        public void Acknowledge_MarksTheAlarmAcknowledgedByTheUser_InTheNextList()
        {
            Load(mController, true);

            var acknowledged = Acknowledge(() => mController.AcknowledgeAlarm(Alarm("Power failure").Id));

            Assert.True(acknowledged.Alarm.IsAcknowledged);
            var alarm = Alarm("Power failure");
            Assert.True(alarm.IsAcknowledged);
            Assert.False(alarm.CanAcknowledged);
            Assert.Equal("demo", alarm.AcknowledgedBy);
            Assert.Equal(4, Load(mController, false).Alarms.Count());
        }

        [Fact]
        public void MultiAcknowledge_SavesEveryChosenAlarm_AndDemoHidesAcknowledgedWarnings()
        {
            Load(mController, true);
            var ids = new List<string> { Alarm("High temperature").Id, Alarm("Low water consumption").Id };
            AlarmEventArgs acknowledged = null;
            mController.OnAlarmMultipleAcknowledged += (sender, e) => acknowledged = e;

            mController.SetData(ids, this);

            Assert.True(TestApp.WaitFor(() => acknowledged != null));
            Assert.True(acknowledged.IsSuccess);
            Assert.Empty(acknowledged.AlarmErrors);
            Assert.Equal(ids.OrderBy(i => i), acknowledged.Alarms.Select(a => a.Id).OrderBy(i => i));
            var alarms = Load(mController, false).Alarms;
            Assert.Equal(new[] { "High temperature" }, alarms.Where(a => a.IsAcknowledged).Select(a => a.DisplayName));
            Assert.DoesNotContain(alarms, a => a.DisplayName == "Low water consumption");
        }

        [Fact]
        public void MultiAcknowledge_ThatTheServerNeverGets_LeavesTheAlarmsUnacknowledged()
        {
            TestApp.Disconnect();
            string uri;
            using (var server = TestApp.StartFarmServer(out uri))
            {
                TestApp.Machine.Connect(uri, "farmer", "secret");
                Assert.True(TestApp.WaitFor(() => TestApp.Machine.State.Name == VELSANIA.Core.States.SystemCoreState.CsConnectedOnline));
                var ids = Load(mController, true).Alarms.Where(a => !a.IsAcknowledged).Select(a => a.Id).ToList();
                Assert.NotEmpty(ids);
                server.Dispose();
                AlarmEventArgs acknowledged = null;
                mController.OnAlarmMultipleAcknowledged += (sender, e) => acknowledged = e;

                mController.SetData(ids, this);

                Assert.True(TestApp.WaitFor(() => acknowledged != null));
                Assert.False(acknowledged.IsSuccess);
                Assert.DoesNotContain(acknowledged.Alarms, a => a.IsAcknowledged);
            }
            TestApp.Disconnect();
        }

        [Fact]
        public void PinAlarm_IsFlagged_AndTheAcknowledgementWithAPinKeepsTheFlag_WhileThePlainOneClearsIt()
        {
            Load(mController, true);
            var pinAlarm = Alarm("Low temperature");
            Assert.True(pinAlarm.AcknowledgePinCodeRequired);
            Assert.False(Alarm("Power failure").AcknowledgePinCodeRequired);

            var acknowledged = Acknowledge(() => mController.AcknowledgeAlarmPincode(pinAlarm.Id, "1234"));

            Assert.True(acknowledged.Alarm.IsAcknowledged);
            Assert.True(acknowledged.Alarm.AcknowledgePinCodeRequired);
            Assert.False(Acknowledge(() => mController.AcknowledgeAlarm(pinAlarm.Id)).Alarm.AcknowledgePinCodeRequired);
        }

        [Fact]
        public void ServerAnswers_LocationLinksBecomeLocationIds_AndMultiAcknowledgeErrorsAreKept()
        {
            var parser = AlarmDataParser.Instance;
            var alarms = parser.ParseAlarms(new WaHttpResponse(new WebHeaderCollection(),
                "{\"items\":[{\"id\":\"7\",\"location\":\"/wa/2/locations/Demo Farm 1.H2\",\"isacknowledged\":true,\"canacknowledge\":false}]}"));
            var errors = parser.ParseAlarmMultipleAcknowledgeError(new WaHttpResponse(new WebHeaderCollection(),
                "{\"items\":[],\"errors\":[{\"httpcode\":\"403\",\"code\":\"8392704\",\"type\":\"Error\",\"message\":\"No write access\",\"extra\":\"7\"}]}"));

            Assert.Equal("Demo Farm 1.H2", alarms.Single().Location);
            Assert.True(alarms.Single().IsAcknowledged);
            Assert.Equal(new[] { "403 8392704 Error No write access 7" }, errors.Select(e => string.Join(" ", e.HttpCode, e.Code, e.Type, e.Message, e.Extra)));
        }
    }
}
