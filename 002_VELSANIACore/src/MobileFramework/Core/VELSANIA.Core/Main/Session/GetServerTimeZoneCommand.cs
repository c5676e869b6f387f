using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Main.Session.Parser;

namespace VELSANIA.Core.Main.Session
{
	/// <summary>
	/// Fetches the server time zone and saves its offset and standard name into ServerSettings.
	/// DataLoader substitutes the device zone if this fails.
	/// </summary>
	public class GetServerTimeZoneCommand : APICommand
	{
		public GetServerTimeZoneCommand()
		{
			// Must equal the class name for DataLoader's nameof match on failure.
			APIName = "GetServerTimeZoneCommand";
		}

		protected override object APICall()
		{
			return InfosEntity.Instance.ServerTimeZone(this, HandleOnCompleted);
		}

		protected override void ParseResult()
		{
			var serverTimeZone = MainDataParser.Instance.ParseToServerTimeZone(Result.Value);

			// Reading "OffSet" or "StandardName" from a dictionary result throws if the parser
			// omitted that key.
			CoreManager.Instance.ServerSettings.ServerOffSet = serverTimeZone["OffSet"];
			CoreManager.Instance.ServerSettings.ServerTimeZoneName = serverTimeZone["StandardName"];
			CoreManager.Instance.ServerSettings.Update();
		}
	}
}
