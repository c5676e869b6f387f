/*
 * Migrates a version 1 install, which keeps everything in one file, to the version 2 layout, which
 * has one application file plus one file per server. InitializeOrUpgrade reads the old settings
 * and server profiles into memory and closes the old file. If a server profile was selected, it
 * renames that file to the selected server's file name, empties its application-level tables and
 * copies the server-related keys into a server settings table. It then builds the new application
 * file from the profiles and settings held in memory. If the selected profile's id changed during
 * the rewrite, the server file is renamed to match the new id.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Common.Util;
using VELSANIA.Core.Main.Setting.Model;
using VELSANIA.Core.Main.Profile.Model;

namespace VELSANIA.Core.Database
{
    /// <summary>
    /// This object is version 2 of the database.
    /// </summary>
    public class DbFileV2 : DbFile
    {
        public override int Version => 2;
        public override string DbFilename => APP_DB_FILENAME;

        /// <summary>
        /// This is the name returned by DbFilename, and DbFileVersionManager checks for it to
        /// decide that the install is already at version 2.
        /// </summary>
        private const string APP_DB_FILENAME = "MOBDB.db3";
        private const string SERVER_DB_PREFIX_FILENAME = "Server_";

        public DbFileV2()
        {
        }

        public override void InitializeOrUpgrade()
        {
            // The migration runs only when the old file exists and the new application file does
            // not, so running it again after a successful upgrade takes the else branch.
            if (FileHelper.FileExists(Path.Combine(PathHelper.GetDatabasePath(), "FOADB.db3")) && FileHelper.FileExists(Path.Combine(PathHelper.GetDatabasePath(), APP_DB_FILENAME)).Equals(false))
            {
                // v1 file (FOADB.db3)
                SQLiteDbAccess v1DbAccess = new SQLiteDbAccess("FOADB.db3");
                List<ApplicationSettingsTable> v1AppSettings = v1DbAccess.GetAllItems<ApplicationSettingsTable>();
                List<ServerProfileTable> v1ServerProfiles = v1DbAccess.GetAllItems<ServerProfileTable>();

                string v1SelectedServerProfileId = "-1";                
                string v2SelectedServerProfileId = "-1";

                // Check if we had a profile
                ApplicationSettingsTable currentSelectedServerProfile = v1AppSettings.FirstOrDefault(s => s.KeyField == "SelectedServerProfileId");

                v1DbAccess.Dispose();

                // We had a selected server profile so we will fill in the V2 server setting table with it.
                if (currentSelectedServerProfile != null && currentSelectedServerProfile.Value != "-1")
                {
                    v1SelectedServerProfileId = currentSelectedServerProfile.Value;
                    // The old file itself becomes the selected server's file, e.g. "Server_3.db3"
                    // when the stored id is "3". Every v1 table in it is kept except the two
                    // cleared below.
                    FileHelper.Move(Path.Combine(PathHelper.GetDatabasePath(), "FOADB.db3"), Path.Combine(PathHelper.GetDatabasePath(), this.GetServerDbFileName(v1SelectedServerProfileId)));

                    SQLiteDbAccess v2ServerSQLite = new SQLiteDbAccess(this.GetServerDbFileName(v1SelectedServerProfileId));
                    try
                    {
                        // The moved file still holds the application-wide tables. Emptying them
                        // here leaves only data that belongs to the server.
                        v2ServerSQLite.ClearTable<ApplicationSettingsTable>();
                        v2ServerSQLite.ClearTable<ServerProfileTable>();

                        v2ServerSQLite.InitializeOrUpgrade<ServerSettingsTable>();

                        // Each call copies a single key if it exists in the old settings. Keys
                        // that are missing are skipped, so an install with fewer settings still
                        // migrates.
                        InsertPreviousServerSettings(v1AppSettings, "ServerId", v2ServerSQLite);
                        InsertPreviousServerSettings(v1AppSettings, "ServerName", v2ServerSQLite);
                        InsertPreviousServerSettings(v1AppSettings, "MajorAPIVersion", v2ServerSQLite);
                        InsertPreviousServerSettings(v1AppSettings, "MinorAPIVersion", v2ServerSQLite);
                        InsertPreviousServerSettings(v1AppSettings, "IsCompressed", v2ServerSQLite);
                        InsertPreviousServerSettings(v1AppSettings, "UserId", v2ServerSQLite);
                        InsertPreviousServerSettings(v1AppSettings, "UserName", v2ServerSQLite);
                        InsertPreviousServerSettings(v1AppSettings, "Culture", v2ServerSQLite);
                        InsertPreviousServerSettings(v1AppSettings, "UnitSystem", v2ServerSQLite);
                        InsertPreviousServerSettings(v1AppSettings, "ServerVersion", v2ServerSQLite);
                        InsertPreviousServerSettings(v1AppSettings, "ServerOffSet", v2ServerSQLite);
                        InsertPreviousServerSettings(v1AppSettings, "ServerTimeZoneName", v2ServerSQLite);
                        InsertPreviousServerSettings(v1AppSettings, "MainUnitVersion", v2ServerSQLite);
                        InsertPreviousServerSettings(v1AppSettings, "ServerId", v2ServerSQLite);
                        InsertPreviousServerSettings(v1AppSettings, "PushRegistrationToken", v2ServerSQLite);
                    }
                    finally
                    {
                        v2ServerSQLite.Dispose();
                    }

                }

                // New application database.
                SQLiteDbAccess v2DbAccess = new SQLiteDbAccess(Path.Combine(PathHelper.GetDatabasePath(), APP_DB_FILENAME));

                try
                {
                    D.LogD("DB File: {0}", Path.Combine(PathHelper.GetDatabasePath(), APP_DB_FILENAME));
                    v2DbAccess.InitializeOrUpgrade<ApplicationSettingsTable>();
                    v2DbAccess.InitializeOrUpgrade<ServerProfileTable>();

                    foreach (ServerProfileTable serverProfile in v1ServerProfiles)
                    {
                        bool isSelectedProfile = false;

                        // int.Parse throws if the stored selected id is not an integer, and that
                        // exception leaves this method.
                        int serverProfileId = int.Parse(v1SelectedServerProfileId);
                        // The check against zero keeps the "-1" value, which means no selection,
                        // from matching any profile.
                        if (serverProfileId >= 0 && serverProfileId == serverProfile.Id)
                        {
                            isSelectedProfile = true;
                        }

                        // Clearing Id lets the new database give each profile its own id. After
                        // Insert, the code reads back whatever Id the insert left on the object.
                        serverProfile.Id = null;
                        v2DbAccess.Insert(serverProfile);

                        if (isSelectedProfile)
                        {
                            v2SelectedServerProfileId = serverProfile.Id.ToString();
                        }
                    }

                    foreach(ApplicationSettingsTable applicationsSetting in v1AppSettings)
                    {
                        if (v2SelectedServerProfileId != v1SelectedServerProfileId && applicationsSetting.KeyField == "SelectedServerProfileId")
                        {
                            applicationsSetting.Value = v2SelectedServerProfileId;
                        }

                        applicationsSetting.Id = null;
                        v2DbAccess.Insert(applicationsSetting);
                    }

                }
                finally
                {
                    v2DbAccess.Dispose();
                }

                // When no profile was selected, both ids stay "-1" and nothing is moved. When the
                // id went from "3" to "1", "Server_3.db3" is renamed to "Server_1.db3" so the file
                // matches the new profile id.
                if (v2SelectedServerProfileId != v1SelectedServerProfileId)
                {
                    FileHelper.Move(Path.Combine(PathHelper.GetDatabasePath(), GetServerDbFileName(v1SelectedServerProfileId)), Path.Combine(PathHelper.GetDatabasePath(), GetServerDbFileName(v2SelectedServerProfileId)));
                }
            }
            else
            {
                // This branch is reached when there is no old file or when the new application
                // file already exists.
                D.LogW("The database file is useless, not moving file.");
            }
        }

        public override string GetServerDbFileName(string serverId)
        {
            // Builds the name as prefix, then id, then the ".db3" suffix from DbFile, e.g.
            // "Server_" + "12" + ".db3".
            return SERVER_DB_PREFIX_FILENAME + serverId + DB_POSTFIX_FILENAME;
        }

        private void InsertPreviousServerSettings(List<ApplicationSettingsTable> v1AppSettings, string keyField, SQLiteDbAccess v2ServerSqlite)
        {
            // If the same key appears more than once in the old settings, only the first match is
            // copied.
            ApplicationSettingsTable applicationSetting = v1AppSettings.FirstOrDefault(s => s.KeyField == keyField);

            if (applicationSetting != null)
            {
                ServerSettingsTable setting = new ServerSettingsTable();
                setting.KeyField = applicationSetting.KeyField;
                setting.Value = applicationSetting.Value;

                v2ServerSqlite.Insert(setting);
            }
        }
    }
}
