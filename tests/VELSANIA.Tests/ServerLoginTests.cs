using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using AndroidHost;
using FarmServerStandIn;
using VELSANIA.Core.Main.Profile.Controller;
using Xunit;
using static VELSANIA.Tests.TestPhone;

namespace VELSANIA.Tests
{
    /// <summary>
    /// Logging in from the login screen to a farm server (the stand-in, started here on a free port): its main screen,
    /// a refused password and a port where nothing listens.
    /// </summary>
    [Collection("app")]
    public class ServerLoginTests : IDisposable
    {
        readonly FarmServer mServer;
        readonly string mUri;

        public ServerLoginTests()
        {
            mServer = StartServer(out mUri);
        }

        public void Dispose()
        {
            mServer.Dispose();
            ForgetServers();
        }

        public static FarmServer StartServer(out string uri)
        {
            int port = FreePort();
            var server = new FarmServer(port, "farmer", "secret");
            server.Start();
            uri = "http://127.0.0.1:" + port;
            return server;
        }

        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Starts the app, adds the server to the server list and logs in to it; returns the screen after the login.
        /// </summary>
        public static string Login(Phone phone, string uri, string user, string password)
        {
            TestApp.Disconnect();
            StartToLoginForm(phone);
            if (Run(phone, "tap login_txt_server").Contains("\n== "))
            {
                Run(phone, "dialog Close");
            }
            var screen = Run(phone, "tap ProfileSelector_Menu_Add", "type profile_editor_txt_server " + uri, "tap ProfileEditor_Menu_Save", "back");
            Assert.Contains("#login_txt_server \"" + uri + "\"", screen);
            return Run(phone, "type login_txt_username " + user, "type login_txt_password " + password, "tap login_btn_login");
        }

        /// <summary>
        /// The server list as the demo login finds it: the servers added here go, the demo farm is selected again.
        /// </summary>
        public static void ForgetServers()
        {
            TestApp.Disconnect();
            var profiles = new ServerProfileController();
            foreach (var profile in profiles.GetData().Where(p => p.Uri.StartsWith("http://127.0.0.1:")))
            {
                profiles.Delete(profile);
            }
            var demo = profiles.GetData().FirstOrDefault(p => p.Uri == "demo");
            if (demo != null)
            {
                profiles.SetSelectedProfile(demo);
            }
        }

        [Fact]
        public void Login_ShowsTheMainScreen_WithTheServersControllers()
        {
            using (var phone = new Phone())
            {
                var screen = Login(phone, mUri, "farmer", "secret");
                Assert.DoesNotContain("{LoginFragment}", screen);

                screen = Run(phone, "menu left", "tap Service Access");
                Assert.Contains("{ServiceAccessSummaryFragment}", screen);
                Assert.Contains("[0] TextView #List_Header_Txt \"Stand-in Farm - House 1\"", screen);
                Assert.Contains("[5] TextView #ServiceAccess_ControllerName \"Feed and water\"", screen);
                screen = Run(phone, "menu left");
                Assert.Contains("#left_menu_txt_farm_name \"Stand-in Farm Server\"", screen);
                Assert.Contains("#left_menu_text \"Service Access\"", screen);
            }
        }

        [Fact]
        public void WrongPassword_AndNothingListening_ShowTheirErrors()
        {
            using (var phone = new Phone())
            {
                var screen = Login(phone, mUri, "farmer", "wrong");

                Assert.Contains("{LoginFragment}", screen);
                Assert.Contains("== AlertDialog {AlertDialogFragment} \"C0000009\"\n  \"Not authorized. Check the user name and password.\"", screen);

                screen = Run(phone, "dialog OK", "tap login_txt_server", "tap ProfileSelector_Menu_Add", "type profile_editor_txt_server http://127.0.0.1:" + FreePort(),
                    "tap ProfileEditor_Menu_Save", "back", "type login_txt_username farmer", "type login_txt_password secret", "tap login_btn_login");
                Assert.Contains("{LoginFragment}", screen);
                Assert.Contains("== AlertDialog {AlertDialogFragment} \"C0000008\"\n  \"Connection error\"", screen);
            }
        }
    }
}
