using System.Threading.Tasks;
using Common.Data;
using VELSANIA.Core.DataProvider.Net;

namespace VELSANIA.Core.DataProvider.Mock
{
    /// <summary>
    /// The connection to the demo farm: the server's information comes from the demo data, and the entities answer
    /// their requests from it themselves, so nothing goes over the network.
    /// </summary>
    public class MockConnectionAsync : BaseConnectionAsync
    {
        public MockConnectionAsync(string name, string username) : base(name, MockDataJson.MOCK_DATA_FOLDER, username, string.Empty)
        {
        }

        public override void Start(bool isAutoLogin = false)
        {
            var info = new MockDataManager().GetMockServerInfo();
            var settings = CoreManager.Instance.ServerSettings;
            settings.ServerId = info.Id;
            settings.ServerName = info.Name;
            settings.ServerVersion = info.Version;
            settings.MainUnitVersion = info.MainUnitVersion;
            settings.MajorAPIVersion = CoreManager.Instance.VersionManager.APIVersion.Major;
            settings.MinorAPIVersion = CoreManager.Instance.VersionManager.APIVersion.Minor;
            settings.Update();
            IsAlive = true;
            Task.Run(() => NotifyConnection(ResultState.Success));
        }

        protected override WaHttpRequest GetServerInfoRequest()
        {
            return null;
        }

        protected override WaHttpRequest GetCheckConnectionRequest()
        {
            return null;
        }

        public override void HandleServerInfo(object sender, HttpRequestCompleteEventArgs args)
        {
        }

        public override void HandleCheckConnection(object sender, HttpRequestCompleteEventArgs args)
        {
        }

        protected override WaHttpRequest GetHttpRequest(string method, string path, string parameters, bool isUriWithVersion = true)
        {
            return null;
        }
    }
}
