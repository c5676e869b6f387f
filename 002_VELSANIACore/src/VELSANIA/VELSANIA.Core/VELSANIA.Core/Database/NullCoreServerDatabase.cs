using VELSANIA.Core.Main.Setting.Model;

namespace VELSANIA.Core.Database
{
    /// <summary>
    /// The database access of the null core server's database.
    /// </summary>
    public class NullCoreServerDatabase : BaseCoreServerDatabase
    {
        /// <summary>
        /// SQLite db access for server settings.
        /// </summary>
        private BaseSQLiteDbAccess mSQLiteDbAccess;
        public override BaseSQLiteDbAccess DbAccess => mSQLiteDbAccess;

        public NullCoreServerDatabase()
        {
            // DbAccess is set here and never returns null, even though this database stores
            // nothing.
            mSQLiteDbAccess = new NullSQLiteDbAccess();
        }

        /// <summary>
        /// Initialize the database.
        /// </summary>
        public override void InitializeDatabase()
        {
            // Neither this method nor ClearAll touches any storage.
            return;
        }

        /// <summary>
        /// Clear the Server database.
        /// </summary>
        public override void ClearAll()
        {
            return;
        }
    }
}
