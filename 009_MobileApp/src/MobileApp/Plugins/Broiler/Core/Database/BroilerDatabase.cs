/*
 * Creates or upgrades the tables the broiler plugin needs and empties its cached data.
 * InitializeDatabase first sets up the shared key-values tables, then the settings table in the
 * app database, then the key-value cache and update-timestamp tables in the server database.
 * ClearAll empties only those two server-database tables, so the settings survive.
 */
using VELSANIA.Core;
using VELSANIA.Plugins.Broiler.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Database;

namespace VELSANIA.Plugins.Broiler.Core.Database
{
    public class BroilerDatabase
    {
        public static void InitializeDatabase() 
        {
            KeyValuesDatabase.InitializeDatabase();
            InitializeSettings();
            InitializeBroilerTables();
        }

        static void InitializeSettings()
        {
            CoreManager.Instance.AppDb.DbAccess.InitializeOrUpgrade<BroilerSettingsTable>();
        }

        static void InitializeBroilerTables()
        {
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<BroilerKeyValuesCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<BroilerUpdateTimestampTable>();
        }

        public static void ClearAll() 
        {
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<BroilerKeyValuesCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<BroilerUpdateTimestampTable>();
        }
    }
}
