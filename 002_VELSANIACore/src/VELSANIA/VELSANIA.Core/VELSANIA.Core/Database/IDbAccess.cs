namespace VELSANIA.Core.Database
{
    /// <summary>
    /// Database access.
    /// </summary>
    public abstract class BaseCoreServerDatabase
    {
        /// <summary>
        /// Each implementation supplies its own SQLite access; the null variant returns a
        /// NullSQLiteDbAccess.
        /// </summary>
        public abstract BaseSQLiteDbAccess DbAccess { get; }
        /// <summary>
        /// Initialize the database.
        /// </summary>
        public abstract void InitializeDatabase();
        /// <summary>
        /// Clear the core server database.
        /// </summary>
        public abstract void ClearAll();
    }
}
