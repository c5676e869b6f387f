using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Core.Main.Session.Parser;
using VELSANIA.Core.Plugins;
using System.Linq;

namespace VELSANIA.Core.Main.Session
{
	/// <summary>
	/// Fetches the plugins the server supports and replaces ServerSupportedPluginsTable with them.
	/// DataLoader reads that table right after Execute to decide which later commands to run.
	/// </summary>
	public class GetServerSupportedPluginsCommand : APICommand
	{
		public GetServerSupportedPluginsCommand()
		{
			APIName = "GetServerSupportedPluginsCommand";
		}

		protected override object APICall()
		{
			return InfosEntity.Instance.Plugins(this, HandleOnCompleted);
		}

		protected override void ParseResult()
		{
			var serverSupportedPlugins = MainDataParser.Instance.ParseServerSupportedPlugins(Result.Value);

			//When server reply signal depreciated, we temporary force change to BD Alarm Plugin V2.1
			if (CoreManager.Instance.VersionManager.APIVersion.CompareVersion(2, 1))
			{
				// Only an alarm entry reporting exactly "2.0" is rewritten to "2.1". Other
				// versions, and servers without that entry, are saved unchanged.
				var mapAlarmPlugin = serverSupportedPlugins.FirstOrDefault(i => i.Name == ServerPluginList.ALARM);
				if (mapAlarmPlugin != null && mapAlarmPlugin.Version == "2.0")
				{
					mapAlarmPlugin.Version = "2.1";
				}
			}

			// Cleared after parsing and the version rewrite, so the stored rows always include the
			// rewrite.
			CoreManager.Instance.ServerDb.DbAccess.ClearTable<ServerSupportedPluginsTable>();
			CoreManager.Instance.ServerDb.DbAccess.SaveItems<ServerSupportedPluginsTable>(serverSupportedPlugins, true);
		}
	}
}
