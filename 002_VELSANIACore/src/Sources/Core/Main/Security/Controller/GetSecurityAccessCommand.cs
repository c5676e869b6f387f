/*
 * Fetches the user's access right from the server and stores it in the server database's
 * SecurityTable.
 */
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Main.Security.DataProvider.Entity;
using VELSANIA.Core.Main.Security.Model;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.DataProvider.Net;

namespace VELSANIA.Core.Main.Security.Controller
{
    public class GetSecurityAccessCommand : APICommand
    {
        public GetSecurityAccessCommand()
        {
            APIName = "GetSecurityAccessCommand";
        }

        /// <summary>
        /// Returns null without sending anything when the version-selected entity is null.
        /// </summary>
        protected override object APICall()
        {
            return SecurityAccessEntiry.Instance == null ? null :
                SecurityAccessEntiry.Instance.GetAccessRight(this, HandleOnCompleted);
        }

        protected override void ParseResult()
        {
            WaHttpResponse response = Result.Value;
            SecurityTable item = new SecurityTable();
            List<SecurityTable> items = new List<SecurityTable>();

            // Every double-quote character is stripped, so a reply of FullAccess wrapped in quotes
            // is stored as FullAccess; a null or empty body is stored as it is.
            item.AccessRight = !string.IsNullOrEmpty(response.DataString) ? response.DataString.Replace("\"", string.Empty) : response.DataString;
            items.Add(item);

            IEnumerable<SecurityTable> allItems = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<SecurityTable>();
            SecurityTable st = allItems.FirstOrDefault();

            // An existing first row with a non-empty right is updated in place. Otherwise the
            // table is cleared and the new single row is saved, so a stored empty right is
            // replaced rather than updated.
            if (st != null && !string.IsNullOrEmpty(st.AccessRight))
            {
                //update
                st.AccessRight = item.AccessRight;
                CoreManager.Instance.ServerDb.DbAccess.Update(st);
            }
            else
            {
                CoreManager.Instance.ServerDb.DbAccess.ClearTable<SecurityTable>();
                CoreManager.Instance.ServerDb.DbAccess.SaveItems(items, true);
            }
        }
    }
}
