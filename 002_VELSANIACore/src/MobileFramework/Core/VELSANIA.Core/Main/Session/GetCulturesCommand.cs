/*
 * Fetches the server's cultures and replaces every CulturesTable row with them. This overwrites
 * any rows that PopulateV1SupportedCultures wrote earlier.
 */
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Main.Session.Parser;
using VELSANIA.Core.Main.Session.Model;

namespace VELSANIA.Core.Main.Session
{
	public class GetCulturesCommand : APICommand
	{
		public GetCulturesCommand()
		{
			APIName = "GetCulturesCommand";
		}

		protected override object APICall()
		{
			return InfosEntity.Instance.Cultures(this, HandleOnCompleted);
		}

		protected override void ParseResult()
		{
			var cultures = MainDataParser.Instance.ParseCultures(Result.Value);

			// Cleared only after parsing has produced the new list.
			CoreManager.Instance.ServerDb.DbAccess.ClearTable<CulturesTable>();
			CoreManager.Instance.ServerDb.DbAccess.SaveItems<CulturesTable>(cultures, true);
		}
	}
}
