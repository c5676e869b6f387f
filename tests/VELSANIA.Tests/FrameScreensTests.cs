using AndroidHost;
using VELSANIA.Core;
using VELSANIA.Core.Main;
using VELSANIA.Core.Main.Profile.Controller;
using VELSANIA.Core.States;
using Xunit;
using static VELSANIA.Tests.TestPhone;

namespace VELSANIA.Tests
{
    /// <summary>
    /// The app frame's own screens on the phone: logout and auto-logout, the server list, settings, language, about.
    /// </summary>
    [Collection("app")]
    public class FrameScreensTests
    {
        public FrameScreensTests()
        {
            TestApp.Disconnect();
        }

        [Fact]
        public void Logout_AsksFirst_ThenReturnsToTheLoginForm()
        {
            using (var phone = new Phone())
            {
                DemoLogin(phone);
                var screen = Run(phone, "menu left", "tap Logout");
                Assert.Contains("\"Do you want to log out?\"", screen);

                Run(phone, "dialog No");
                Assert.Equal(SystemCoreState.CsConnectedOnline, TestApp.Machine.State.Name);

                screen = Run(phone, "tap Logout", "dialog Yes");
                Assert.Contains("{LoginFragment}", screen);
                Assert.Equal(SystemCoreState.CsIdle, TestApp.Machine.State.Name);
            }
        }

        [Fact]
        public void AutoLogout_CountsDown_CancelStartsTheTimeAgain_AndTheEndLogsOut()
        {
            using (var phone = new Phone())
            {
                DemoLogin(phone);
                CoreManager.Instance.AppSettings.AutoLogoutRate = 1000;
                var screen = Run(phone, "tap action_bar_txt_title", "wait 1.5");
                Assert.Contains("\"Auto logout\"", screen);
                Assert.Matches("\"You will be logged out in [0-9]+ seconds.\"", screen);

                screen = Run(phone, "dialog Cancel");
                Assert.DoesNotContain("\"Auto logout\"", screen);
                Assert.Equal(SystemCoreState.CsConnectedOnline, TestApp.Machine.State.Name);

                screen = Run(phone, "wait 1.5");
                Assert.Contains("\"Auto logout\"", screen);
                screen = Run(phone, "wait 11");
                Assert.DoesNotContain("\"Auto logout\"", screen);
                Assert.Contains("{LoginFragment}", screen);
                Assert.Equal(SystemCoreState.CsIdle, TestApp.Machine.State.Name);
            }
        }

        [Fact]
        public void ServerList_AddEditSelectDelete_AndTheLoginFormTakesTheSelectedServer()
        {
            var profiles = new ServerProfileController();
            profiles.GetData().ForEach(profiles.Delete);
            using (var phone = new Phone())
            {
                StartToLoginForm(phone);
                Run(phone, "tap login_txt_server", "dialog Close", "tap ProfileSelector_Menu_Add", "type profile_editor_txt_displayname Barn",
                    "type profile_editor_txt_server demo", "tap profile_editor_chk_saveauthentication", "type profile_editor_txt_username demo",
                    "type profile_editor_txt_password any", "tap ProfileEditor_Menu_Save");
                var screen = Run(phone, "tap profile_selector_btn_edit", "type profile_editor_txt_displayname Home barn", "tap ProfileEditor_Menu_Save");
                Assert.Contains("#profile_selector_radio_selection \"Home barn\" [x]", screen);

                screen = Run(phone, "tap ProfileSelector_Menu_Add", "type profile_editor_txt_server farm.example", "tap ProfileEditor_Menu_Save");
                Assert.Contains("\"Home barn\" [ ]", screen);
                Assert.Contains("\"farm.example\" [x]", screen);

                screen = Run(phone, "tap Home barn", "back");
                Assert.Contains("#login_txt_server \"Home barn\"", screen);
                Assert.Contains("#login_txt_username \"demo\"", screen);
                Assert.Contains("#login_txt_password \"any\"", screen);

                screen = Run(phone, "tap login_txt_server", "tap profile_selector_btn_delete", "dialog Yes");
                Assert.DoesNotContain("Home barn", screen);
                Assert.Contains("\"farm.example\" [ ]", screen);
                Assert.Null(profiles.GetSelectedProfile());
                screen = Run(phone, "tap farm.example", "back");
                Assert.Contains("#login_txt_server \"farm.example\"", screen);
            }
        }

