using VELSANIA.Core.Main.Setting.Model;
using VELSANIA.Core.Main.Profile.Database;
using VELSANIA.Core.Main.PushNotification.Model;

namespace VELSANIA.Core.Database
{
    /// <summary>
    /// The database access of the application's database.
    /// </summary>
    public class CoreApplicationDatabase
    {
        /// <summary>
        /// The database access.
        /// </summary>
        public BaseSQLiteDbAccess DbAccess => this.mSQLiteDbAccess;

        /// <summary>
        /// SQLite db access for global settings.
        /// </summary>
        BaseSQLiteDbAccess mSQLiteDbAccess = new SQLiteDbAccess(DbFile.Instance(2).DbFilename);

        /// <summary>
        /// Initialize the database.
        /// </summary>
        public void InitializeDatabase()
        {
            // Application tables are created or upgraded in this object's file first; the server
            // profile database is initialized afterwards through its own static access.
            InitializeSettings();
            InitializeOtherTable();
            ServerProfileDatabase.InitializeDatabase();
        }

        /// <summary>
        /// Initialize the Settings.
        /// </summary>
        private void InitializeSettings()
        {
            mSQLiteDbAccess.InitializeOrUpgrade<ApplicationSettingsTable>();
        }

        /// <summary>
        /// Initialize the other table.  Other table are used for activity that don't require a server connection to run.
        /// </summary>
        private void InitializeOtherTable()
        {
            this.mSQLiteDbAccess.InitializeOrUpgrade<PushNotificationRegistrationsTable>();
        }


        /// <summary>
        /// Clear the Application database.
        /// </summary>
        public void ClearAll()
        {
            // Clears the server profiles and every table initialized above. Per-server database
            // files are not cleared by this method.
            ServerProfileDatabase.ClearAll();
            this.mSQLiteDbAccess.ClearTable<ApplicationSettingsTable>();
            this.mSQLiteDbAccess.ClearTable<PushNotificationRegistrationsTable>();
        }
    }

}
