/*
 * Holds the SQLite access for a single server's own database file and sets up or empties its
 * tables. The constructor binds the instance to that server's file, InitializeDatabase sets up the
 * server settings table and then the cached-data tables, and ClearAll empties the same tables
 * while keeping the same file. Through BaseCoreServerDatabase, callers can use this class or
 * NullCoreServerDatabase, whose methods do nothing.
 */
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Core.Main.Setting.Model;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.Main.Notification.Model;
using VELSANIA.Core.Main.Security.Model;
using VELSANIA.Core.Main.ChangeLog.Summary;

namespace VELSANIA.Core.Database
{
    /// <summary>
    /// The database access of the core server's database.
    /// </summary>
    public class CoreServerDatabase : BaseCoreServerDatabase
    {
        /// <summary>
        /// SQLite db access.
        /// </summary>
        BaseSQLiteDbAccess mSQLiteDbAccess;

        /// <summary>
        /// SQLite db access for server settings.
        /// </summary>
        public override BaseSQLiteDbAccess DbAccess => this.mSQLiteDbAccess;

        public CoreServerDatabase(string serverId)
        {
            // The file name always comes from the version 2 naming scheme, so a server id of "7"
            // opens "Server_7.db3". Two instances built with the same id point at the same file.
            mSQLiteDbAccess = new SQLiteDbAccess(DbFile.Instance(2).GetServerDbFileName(serverId));
        }

        /// <summary>
        /// Initialize the database.
        /// </summary>
        public override void InitializeDatabase()
        {
            // Settings go first and the cached-data tables follow. Each InitializeOrUpgrade call
            // handles one table type, so calling this again on an existing file goes through the
            // same per-table steps.
            InitializeSettings();
            InitializeOtherTable();
        }

        /// <summary>
        /// Initialize the Settings.
        /// </summary>
        private void InitializeSettings()
        {
            mSQLiteDbAccess.InitializeOrUpgrade<ServerSettingsTable>();
        }

        /// <summary>
        /// Initialize the other table.  Other table are used for activity that don't require a server connection to run.
        /// </summary>
        private void InitializeOtherTable()
        {
            // Any table added to this list also needs a matching ClearTable call in ClearAll, or
            // its rows will survive a clear.
            mSQLiteDbAccess.InitializeOrUpgrade<LocationsCacheTable>();
            mSQLiteDbAccess.InitializeOrUpgrade<LocationProductionTypeTable>();
            mSQLiteDbAccess.InitializeOrUpgrade<ServerSupportedPluginsTable>();
            mSQLiteDbAccess.InitializeOrUpgrade<UnitsTable>();
            mSQLiteDbAccess.InitializeOrUpgrade<EnumsTable>();
            mSQLiteDbAccess.InitializeOrUpgrade<EnumValuesTable>();
            mSQLiteDbAccess.InitializeOrUpgrade<MasterChangesTable>();
            mSQLiteDbAccess.InitializeOrUpgrade<ChangeLogSummarySelectedMetadatasTable>();
            mSQLiteDbAccess.InitializeOrUpgrade<CulturesTable>();
            mSQLiteDbAccess.InitializeOrUpgrade<NotificationsTable>();
            mSQLiteDbAccess.InitializeOrUpgrade<SecurityTable>();
            mSQLiteDbAccess.InitializeOrUpgrade<ApplicationsTable>();
            mSQLiteDbAccess.InitializeOrUpgrade<LocationsEquipmentTable>();
        }


        /// <summary>
        /// Clear the Server database.
        /// </summary>
        public override void ClearAll()
        {
            // Empties the settings table and then every table set up in InitializeOtherTable, one
            // call per table and in the same order.
            mSQLiteDbAccess.ClearTable<ServerSettingsTable>();
            mSQLiteDbAccess.ClearTable<LocationsCacheTable>();
            mSQLiteDbAccess.ClearTable<LocationProductionTypeTable>();
            mSQLiteDbAccess.ClearTable<ServerSupportedPluginsTable>();
            mSQLiteDbAccess.ClearTable<UnitsTable>();
            mSQLiteDbAccess.ClearTable<EnumsTable>();
            mSQLiteDbAccess.ClearTable<EnumValuesTable>();
            mSQLiteDbAccess.ClearTable<MasterChangesTable>();
            mSQLiteDbAccess.ClearTable<ChangeLogSummarySelectedMetadatasTable>();
            mSQLiteDbAccess.ClearTable<CulturesTable>();
            mSQLiteDbAccess.ClearTable<NotificationsTable>();
            mSQLiteDbAccess.ClearTable<SecurityTable>();
            mSQLiteDbAccess.ClearTable<ApplicationsTable>();
            mSQLiteDbAccess.ClearTable<LocationsEquipmentTable>();
        }
    }

}
