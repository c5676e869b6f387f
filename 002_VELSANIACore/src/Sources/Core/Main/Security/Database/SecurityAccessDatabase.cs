using VELSANIA.Core.Main.Security.DataProvider.Entity;
using VELSANIA.Core.Main.Security.Model;

namespace VELSANIA.Core.Main.Security.Database
{
    public class SecurityAccessDatabase
    {
        public static void InitializeDatabase()
        {
            // Creates or upgrades SecurityTable in the app database, according to GetTableVersion.
            CoreManager.Instance.AppDb.DbAccess.InitializeOrUpgrade<SecurityTable>();
        }

        public static void ClearAll()
        {
            // Clears the table in the app database.
            CoreManager.Instance.AppDb.DbAccess.ClearTable<SecurityTable>();
        }
    }
}
