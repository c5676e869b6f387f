/*
 * Fetches the application list through ServiceAccessEntity and replaces the local
 * ApplicationsCacheTable contents with the parsed result.
 */
using System.Collections.Generic;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Database;
using VELSANIA.Plugins.ServiceAccess.Core.DataProvider.Entity;
using VELSANIA.Plugins.ServiceAccess.Core.Parser;
using VELSANIA.Plugins.ServiceAccess.Core.Model;
using Common.Data;
using Common.Util;

namespace VELSANIA.Plugins.ServiceAccess.Core.Controller
{
    public class GetApplicationsCommand:APICommand
    {
        public GetApplicationsCommand()
        {
            this.APIName = "GetApplications";
        }

        protected override object APICall()
        {
            return ServiceAccessEntity.Instance.GetApplications(this, HandleOnCompleted);
        }

        protected override void ParseResult()
        {
            // The table is cleared before parsing, so rows from an earlier fetch never survive;
            // when the parse yields nothing, the cache is left empty.
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<ApplicationsCacheTable>();
            List<ApplicationsCacheTable> cachList = ServiceAccessDataParser.Instance.ParseApplications(Result.Value);
            // Saving is skipped for an empty list, as there is nothing to write.
            if (cachList.Count > 0)
            {
                CoreManager.Instance.ServerDb.DbAccess.SaveItems<ApplicationsCacheTable>(cachList, true);
            }
        }
    }
}
