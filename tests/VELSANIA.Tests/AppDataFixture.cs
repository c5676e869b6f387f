using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AndroidHost;
using FarmServerStandIn;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Mock;
using VELSANIA.Core.States;
using Xunit;

namespace VELSANIA.Tests
{
    /// <summary>
    /// The app's core in the test process: its own app data folder (the app keeps its databases and demo data in the
    /// user's Documents folder), one CoreManager, and the demo farm login that the tests start from.
    /// </summary>
    public static class TestApp
    {
        public static readonly string Home = Path.Combine(Path.GetTempPath(), "velsania-tests-" + Guid.NewGuid().ToString("N"));

        public static string Documents => Path.Combine(Home, "Documents");

        static TestApp()
        {
            Directory.CreateDirectory(Documents);
            Environment.SetEnvironmentVariable("HOME", Home);
        }

        public static ICoreMachine Machine
        {
            get
            {
                if (CoreManager.Instance.Machine == null)
                {
                    CoreManager.Instance.Initialize(ApplicationInfo.ApplicationModeType.PROD, new[] { "en" }, ApplicationInfo.AppBuildType.Production);
                }
                return CoreManager.Instance.Machine;
            }
        }

        public static bool WaitFor(Func<bool> condition, int seconds = 15)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// Starts the farm server stand-in (user farmer, password secret) on a free port of this machine.
        /// </summary>
        public static FarmServer StartFarmServer(out string uri)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var server = new FarmServer(port, "farmer", "secret");
            server.Start();
            uri = "http://127.0.0.1:" + port;
            return server;
        }

        public static void Disconnect()
        {
            Machine.Disconnect();
            Assert.True(WaitFor(() => Machine.State.Name == SystemCoreState.CsIdle), "state: " + Machine.State.Name);
        }

        /// <summary>
        /// Logs in to the demo farm (user demo), from a fresh copy of the app's demo data.
        /// </summary>
        public static void ConnectToDemoFarm()
        {
            Disconnect();
            Assert.Null(new MockDataManager().Initialize(Path.Combine(AppContext.BaseDirectory, "Assets"), "reset"));
            Machine.Connect("demo", "demo", "any");
            Assert.True(WaitFor(() => Machine.State.Name == SystemCoreState.CsConnectedOnline && CoreManager.Instance.TaskScheduler.Tasks != null), "state: " + Machine.State.Name);
        }
    }

    /// <summary>
    /// The app on the phone, driven as a user does.
    /// </summary>
    public static class TestPhone
    {
        /// <summary>
        /// Runs the commands, failing on a crash; returns the last screen.
        /// </summary>
        public static string Run(Phone phone, params string[] commands)
        {
            string screen = null;
            foreach (var command in commands)
            {
                screen = phone.Run(command);
                Assert.DoesNotContain("!! ", screen);
            }
            return screen;
        }

        /// <summary>
        /// From the start to the login form: on the first start the login screen opens the (empty) server list.
        /// </summary>
        public static string StartToLoginForm(Phone phone)
        {
            var screen = phone.Start();
            if (screen.Contains("{ProfileSelectorFragment}"))
            {
                screen = Run(phone, "dialog Close", "back");
            }
            return screen;
        }

        /// <summary>
        /// Starts the app and logs in to the demo farm (server demo, user demo); returns the main screen.
        /// </summary>
        public static string DemoLogin(Phone phone)
        {
            TestApp.Disconnect();
            var screen = StartToLoginForm(phone);
            if (!screen.Contains("#login_txt_server \"demo\""))
            {
                screen = Run(phone, "tap login_txt_server", "dialog Close", "tap ProfileSelector_Menu_Add",
                    "type profile_editor_txt_server demo", "tap ProfileEditor_Menu_Save", "back");
                Assert.Contains("#login_txt_server \"demo\"", screen);
            }
            return Run(phone, "type login_txt_username demo", "type login_txt_password any", "tap login_btn_login");
        }
    }

    [CollectionDefinition("app")]
    public class AppCollection
    {
    }
}