        [Fact]
        public void RefreshRate_ChosenInSettings_IsKeptAfterARestart()
        {
            try
            {
                using (var phone = new Phone())
                {
                    DemoLogin(phone);
                    var screen = Run(phone, "menu left", "tap Settings", "item Setting_List 1", "dialog 5 minutes", "dialog OK");
                    Assert.Contains("#setting_row_text2 \"5 minutes\"", screen);
                }
                using (var phone = new Phone())
                {
                    DemoLogin(phone);
                    var screen = Run(phone, "menu left", "tap Settings");
                    Assert.Contains("#setting_row_text2 \"5 minutes\"", screen);
                    Assert.Equal(5 * 60 * 1000, CoreManager.Instance.AppSettings.RefreshRateInterval);
                }
            }
            finally
            {
                CoreManager.Instance.AppSettings.RefreshRateInterval = 3 * 60 * 1000;
                CoreManager.Instance.AppSettings.Update();
            }
        }

        [Fact]
        public void Language_ChosenInSettings_ChangesTheScreensAndTheMenu()
        {
            try
            {
                using (var phone = new Phone())
                {
                    DemoLogin(phone);
                    var screen = Run(phone, "menu left", "tap Settings", "item Setting_List 0", "dialog Deutsch", "dialog OK");
                    Assert.Contains("#action_bar_txt_title \"Einstellungen\"", screen);
                    Assert.Contains("#setting_row_text1 \"Sprache\"", screen);
                    Assert.Contains("#setting_row_text2 \"Deutsch\"", screen);
                    Assert.Equal("de", CoreManager.Instance.AppSettings.SelectedLocale);

                    screen = Run(phone, "menu left");
                    Assert.Contains("#left_menu_text \"Abmelden\"", screen);

                    screen = Run(phone, "menu left", "item Setting_List 0", "dialog English", "dialog OK");
                    Assert.Contains("#action_bar_txt_title \"Settings\"", screen);
                }
            }
            finally
            {
                new LanguageController().UpdateCurrentLocale("en");
            }
        }

        [Fact]
        public void About_ShowsTheConnection_TheSystemIdAsQrCode_AndCopiesIt()
        {
            using (var phone = new Phone())
            {
                DemoLogin(phone);
                var screen = Run(phone, "menu left", "tap About");
                Assert.Contains("{AboutFragment}", screen);
                Assert.Contains("#aboutvalue \"Demo Farm\"", screen);
                Assert.Contains("#aboutvalue \"Connected\"", screen);
                Assert.Contains("#aboutheader \"Web access system ID\"", screen);
                Assert.Contains("ImageView #imgQrCode (picture 150x150)", screen);

                screen = Run(phone, "tap aboutImageCopy");
                Assert.Contains("== Toast \"System ID copied\"", screen);
            }
        }

        [Fact]
        public void DemoUserWithALocale_LogsInInThatLanguage_AndTheLoginFormKeepsIt()
        {
            try
            {
                using (var phone = new Phone())
                {
                    DemoLogin(phone);
                    Run(phone, "menu left", "tap Logout", "dialog Yes", "type login_txt_username demo_de", "type login_txt_password any", "tap login_btn_login");
                    var screen = Run(phone, "menu left");
                    Assert.Contains("#left_menu_txt_connection_state \"Verbunden\"", screen);
                    Assert.Contains("#left_menu_text \"Info\"", screen);

                    screen = Run(phone, "tap Abmelden", "dialog Ja");
                    Assert.Contains("Button #login_btn_login \"Anmelden\"", screen);
                }
            }
            finally
            {
                new LanguageController().UpdateCurrentLocale("en");
            }
        }

        [Fact]
        public void AlarmTone_NoneChosenInThePicker_IsKeptAsSilent()
        {
            try
            {
                using (var phone = new Phone())
                {
                    DemoLogin(phone);
                    var screen = Run(phone, "menu left", "tap Settings", "item Setting_List 2");
                    Assert.Contains("(x) TextView \"Default\"", screen);

                    Run(phone, "dialog None", "dialog OK");
                    Assert.Equal("silent", CoreManager.Instance.AppSettings.AlarmNotificationSound);
                    screen = Run(phone, "item Setting_List 2");
                    Assert.Contains("(x) TextView \"None\"", screen);
                }
            }
            finally
            {
                CoreManager.Instance.AppSettings.AlarmNotificationSound = string.Empty;
                CoreManager.Instance.AppSettings.Update();
            }
        }
    }
}
