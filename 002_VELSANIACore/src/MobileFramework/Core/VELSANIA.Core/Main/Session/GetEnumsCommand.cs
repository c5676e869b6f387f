/*
 * Fetches all enumerations in one request and splits the parsed result into two tables. The enum
 * definitions go to EnumsTable and their values to EnumValuesTable, and each table is cleared
 * before its rows are saved.
 */
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Main.Session.Parser;
using VELSANIA.Core.Main.Session.Model;

namespace VELSANIA.Core.Main.Session
{
	public class GetEnumsCommand : APICommand
	{
		public GetEnumsCommand()
		{
			APIName = "GetEnumsCommand";
		}

		protected override object APICall()
		{
			return EnumsEntity.Instance.GetAll(null, this, HandleOnCompleted);
		}

		protected override void ParseResult()
		{
			var enumsData = EnumsDataParser.Instance.ParseAll(Result.Value);

			CoreManager.Instance.ServerDb.DbAccess.ClearTable<EnumsTable>();
			// Unlike most commands here, these saves pass false as the second SaveItems argument.
			CoreManager.Instance.ServerDb.DbAccess.SaveItems<EnumsTable>(enumsData.EnumList, false);
			CoreManager.Instance.ServerDb.DbAccess.ClearTable<EnumValuesTable>();
			CoreManager.Instance.ServerDb.DbAccess.SaveItems<EnumValuesTable>(enumsData.EnumValueList, false);
		}
	}
}
