using System;
using System.IO;
using System.Threading;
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
            Assert.True(WaitFor(() => Machine.State.Name == SystemCoreState.CsConnectedOnline), "state: " + Machine.State.Name);
        }
    }

    [CollectionDefinition("app")]
    public class AppCollection
    {
    }
}
