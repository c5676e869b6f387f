/*
 * Fetches measurement units and replaces every UnitsTable row with the parsed list. DataLoader
 * runs it only when the server lists "UnitPlugin".
 */
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Main.Session.Parser;
using VELSANIA.Core.Main.Session.Model;

namespace VELSANIA.Core.Main.Session
{
	public class GetUnitsCommand : APICommand
	{
		public GetUnitsCommand()
		{
			APIName = "GetUnitsCommand";
		}

		protected override object APICall()
		{
			return InfosEntity.Instance.Units(this, HandleOnCompleted);
		}

		protected override void ParseResult()
		{
			var units = MainDataParser.Instance.ParseUnits(Result.Value);

			CoreManager.Instance.ServerDb.DbAccess.ClearTable<UnitsTable>();
			CoreManager.Instance.ServerDb.DbAccess.SaveItems<UnitsTable>(units, true);
		}
	}
}
