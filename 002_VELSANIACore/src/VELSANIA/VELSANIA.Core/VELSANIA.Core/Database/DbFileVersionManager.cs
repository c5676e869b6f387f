/*
 * Works out the on-disk database version from which files exist and runs each later version's
 * upgrade in turn. A fresh install with neither file counts as already at the latest version, so
 * no upgrade runs.
 */
using Common.Util;

namespace VELSANIA.Core.Database
{
    /// <summary>
    /// Manage Database version and update.
    /// </summary>
    public class DbFileVersionManager
    {
        public const int LATEST_VERSION = 2;

        public DbFileVersionManager()
        {
        }

        public void Initialize()
        {
            int currentDbVersion = GetCurrentDbVersion();
            // For example, a current version of 1 runs a single upgrade, Instance(2), while a
            // current version of 2 runs none.
            for (int i = currentDbVersion; i < LATEST_VERSION; ++i)
            {
                D.LogD("Upgrade database {0}.", i + 1);
                DbFile.Instance(i + 1).InitializeOrUpgrade(); // Initialize + Upgrade 
            }
        }

        private int GetCurrentDbVersion()
        {
            string databaseFileV1 = System.IO.Path.Combine(PathHelper.GetDatabasePath(), DbFile.Instance(1).DbFilename);
            string databaseFileV2 = System.IO.Path.Combine(PathHelper.GetDatabasePath(), DbFile.Instance(2).DbFilename);

            // The version 2 file is checked first, so when both files exist the install counts as
            // version 2.
            if (FileHelper.FileExists(databaseFileV2))
            {
                return 2;
            }

            if (FileHelper.FileExists(databaseFileV1))
            {
                return 1;
            }

            return DbFileVersionManager.LATEST_VERSION;
        }


    }
}
