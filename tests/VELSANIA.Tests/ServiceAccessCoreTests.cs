using System.IO;
using System.Linq;
using VELSANIA.Core;
using VELSANIA.Core.Error;
using VELSANIA.Plugins.ServiceAccess.Core;
using VELSANIA.Plugins.ServiceAccess.Core.Controller;
using VELSANIA.Plugins.ServiceAccess.Core.Resources.Strings;
using Xunit;

namespace VELSANIA.Tests
{
    /// <summary>
    /// The service access plugin's core on the demo farm, through the controllers its screens use.
    /// </summary>
    [Collection("app")]
    public class ServiceAccessCoreTests
    {
        public ServiceAccessCoreTests()
        {
            TestApp.ConnectToDemoFarm();
        }

        static ControllersEventArgs GetControllers()
        {
            ControllersEventArgs loaded = null;
            var controller = new ServiceAccessMainController();
            controller.OnControllersData += (sender, e) => loaded = e;
            controller.GetAllControllers(true);
            Assert.True(TestApp.WaitFor(() => loaded != null));
            Assert.True(loaded.IsSuccess);
            return loaded;
        }

        [Fact]
        public void Controllers_AreListedWithTheirApplications_GroupedByHouse()
        {
            Assert.NotNull(CoreManager.Instance.PluginHost.GetServiceAccessPluginPlugin());

            var houses = GetControllers().Controllers.GroupBy(c => c.LocationName.Split(" - ").Last());

            Assert.Equal(new[] { "House 1", "House 2" }, houses.Select(h => h.Key));
            Assert.All(houses, h => Assert.Equal(new[] { "DOL 2400 AlarmUnit", "DOL 539 Climate" }, h.Select(c => c.Name).OrderBy(n => n)));
        }

        [Fact]
        public void RemoteScreen_ShowsTheControllersImage_AndActivatingFailsInDemoMode()
        {
            var controller = new ServiceAccessController();
            RemoteScreenEventArgs screen = null;
            ActivateAccessEventArgs activated = null;
            controller.OnRemoteScreen += (sender, e) => screen = e;
            controller.OnActivateServiceAccess += (sender, e) => activated = e;
            controller.StartDataPoll();
            controller.GetRemoteScreen(GetControllers().Controllers.First().Id, 320, 240);
            Assert.True(TestApp.WaitFor(() => screen != null));

            controller.ActivateServiceAccess(true);
            Assert.True(TestApp.WaitFor(() => activated != null));
            controller.StopDataPoll();

            Assert.True(screen.IsSuccess);
            Assert.Equal(File.ReadAllBytes(Path.Combine(TestApp.Documents, "Demo/Plugins/ServiceAccess/StaticValues/DemoServiceAccess.png")), screen.ScreenShot);
            Assert.False(activated.IsSuccess);
            Assert.False(activated.Activated);
            Assert.Equal((int)ErrorCode.ClientUnsupportedVersion, activated.ErrData.Code);
            Assert.Equal("Service Access can not be activated in demo mode.", ServiceAccessStrings.ServiceAccess_Error_DemoMode);
        }
    }
}
