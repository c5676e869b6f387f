/*
 * Fetches the application list and replaces the stored ApplicationsTable rows with the parsed
 * result. DataLoader queues it only for the BD pig app.
 */
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Main.Session.Parser;
using VELSANIA.Core.Main.Session.Model;

namespace VELSANIA.Core.Main.Session
{
	public class GetApplicationsCommand : APICommand
	{
		public GetApplicationsCommand()
		{
			APIName = "GetApplications";
		}

		protected override object APICall()
		{
			return InfosEntity.Instance.Applications(this, HandleOnCompleted);
		}

		protected override void ParseResult()
		{
            // The table is cleared only after parsing returns, so a parse exception leaves the old
            // rows in place.
            var data = MainDataParser.Instance.ParseApplications(Result.Value);
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<ApplicationsTable>();
			CoreManager.Instance.ServerDb.DbAccess.SaveItems<ApplicationsTable>(data, true);
		}
	}
}
