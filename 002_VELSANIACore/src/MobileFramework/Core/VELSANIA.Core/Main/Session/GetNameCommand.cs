/*
 * Fetches the server name and stores it in ServerSettings with every double quote removed, so a
 * reply parsed as "\"Main\"" is saved as Main.
 */
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Main.Session.Parser;

namespace VELSANIA.Core.Main.Session
{
	public class GetNameCommand : APICommand
	{
		public GetNameCommand()
		{
			APIName = "GetName";
		}

		protected override object APICall()
		{
			return InfosEntity.Instance.Names(this, HandleOnCompleted);
		}

		protected override void ParseResult()
		{
			var searialisedString = MainDataParser.Instance.ParseName(Result.Value);

			CoreManager.Instance.ServerSettings.ServerName = searialisedString.Replace("\"", string.Empty);
			CoreManager.Instance.ServerSettings.Update();
		}
	}
}
