using System.Linq;
using AndroidHost;
using VELSANIA.Plugins.Alarm.Core.Controller;
using VELSANIA.Plugins.Alarm.UI;
using VELSANIA.Plugins.Alarm.UI.Helper;
using VELSANIA.UI.Main;
using Xunit;
using static VELSANIA.Tests.TestPhone;

namespace VELSANIA.Tests
{
    /// <summary>
    /// The alarm screens on the phone after the demo login: the left-menu row, the active alarm list, the detail pager
    /// and its acknowledgement (confirmed, or with a PIN), multi-acknowledge, and a notification's intent.
    /// </summary>
    [Collection("app")]
    public class AlarmUITests
    {
        const string AllActive = "#AlarmSummary_Txt_AlarmCount \"Active (Warnings [1/1] Alarms [3/3])\"";

        static string OpenAlarmList(Phone phone)
        {
            DemoLogin(phone);
            var screen = Run(phone, "menu left");
            Assert.Matches("#left_menu_text \"Alarms\"\\s+LinearLayout #left_menu_counter_container\\s+TextView #left_menu_counter_text \"4\"", screen);
            return Run(phone, "tap Alarms");
        }

        [Fact]
        public void AlarmList_DetailAndConfirmedAcknowledge_ThenRefreshReloadsFromTheServer()
        {
            using (var phone = new Phone())
            {
                var screen = OpenAlarmList(phone);
                Assert.Contains("{AlarmSummaryFragment}", screen);
                Assert.Contains(AllActive, screen);
                Assert.Matches("\\[0\\] LinearLayout\\s+ImageView #AlarmSummaryListRow_Img_Type\\s+TextView #AlarmSummaryListRow_Txt_Name \"Power failure\"", screen);
                Assert.Contains("#AlarmSummaryListRow_Txt_Location \"Demo Farm 1 - House 3\"", screen);

                screen = Run(phone, "item AlarmSummary_List 0");
                Assert.Contains("#AlarmDetail_Txt_CurrentAlarmCount \"1 of 4\"", screen);
                Assert.Contains("#AlarmDetail_Txt_Name \"Power failure\"", screen);

                screen = Run(phone, "tap AlarmDetail_Btn_Acknowledge");
                Assert.Contains("\"Are you sure you want to acknowledge:\\nPower failure?\"", screen);

                screen = Run(phone, "dialog Yes");
                Assert.DoesNotContain("AlarmDetail_Btn_Acknowledge", screen);

                screen = Run(phone, "back");
                Assert.Contains("Active (Warnings [1/1] Alarms [2/3])", screen);
                Assert.Matches("\\[3\\] LinearLayout\\s+ImageView #AlarmSummaryListRow_Img_Type\\s+TextView #AlarmSummaryListRow_Txt_Name \"Power failure\"", screen);

                Run(phone, "menu right");
                screen = Run(phone, "tap Refresh");
                Assert.Contains(AllActive, screen);
            }
            TestApp.Disconnect();
        }

        [Fact]
        public void PinAlarm_RefusesAnEmptyPin_AndIsAcknowledgedWithOne()
        {
            using (var phone = new Phone())
            {
                OpenAlarmList(phone);
                var screen = Run(phone, "item AlarmSummary_List 3", "tap AlarmDetail_Btn_Acknowledge");
                Assert.Contains("#AlarmDetail_Txt_Name \"Low temperature\"", screen);
                Assert.Contains("== AlertDialog {AlarmAcknowledgePinDialog}", screen);

                screen = Run(phone, "dialog OK");
                Assert.Contains("== Toast \"PIN required\"", screen);
                Assert.Contains("AlarmDetail_Btn_Acknowledge", screen);

                screen = Run(phone, "tap AlarmDetail_Btn_Acknowledge", "type AlarmAckPin_txt_pin 1234", "dialog OK");
                Assert.Contains("{AlarmDetailFragment}", screen);
                Assert.DoesNotContain("AlarmDetail_Btn_Acknowledge", screen);

                Assert.Contains("Active (Warnings [1/1] Alarms [2/3])", Run(phone, "back"));
            }
            TestApp.Disconnect();
        }

        [Fact]
        public void MultiAcknowledge_AcknowledgesTheChosenAlarmsAtOnce()
        {
            using (var phone = new Phone())
            {
                OpenAlarmList(phone);
                // The right menu offers it in the pig app only (IsBDPigApp); it opens the screen the same way.
                var summary = (AlarmSummaryFragment)((BaseActivity)phone.Activity).Content;
                phone.Activity.RunOnUiThread(summary.ShowMultiAcknowledgeAlarmData);
                var screen = Run(phone, "screen");
                Assert.Contains("#AlarmMultiAck_Txt_AlarmCount \"Active (Warnings [1/1] Alarms [3/3])\"", screen);
                Assert.Contains("Button #AlarmMultiAck_Btn_Acknowledge \"Acknowledge\" (disabled)", screen);

                screen = Run(phone, "item AlarmMultiAck_List 0", "item AlarmMultiAck_List 2", "tap AlarmMultiAck_Btn_Acknowledge");
                Assert.Contains("\"Are you sure you want to acknowledge:\\nPower failure, High temperature?\"", screen);

                screen = Run(phone, "dialog Yes");
                Assert.Contains("{AlarmSummaryFragment}", screen);
                Assert.Contains("Active (Warnings [1/1] Alarms [1/3])", screen);
            }
            TestApp.Disconnect();
        }

        [Fact]
        public void NotificationIntent_OpensTheAlarmList_OrTheDetailOfTheAlarmItNames()
        {
            using (var phone = new Phone())
            {
                DemoLogin(phone);
                Run(phone, "menu left", "tap About");
                AlarmEventArgs loaded = null;
                new AlarmController().GetAlarmData(false, false, false, (sender, e) => loaded = e);
                Assert.True(TestApp.WaitFor(() => loaded != null));
                var notifications = new AlarmNotificationHelper(phone.Application);

                phone.Activity.StartActivity(notifications.GetAlarmSummaryIntent());
                var screen = Run(phone, "screen");
                Assert.Contains("{AlarmSummaryFragment}", screen);
                Assert.Contains(AllActive, screen);

                phone.Activity.StartActivity(notifications.GetAlarmDetailIntent(loaded.Alarms.Single(a => a.DisplayName == "High temperature")));
                screen = Run(phone, "screen");
                Assert.Contains("#AlarmDetail_Txt_CurrentAlarmCount \"3 of 4\"", screen);
                Assert.Contains("#AlarmDetail_Txt_Name \"High temperature\"", screen);

                Assert.Contains("{AlarmSummaryFragment}", Run(phone, "back"));
            }
            TestApp.Disconnect();
        }
    }
}
