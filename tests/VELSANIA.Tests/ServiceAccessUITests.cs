using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Android.Widget;
using AndroidHost;
using Newtonsoft.Json.Linq;
using VELSANIA.Plugins.ServiceAccess.Core.Model;
using VELSANIA.UI;
using Xunit;
using static VELSANIA.Tests.TestPhone;

namespace VELSANIA.Tests
{
    /// <summary>
    /// Service access on the phone: the controllers by house, a controller's remote screen, a touch on it and its
    /// activation, on the demo farm and against the farm server stand-in.
    /// </summary>
    [Collection("app")]
    public class ServiceAccessUITests
    {
        const string DemoModeError = "\"Service Access can not be activated in demo mode.\"";

        // The demo farm gives its controllers new ids on every load.
        static string[] ListedIds(Phone phone)
        {
            var adapter = phone.Activity.FindViewById<ListView>(Resource.Id.ServiceAccess_List).Adapter;
            return Enumerable.Range(0, adapter.Count).Select(i => adapter.GetItem(i).ToNetObject<ControllersView>().Id).ToArray();
        }

        [Fact]
        public void DemoFarm_ControllersByHouse_RemoteScreen_TouchAndActivateShowTheDemoModeError_RefreshReloads()
        {
            using (var phone = new Phone())
            {
                DemoLogin(phone);
                var screen = Run(phone, "menu left", "tap Service Access");

                Assert.Contains("{ServiceAccessSummaryFragment}", screen);
                Assert.Contains("[0] TextView #List_Header_Txt \"Demo Farm 1 - House 1\"", screen);
                Assert.Contains("[1] TextView #ServiceAccess_ControllerName \"DOL 539 Climate\"", screen);
                Assert.Contains("[3] TextView #List_Header_Txt \"Demo Farm 1 - House 2\"", screen);

                screen = Run(phone, "item ServiceAccess_List 1");
                Assert.Contains("#action_bar_txt_title \"DOL 539 Climate\"", screen);
                Assert.Contains("ImageView #ServiceAccessRemote_RemoteView", screen);
                Assert.DoesNotContain("#ServiceAccessRemote_Txt_NoImage", screen);

                Assert.Contains(DemoModeError, Run(phone, "tap ServiceAccessRemote_RemoteView"));
                Assert.Contains(DemoModeError, Run(phone, "dialog OK", "tap Activate Service Access"));
                Assert.Contains("ImageButton \"Activate Service Access\"", Run(phone, "dialog OK"));

                Assert.Contains("{ServiceAccessSummaryFragment}", Run(phone, "back"));
                var listed = ListedIds(phone);
                Run(phone, "menu right", "tap Refresh");
                Assert.Equal(6, ListedIds(phone).Length);
                Assert.Empty(ListedIds(phone).Intersect(listed));
            }
            TestApp.Disconnect();
        }

        [Fact]
        public void FarmServer_TouchAndActivate_ReachTheController_AndTheWebRemoteOpensItsAddress()
        {
            using (var server = ServerLoginTests.StartServer(out string uri))
            {
                using (var phone = new Phone())
                {
                    ServerLoginTests.Login(phone, uri, "farmer", "secret");
                    Run(phone, "menu left", "tap Service Access");
                    Assert.Contains("ImageView #ServiceAccessRemote_RemoteView", Run(phone, "item ServiceAccess_List 1"));
                    var screen = Run(phone, "tap ServiceAccessRemote_RemoteView", "tap Activate Service Access");

                    Assert.Contains("ImageButton \"Deactivate Service Access\"", screen);
                    Assert.DoesNotContain("== AlertDialog", screen);

                    Assert.Contains("\"Enter Password\"", Run(phone, "back", "item ServiceAccess_List 5"));
                    screen = Run(phone, "type ServiceAccessRemote_txt_password secret", "dialog OK");
                    Assert.Contains("WebView #ServiceAccessRemote_WebView \"" + uri + "/sa/controllers/ctrl2\"", screen);
                }
                var http = new HttpClient();
                http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", System.Convert.ToBase64String(Encoding.UTF8.GetBytes("farmer:secret")));
                var controller = JObject.Parse(http.GetStringAsync(uri + "/wa/2/controllers").Result)["items"].First(c => (string)c["id"] == "ctrl1");
                Assert.True((bool)controller["serviceaccess"]["activated"]);
                Assert.NotNull(controller["serviceaccess"]["lasttouch"]);
                ServerLoginTests.ForgetServers();
            }
        }
    }
}
