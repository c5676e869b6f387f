using System;
using Android.Content;
using FarmServerStandIn;
using VELSANIA.Core;
using VELSANIA.Core.Main.Profile.Controller;
using VELSANIA.Core.Main.Profile.Model;
using VELSANIA.Core.States;
using VELSANIA.UI;
using Xunit;

namespace VELSANIA.Tests
{
    /// <summary>
    /// After the phone boots, Android hands the boot broadcast to the app's BootBroadcastReceiver: a user who was
    /// logged in to the farm server of the selected profile when the phone went off is logged in again.
    /// </summary>
    [Collection("app")]
    public class BootTests : IDisposable
    {
        readonly FarmServer mServer;
        readonly ServerProfileTable mProfile;

        public BootTests()
        {
            TestApp.Disconnect();
            mServer = TestApp.StartFarmServer(out string uri);
            var profiles = new ServerProfileController();
            mProfile = new ServerProfileTable { Uri = uri, Username = "farmer", Password = "secret", SaveAuth = true };
            mProfile.Id = profiles.Add(mProfile);
            profiles.SetSelectedProfile(mProfile);
        }

        public void Dispose()
        {
            TestApp.Disconnect();
            new ServerProfileController().Delete(mProfile);
            mServer.Dispose();
        }

        static void Boot()
        {
            new BootBroadcastReceiver().OnReceive(null, new Intent(Intent.ActionBootCompleted));
        }

        [Fact]
        public void Boot_LogsInAgainWithTheSelectedProfile_UnlessTheUserHadLoggedOut()
        {
            var machine = TestApp.Machine;
            machine.Connect(mProfile.Uri, "farmer", "secret", null, false);
            Assert.True(TestApp.WaitFor(() => machine.State.Name == SystemCoreState.CsConnectedOnline), "state: " + machine.State.Name);
            Assert.True(TestApp.WaitFor(() => CoreManager.Instance.AppSettings.IsLoggedIn));

            TestApp.Disconnect();
            Assert.False(CoreManager.Instance.AppSettings.IsLoggedIn);
            Boot();
            Assert.False(TestApp.WaitFor(() => machine.State.Name != SystemCoreState.CsIdle, 1));

            // the phone went off while the user was logged in: the session never ended
            CoreManager.Instance.AppSettings.IsLoggedIn = true;
            Boot();
            Assert.True(TestApp.WaitFor(() => machine.State.Name == SystemCoreState.CsConnectedOnline), "state: " + machine.State.Name);
            Assert.Equal("Stand-in Farm Server", CoreManager.Instance.ServerSettings.ServerName);
        }
    }
}
