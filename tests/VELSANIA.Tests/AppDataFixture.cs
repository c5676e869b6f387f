using System;
using System.IO;
using Xunit;

namespace VELSANIA.Tests
{
    /// <summary>
    /// Gives the test process its own app data folder (the app keeps its databases and demo data in the
    /// user's Documents folder) before anything of the app runs.
    /// </summary>
    public static class AppData
    {
        public static readonly string Home = Path.Combine(Path.GetTempPath(), "velsania-tests-" + Guid.NewGuid().ToString("N"));

        public static string Documents => Path.Combine(Home, "Documents");

        static AppData()
        {
            Directory.CreateDirectory(Path.Combine(Home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", Home);
        }

        public static void Ensure()
        {
        }
    }

    [CollectionDefinition("app")]
    public class AppCollection
    {
    }
}
