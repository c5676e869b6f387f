/*
 * Creates or upgrades the SecurityTable schema in the server database, and ClearAll empties that
 * table.
 */
using VELSANIA.Core.Main.Security.DataProvider.Entity;
using VELSANIA.Core.Main.Security.Model;

namespace VELSANIA.Core.Main.Security.Database
{
    public class SecurityAccessDatabase
    {
        public static void InitializeDatabase()
        {
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<SecurityTable>();
        }

        public static void ClearAll()
        {
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<SecurityTable>();
        }
    }
}
