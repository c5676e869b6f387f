using System;
using FarmServerStandIn;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Core.States;
using Xunit;

namespace VELSANIA.Tests
{
    /// <summary>
    /// Logging in to a farm server over HTTP (the stand-in, on a free port of this machine), as the login screen does.
    /// </summary>
    [Collection("app")]
    public class FarmServerLoginTests : IDisposable
    {
        readonly ICoreMachine mMachine = TestApp.Machine;
        readonly FarmServer mServer;
        readonly string mUri;

        public FarmServerLoginTests()
        {
            TestApp.Disconnect();
            mServer = TestApp.StartFarmServer(out mUri);
        }

        public void Dispose()
        {
            TestApp.Disconnect();
            mServer.Dispose();
        }

        [Fact]
        public void Login_ReachesOnline_WithTheServersFarmUnitsAndEnumsInTheServerDb()
        {
            mMachine.Connect(mUri, "farmer", "secret");

            Assert.True(TestApp.WaitFor(() => mMachine.State.Name == SystemCoreState.CsConnectedOnline), "state: " + mMachine.State.Name);
            var db = CoreManager.Instance.ServerDb.DbAccess;
            Assert.False(mMachine.IsMock);
            Assert.Equal("Stand-in Farm Server", CoreManager.Instance.ServerSettings.ServerName);
            Assert.Equal(1, CoreManager.Instance.VersionManager.APIVersion.Minor);
            Assert.Contains(db.GetAllItems<LocationsCacheTable>(), l => l.FullName == "Stand-in Farm - House 3" && l.HouseId == "house3");
            Assert.Contains(db.GetAllItems<UnitsTable>(), u => u.Id == "Gram");
            Assert.Contains(db.GetAllItems<EnumValuesTable>(), v => v.Type == "HouseStatus" && v.DisplayName == "Cleaning");
            Assert.True(CoreManager.Instance.VersionManager.IsServerPluginSupported("LocationKVPlugin", "broiler"));
        }

        [Fact]
        public void WrongPassword_IsRefused_AndEndsIdleWithTheUnauthorizedError()
        {
            mMachine.Connect(mUri, "farmer", "wrong");

            Assert.True(TestApp.WaitFor(() => mMachine.State.Name == SystemCoreState.CsIdle && mMachine.State.Error != null));
            Assert.Equal((int)ResultErrorCode.Unauthorized, mMachine.State.Error.Code);
        }
    }
}
