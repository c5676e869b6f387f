using System;
using AndroidHost;
using Xunit;
using static VELSANIA.Tests.TestPhone;

namespace VELSANIA.Tests
{
    /// <summary>
    /// The app on the phone, as a user drives it: start, the server list the login form takes its server from, the demo
    /// login and the main screen's left menu.
    /// </summary>
    [Collection("app")]
    public class AppStartTests
    {
        public AppStartTests()
        {
            TestApp.Disconnect();
        }

        [Fact]
        public void Start_ShowsTheLoginScreen()
        {
            using (var phone = new Phone())
            {
                var screen = StartToLoginForm(phone);

                Assert.Contains("{LoginFragment}", screen);
                Assert.Contains("#login_txt_server", screen);
                Assert.Contains("#login_txt_username", screen);
                Assert.Contains("Button #login_btn_login \"Log in\"", screen);
            }
        }

        [Fact]
        public void DemoLogin_ShowsTheFirstPluginsScreen_AndTheLeftMenuRows()
        {
            using (var phone = new Phone())
            {
                var screen = DemoLogin(phone);
                Assert.DoesNotContain("{LoginFragment}", screen);

                screen = Run(phone, "menu left");
                Assert.Contains("#left_menu_txt_farm_name \"Demo Farm\"", screen);
                Assert.Contains("#left_menu_txt_connection_state \"Connected\"", screen);
                foreach (var row in new[] { "About", "Settings", "Logout" })
                {
                    Assert.Contains("#left_menu_text \"" + row + "\"", screen);
                }
            }
            TestApp.Disconnect();
        }

        [Fact]
        public void EmptyServer_ShowsItsError()
        {
            using (var phone = new Phone())
            {
                StartToLoginForm(phone);
                var screen = Run(phone, "tap login_txt_server", "dialog Close", "tap ProfileSelector_Menu_Add", "tap ProfileEditor_Menu_Save");

                Assert.Contains("{ProfileEditorFragment}", screen);
                Assert.Contains("== Toast \"Invalid server address\"", screen);
            }
        }
    }
}
