/*
 * Key/value store for application settings with an upgradeable schema at version 2. Upgrading from
 * version 1 moves the rows of the old Setting table into this table. It then splits survey and
 * alarm timestamps into their own tables, builds a server profile from the saved login, selects it
 * and logs the user out. GetOldTableName and GetOldTableNames give the database layer the names
 * this table had at each version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;
using VELSANIA.Core.Main.Setting.Model;

namespace VELSANIA.Core.Main.Setting.Model
{
    public class ApplicationSettingsTable: IDbTable, ISettings, IUpgradableTable
    {
        #region ISettings Implementation

        [PrimaryKey]
        [AutoIncrement]
        public int? Id { get; set; }
        public string KeyField { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Not stored in the database; it exists only on the in-memory object.
        /// </summary>
        [Ignore]
        public object UserState { get; set; }

        #endregion;

        public ApplicationSettingsTable()
        {
        }

        public ApplicationSettingsTable(string keyField, string value, object userState, int? id = null)
        {
            Id = id;
            KeyField = keyField;
            Value = value;
            UserState = userState;
        }
        #region IUpgradableTable

        /// <summary>
        /// Raising this number requires matching steps in GetPostUpgradeScript and GetOldTableName.
        /// </summary>
        public int GetTableVersion()
        {
            return 2;
        }

        public List<string> GetPreUpgradeScript(int oldVer, int newVer)
        {
            return new List<string>();
        }

        public List<string> GetPostUpgradeScript(int oldVer, int newVer)
        {
            List<string> scripts = new List<string>();
            // Setting is created first so that the copy and drop succeed even when it never
            // existed. The survey and alarm keys are copied rather than moved, so they also remain
            // here. The profile insert uses inner joins, so it adds a row only when SavedServerUri
            // and SavedUser exist and IsLoggedIn is 'True'. It stores an empty password and
            // SaveAuth 1, and SelectedServerProfileId is then added once per profile row.
            if (oldVer == 1)
            {
                //Migrate remaining ApplicationSettings
                scripts.Add(@"CREATE TABLE IF NOT EXISTS 'Setting'
                                    ('KeyField' varchar(140), 'Value' varchar(140) );");
                scripts.Add(@"INSERT INTO ApplicationSettingsTable (KeyField, Value) SELECT KeyField, Value FROM Setting;");
                scripts.Add(@"DROP TABLE IF EXISTS Setting;");

                // Create SurveySettingsTable table
                scripts.Add(@"create table if not exists ""SurveySettingsTable""(
                                    ""Id"" integer primary key autoincrement not null ,
                                    ""KeyField"" varchar(140) ,
                                    ""Value"" varchar(140) );");
                //Perform migration
                scripts.Add(@"INSERT INTO SurveySettingsTable (KeyField, Value) SELECT KeyField, Value FROM ApplicationSettingsTable
                                    WHERE KeyField IN ('LastUpdatedSurveySummaryTimestamp', 'LastUpdatedSurveyDetailTimestamp');");

                // Create AlarmSettingsTable table
                scripts.Add(@"create table if not exists ""AlarmSettingsTable""(
                                    ""Id"" integer primary key autoincrement not null ,
                                    ""KeyField"" varchar(140) ,
                                    ""Value"" varchar(140) );");
                //Perform migration
                scripts.Add(@"INSERT INTO AlarmSettingsTable (KeyField, Value) SELECT KeyField, Value FROM ApplicationSettingsTable
                                    WHERE KeyField IN ('LastAlarmTimestamp', 'LastUpdatedAlarmTimestamp');");

                //Create ServerProfileTable
                scripts.Add(@"create table if not exists ""ServerProfileTable""(
                                    ""Id"" integer primary key autoincrement not null ,
                                    ""DisplayName"" varchar(140),
                                    ""Uri"" varchar(140) ,
                                    ""Username"" varchar(140) ,
                                    ""Password"" varchar(140) ,
                                    ""SaveAuth"" integer );");

                //Create Default Server Profile from previous stored setting and user logged status
                scripts.Add(@"INSERT INTO ServerProfileTable (DisplayName, Uri, Username, Password, SaveAuth)
                                    SELECT '', s1.Value, s2.Value, '', '1' FROM ApplicationSettingsTable s1
                                    INNER JOIN ApplicationSettingsTable s2 ON s1.KeyField = 'SavedServerUri' AND s2.KeyField = 'SavedUser'
                                    INNER JOIN ApplicationSettingsTable s3 ON s3.KeyField = 'IsLoggedIn' AND s3.Value = 'True';");

                //Store Selected Server Profile Id
                scripts.Add(@"INSERT INTO ApplicationSettingsTable (KeyField, Value) SELECT 'SelectedServerProfileId', Id FROM ServerProfileTable;");

                //Logout the user
                scripts.Add(@"UPDATE ApplicationSettingsTable SET Value='False' WHERE KeyField='IsLoggedIn';");
            }

            // Chains the scripts for later versions. For oldVer 1 and newVer 3, the version 1
            // scripts are followed by the call for (2, 3), which adds nothing and stops because 3
            // < 3 is false.
            if (oldVer + 1 < newVer)
            {
                scripts.AddRange(GetPostUpgradeScript(oldVer + 1, newVer));
            }
            return scripts;
        }

        /// <summary>
        /// Version 1 used the table name "Setting"; any other value, including the default -1,
        /// gives the current class name.
        /// </summary>
        public string GetOldTableName(int oldVer = -1)
        {
            if (oldVer == 1)
            {
                return "Setting";
            }
            else
            {
                return GetType().Name;
            }
        }

        /// <summary>
        /// Walks from the current version down to 1, skipping repeats, which here yields
        /// "ApplicationSettingsTable" and then "Setting".
        /// </summary>
        public List<string> GetOldTableNames()
        {
            List<string> tableNames = new List<string>();
            for (int v = GetTableVersion(); v > 0; v--)
            {
                var tableName = GetOldTableName(v);
                if (!tableNames.Contains(tableName))
                {
                    tableNames.Add(tableName);
                }
            }
            return tableNames;
        }

        #endregion
    }
}
