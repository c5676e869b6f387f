using System.IO;
using System.Linq;
using Common.Plugins;
using VELSANIA.Core;
using VELSANIA.Core.Database;
using VELSANIA.Core.Main.Setting;
using VELSANIA.Core.Plugins;
using Xunit;

namespace VELSANIA.Tests
{
    [Collection("app")]
    public class CoreTests
    {
        public CoreTests()
        {
            Assert.NotNull(TestApp.Machine);
        }

        [Fact]
        public void Initialize_CreatesTheDatabase_AndSettingsSurviveARestart()
        {
            Assert.True(File.Exists(Path.Combine(TestApp.Documents, "MOBDB.db3")));
            var settings = CoreManager.Instance.AppSettings;
            settings.SavedServerUri = "farm.example";
            settings.AutoLogoutRate = 600000;
            settings.Update();

            var reopened = new ApplicationSetting(new CoreApplicationDatabase().DbAccess);
            reopened.Initialize();

            Assert.Equal("farm.example", reopened.SavedServerUri);
            Assert.Equal(600000, reopened.AutoLogoutRate);
            Assert.Equal(180000, reopened.RefreshRateInterval);
        }

        [Fact]
        public void PluginsHost_FindsPluginClasses_OrdersThem_AndKeepsTheLicenceCheck()
        {
            var host = new PluginsHost("VELSANIA.Tests.Plugins.", null, true, new string[0], new[] { "Silo" });
            host.Sort(new PluginOrder());

            Assert.Equal(new[] { AppPlugin.SOW, AppPlugin.SILO, AppPlugin.ALARM }, host.Plugins.Keys.ToArray());
            Assert.False(host.HasPlugin(AppPlugin.BLUETOOTH));
        }
    }
}

namespace VELSANIA.Tests
{
    /// <summary>
    /// A plugin class for the host to find; the plugins themselves stand in the namespace the host scans.
    /// </summary>
    public abstract class TestPlugin : IPlugin
    {
        public string Name { get; set; }
        public string Category { get; set; }
        public PluginSupportedState SupportedState { get; set; }
        public void OnCreated(PluginsHost host, object userParam, bool toInitialize) { }
        public void OnDestroyed(PluginsHost host) { }
        public void OnReset(PluginsHost host) { }
        public void OnClearData(PluginsHost host, PluginClearReason reason) { }
        public void OnPreparePreload(PluginsHost host) { }
        public PluginSupportedState GetPluginSupportedState() => SupportedState;
        public void UpdateLocale(string localeString) { }
        public static bool HasLicence(string[] rights, string name) => rights.Contains(name);
    }
}

namespace VELSANIA.Tests.Plugins.Farm
{

    [Plugin(Name = AppPlugin.ALARM)]
    public class AlarmTestPlugin : TestPlugin { public AlarmTestPlugin() { Name = AppPlugin.ALARM; } }

    [Plugin(Name = AppPlugin.SILO, LicenseRightsValidator = nameof(Licensed))]
    public class SiloTestPlugin : TestPlugin
    {
        public SiloTestPlugin() { Name = AppPlugin.SILO; }
        public static bool Licensed(string[] rights) => HasLicence(rights, "Silo");
    }

    [Plugin(Name = AppPlugin.SOW)]
    public class SowTestPlugin : TestPlugin { public SowTestPlugin() { Name = AppPlugin.SOW; } }

    [Plugin(Name = AppPlugin.BLUETOOTH, LicenseRightsValidator = nameof(Licensed))]
    public class BluetoothTestPlugin : TestPlugin
    {
        public BluetoothTestPlugin() { Name = AppPlugin.BLUETOOTH; }
        public static bool Licensed(string[] rights) => HasLicence(rights, "Bluetooth");
    }
}
