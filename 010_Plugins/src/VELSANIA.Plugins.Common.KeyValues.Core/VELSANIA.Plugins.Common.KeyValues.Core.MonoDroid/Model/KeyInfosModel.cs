/*
 * Holds the key-value plugin's model types and the SQLite tables in which it caches server data.
 * KeyInfoData.ParseFromDb reads every cached KeyInfosCacheTable row and, optionally, a local
 * selection table through LocalKeyInfosView. From these it builds a category, group and item tree,
 * filtered by level, value type and category, and marks the items found in the selection. The
 * category and group classes turn that tree into comma-separated summaries of the selected items.
 * Each table class reports a schema version, the SQL to run before and after moving from an older
 * version, and the names the table has had.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Util;
using VELSANIA.Core;
using System.Runtime.Serialization;
using VELSANIA.Core.Database;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Model
{
    public enum KeyInfoLevel
    {
        /// <summary>
        /// Advanced takes the value 2 because it follows Basic. ParseFromDb compares levels with
        /// ==, so every alias below behaves exactly like the value it equals.
        /// </summary>
        Basic = 1, Advanced, LevelOnServer = 0,
        // Other names the callers use (0: level on server, 1: basic, 2: advanced)
        Auto = LevelOnServer, None = LevelOnServer,
        I = Basic, Standard = Basic, Description = Basic,
        Full = Advanced, I_II = Advanced, HighLevelDescription = Advanced
    }

    /// <summary>
    /// Result of ParseFromDb. AllKeyInfos lists every kept item in database row order, while
    /// Categories holds the same item objects arranged by category and group.
    /// </summary>
    public class KeyInfoData
    {
        public List<KeyInfoItem> AllKeyInfos { get; private set; }
        public List<KeyInfosCategory> Categories { get; private set; }
        /// <summary>
        /// True when advanced items were allowed into the tree. For LevelOnServer it mirrors
        /// HasSelectedAdvanced.
        /// </summary>
        public bool HasAdvanced { get; private set; }
        /// <summary>
        /// True when the selection table holds at least one advanced key. It is false when no table
        /// name was given.
        /// </summary>
        public bool HasSelectedAdvanced { get; private set; }

        public KeyInfoData()
        {
            AllKeyInfos = new List<KeyInfoItem>();
            Categories = new List<KeyInfosCategory>();
        }

        /// <summary>
        /// localKeyInfoTableName names a table read through LocalKeyInfosView; null or empty means
        /// nothing is selected. valueTypes must not be null, since Contains is called on it for
        /// every row, and a row is kept only if its KeyValueType is listed. categoryToShow is
        /// compared with the raw Category, and null keeps every category.
        /// </summary>
        public static KeyInfoData ParseFromDb(string localKeyInfoTableName, KeyInfoLevel level, string[] valueTypes, string categoryToShow = null)
        {
            // With no table name the selection stays null, and every later use checks for null
            // before calling Any.
            IEnumerable<LocalKeyInfosView> selectedKeyInfos = string.IsNullOrEmpty(localKeyInfoTableName) ? null :
                CoreManager.Instance.ServerDb.DbAccess.GetView<LocalKeyInfosView>(localKeyInfoTableName);
            List<KeyInfosCacheTable> allKeyInfos = 
                CoreManager.Instance.ServerDb.DbAccess.GetAllItems<KeyInfosCacheTable>();

            KeyInfoData kid = new KeyInfoData();

            // Example: a selection of three keys in which one is advanced gives true.
            kid.HasSelectedAdvanced = selectedKeyInfos != null && selectedKeyInfos.Any(k => k.Advanced);

            // The level decides whether advanced rows may pass the first filter. Basic never lets
            // them in, Advanced always does, and LevelOnServer does only if the selection already
            // has an advanced key. Any other numeric value reaches D.Assert(false), and if
            // execution continues HasAdvanced keeps its default of false.
            if (level == KeyInfoLevel.Basic)
                kid.HasAdvanced = false;
            else if (level == KeyInfoLevel.Advanced)
                kid.HasAdvanced = true;
            else if (level == KeyInfoLevel.LevelOnServer)
                kid.HasAdvanced = kid.HasSelectedAdvanced;
            else
                D.Assert(false);

            foreach (var ski in allKeyInfos)
            {
                // Rows are rejected in this order: advanced rows when they are not allowed, then
                // rows whose value type was not requested, then rows from other categories.
                if (!kid.HasAdvanced && ski.Advanced)
                    continue;

                if (!valueTypes.Contains(ski.KeyValueType))
                    continue;

                if (categoryToShow != null)
                {
                    if (categoryToShow != ski.Category)
                        continue;
                }

                // Categories are matched on the raw Category name, not on DisplayCategory.
                KeyInfosCategory kic = (from c in kid.Categories
                                        where c.Name == ski.Category
                                        select c).FirstOrDefault();
                if (kic == null)
                {
                    // The category's DisplayName comes from the first row that creates it, even if
                    // later rows of the same category carry a different DisplayCategory; that name
                    // later drives the category sort.
                    kic = new KeyInfosCategory(ski.Category) {DisplayName = ski.DisplayCategory};
                    kid.Categories.Add(kic);
                }

                // Rows with no DisplayGroup hang directly on the category. Other rows go into a
                // group that is matched by its DisplayName and created on first use.
                IKeyInfoHolder kiHolder = kic;
                if (!string.IsNullOrEmpty(ski.DisplayGroup))
                {
                    KeyInfosGroup kig = (from g in kic.Groups
                                         where g.DisplayName == ski.DisplayGroup
                                         select g).FirstOrDefault();
                    if (kig == null)
                    {
                        // A new group is named by the row's DisplayGroup, the same value used to
                        // find it for later rows.
                        kig = new KeyInfosGroup(ski.DisplayGroup);
                        kic.Groups.Add(kig);
                    }
                    kiHolder = kig;
                }

                // A name already present in the same holder is skipped, so the first row wins. The
                // same name under a different group or category is kept, and then appears twice in
                // AllKeyInfos.
                if (kiHolder.KeyInfos.Any(k => k.Name == ski.Name))
                    continue;

                // IsSelected is decided by matching Name against the selection rows, although the
                // view itself joins on Id.
                KeyInfoItem ki = new KeyInfoItem
                {
                    Advanced = ski.Advanced,
                    Category = ski.Category,
                    Description = ski.Description,
                    DisplayCategory = ski.DisplayCategory,
                    DisplayGroup = ski.DisplayGroup,
                    DisplayName = ski.DisplayName,
                    Id = ski.Id,
                    LineColor = ski.LineColor,
                    LineStyle = ski.LineStyle,
                    LineType = ski.LineType,
                    Name = ski.Name,
                    KeyValueType = ski.KeyValueType,
                    IsSelected = selectedKeyInfos != null && selectedKeyInfos.Any(k => k.Name == ski.Name),
                    ReadOnly = ski.ReadOnly
                };
                // The same item object goes into its holder and into AllKeyInfos, so a change to
                // IsSelected made through one list is seen through the other.
                kiHolder.KeyInfos.Add(ki);
                D.LogD(ki.Id + " " + ki.Name);
                kid.AllKeyInfos.Add(ki);
            }

            // Categories and groups are sorted by DisplayName, and so are the items inside each
            // group. Items held directly by a category, and the AllKeyInfos list, keep row order.
            kid.Categories = kid.Categories.OrderBy(c => c.DisplayName).ToList();
            for (int i = 0; i < kid.Categories.Count; ++i)
            {
                kid.Categories[i].Groups = kid.Categories[i].Groups.OrderBy(g => g.DisplayName).ToList();
                for (int j = 0; j < kid.Categories[i].Groups.Count; j++)
                {
                    kid.Categories[i].Groups[j].KeyInfos =
                        kid.Categories[i].Groups[j].KeyInfos.OrderBy(ki => ki.DisplayName).ToList();
                }
            }

            return kid;
        }
    }

    /// <summary>
    /// Copy of one KeyInfosCacheTable row plus IsSelected, which ParseFromDb sets from the
    /// selection table.
    /// </summary>
    public class KeyInfoItem
    {
        public string Id { get; set; }
        //Key name on server.
        public string Name { get; set; }
        public string Category { get; set; }
        //Name that is directly used for UI display
        public string DisplayName { get; set; }
        //Group that is directly used for UI display
        public string DisplayGroup { get; set; }
        //Category that is directly used for UI display
        public string DisplayCategory { get; set; }
        public string Description { get; set; }
        public string LineStyle { get; set; }
        public string LineType { get; set; }
        public string LineColor { get; set; }
        public string KeyValueType { get; set; }
        public bool Advanced { get; set; }
        //Usually used for UI usage.
        public bool IsSelected { get; set; }
        public bool ReadOnly { get; set; }
    }

    /// <summary>
    /// Named set of items within a category. ParseFromDb finds groups by DisplayName, so that name
    /// also serves as the group's key.
    /// </summary>
    public class KeyInfosGroup : IKeyInfoHolder
    {
        public string DisplayName { get; set; }
        public List<KeyInfoItem> KeyInfos { get; set; }
        public KeyInfosGroup(string displayname)
        {
            DisplayName = displayname;
            KeyInfos = new List<KeyInfoItem>();
        }

        /// <summary>
        /// Joins the DisplayName of each selected item, in list order, with commas, then trims the
        /// trailing comma. With nothing selected it returns an empty string. Example: A selected, B
        /// not, C selected builds "A,", then "A,C,", and returns "A,C".
        /// </summary>
        public string GetSelectedSummary()
        {
            string summary = string.Empty;
            foreach (KeyInfoItem ki in KeyInfos)
            {
                if (ki.IsSelected)
                {
                    summary += ki.DisplayName + ",";
                }
            }

            if (!string.IsNullOrEmpty(summary))
            {
                summary = summary.TrimEnd(',');
            }

            return summary;
        }
    }

    /// <summary>
    /// Top level of the tree, identified by Name (the raw category) and shown by DisplayName. It
    /// holds both groups and the items that have no group.
    /// </summary>
    public class KeyInfosCategory : IKeyInfoHolder
    {
        public string Name { get; private set; }
        public string DisplayName { get; set; }
        public List<KeyInfosGroup> Groups { get; set; }
        public List<KeyInfoItem> KeyInfos { get; set; }
        public KeyInfosCategory(string name)
        {
            Name = name;
            Groups = new List<KeyInfosGroup>();
            KeyInfos = new List<KeyInfoItem>();
        }

        /// <summary>
        /// Lists group summaries first, in group order, then the selected items that have no group.
        /// Groups with nothing selected are skipped, so no empty entries appear. Example: a group
        /// giving "A,C" and a selected ungrouped item D yield "A,C,D".
        /// </summary>
        public string GetSelectedSummary()
        {
            string summary = string.Empty;
            foreach (KeyInfosGroup group in Groups)
            {
                string groupSummary = group.GetSelectedSummary();
                if (string.IsNullOrEmpty(groupSummary))
                    continue;

                summary += groupSummary + ",";
            }

            foreach (KeyInfoItem ki in KeyInfos)
            {
                if (ki.IsSelected)
                {
                    summary += ki.DisplayName + ",";
                }
            }

            if (!string.IsNullOrEmpty(summary))
            {
                summary = summary.TrimEnd(',');
            }

            return summary;
        }
    }

    /// <summary>
    /// Local cache of the server's key list: GetServerKeyInfoCommand clears and refills it, and
    /// ParseFromDb reads all of it. Its current name, the class name, is the literal table name in
    /// the LocalKeyInfosView query.
    /// </summary>
    [DataContract]
    public class KeyInfosCacheTable : BaseKeyInfosTable
    {

        public KeyInfosCacheTable()
            : base()
        {
        }
        /// <summary>
        /// Current schema version; GetOldTableNames walks down from this number.
        /// </summary>
        public override int GetTableVersion()
        {
            return 3;
        }

        /// <summary>
        /// Builds one drop statement for each version step from oldVer to newVer. Example: oldVer 1
        /// and newVer 3 adds the drop of SurveyKeyInfoCache, then recurses with 2 and 3 to add the
        /// drop of KeyInfosCacheTable, then stops because 3 &lt; 3 is false.
        /// </summary>
        public override List<string> GetPreUpgradeScript(int oldVer, int newVer)
        {
            List<string> scripts = new List<string>(); 
            // Base table changes
            switch (oldVer)
            {
                case 1:
                    scripts.Add("DROP TABLE SurveyKeyInfoCache;");
                    break;
                case 2:
                    scripts.Add("DROP TABLE KeyInfosCacheTable;");
                    break;
                default:
                    break;
            }
            
            // Each recursive call handles exactly one version step, so the scripts come out in
            // upgrade order.
            if (oldVer + 1 < newVer)
            {
                scripts.AddRange(GetPreUpgradeScript(oldVer + 1, newVer));
            }
            return scripts;
        }

        /// <summary>
        /// No steps are needed after the upgrade, so the list is always empty.
        /// </summary>
        public override List<string> GetPostUpgradeScript(int oldVer, int newVer)
        {
            List<string> scripts = new List<string>();
                
            return scripts;
        }

        /// <summary>
        /// Version 1 used the name SurveyKeyInfoCache. Every other version, including the default
        /// of -1, reports the runtime type name.
        /// </summary>
        public override string GetOldTableName(int oldVer = -1)
        {
            if (oldVer == 1)
            {
                return "SurveyKeyInfoCache";
            }

            return GetType().Name;
        }

        /// <summary>
        /// Walks versions from the current one down to 1 and keeps each distinct name once. For
        /// version 3, versions 3 and 2 both give the type name, which is added once, and version 1
        /// adds SurveyKeyInfoCache, so two names result.
        /// </summary>
        public override List<string> GetOldTableNames()
        {
            List<string> returnList = new List<string>();
            var tableVersion = GetTableVersion();
            for (int i = tableVersion; i > 0; i--)
            {
                string oldName = GetOldTableName(i);
                if (!returnList.Contains(oldName))
                {
                    returnList.Add(oldName);
                }
            }

            return returnList;
        }
    }

    /// <summary>
    /// Stores settings as rows of KeyField and Value text. UserState is marked SQLite.Ignore, so it
    /// lives only on the object and is not stored.
    /// </summary>
    public class KeyValuesSettingsTable : IDbTable, VELSANIA.Core.Main.Setting.Model.ISettings, IUpgradableTable
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int? Id { get; set; }
        public string KeyField { get; set; }
        public string Value { get; set; }
        [SQLite.Ignore]
        public object UserState { get; set; }

        public KeyValuesSettingsTable()
        {
        }

        public KeyValuesSettingsTable(string keyField, string value, object userState, int? id = null)
        {
            Id = id;
            KeyField = keyField;
            Value = value;
            UserState = userState;
        }

        /// <summary>
        /// Version 1 with no upgrade scripts.
        /// </summary>
        public int GetTableVersion()
        {
            return 1;
        }

        public List<string> GetPreUpgradeScript(int oldVer, int newVer)
        {
            return new List<string>();
        }

        public List<string> GetPostUpgradeScript(int oldVer, int newVer)
        {
            return new List<string>();
        }

        public string GetOldTableName(int oldVer = -1)
        {
            return GetType().Name;
        }

        /// <summary>
        /// With version 1 the loop runs once and returns only the type name.
        /// </summary>
        public List<string> GetOldTableNames()
        {
            List<string> returnList = new List<string>();
            var tableVersion = GetTableVersion();
            for (int i = tableVersion; i > 0; i--)
            {
                string oldName = GetOldTableName(i);
                if (!returnList.Contains(oldName))
                {
                    returnList.Add(oldName);
                }
            }

            return returnList;
        }
    }

    /// <summary>
    /// Row shape for the query below. Its property names match the selected column names, and
    /// fields such as Description or LineColor are not part of the view.
    /// </summary>
    public class LocalKeyInfosView : IDbView
    {
        public string Id { get; set; }
        //Key name on server.
        public string Name { get; set; }
        public string Category { get; set; }
        //Name that is directly used for UI display
        public string DisplayName { get; set; }
        //Group that is directly used for UI display
        public string DisplayGroup { get; set; }
        //Category that is directly used for UI display
        public string DisplayCategory { get; set; }
        public string KeyValueType { get; set; }
        public bool Advanced { get; set; }
        public bool ReadOnly { get; set; }

        /// <summary>
        /// args[0] must name a table with Key and Id columns. The inner join keeps only cache rows
        /// whose Id equals a Key there, and ki.Id fixes their order. Example: with "MyKeys" the
        /// join reads "INNER JOIN MyKeys ki". Extra args are ignored by Format, but calling with
        /// none makes Format throw FormatException.
        /// </summary>
        public string GetQuery(params object[] args)
        {
            string query =
                @"SELECT kic.Id, kic.Name, kic.Category, kic.DisplayName, kic.DisplayGroup, kic.DisplayCategory, kic.KeyValueType, kic.Advanced,
                             kic.ReadOnly FROM KeyInfosCacheTable kic
                             INNER JOIN {0} ki ON kic.Id = ki.Key
                             ORDER BY ki.Id";
            return string.Format(query, args);
        }
    }

    /// <summary>
    /// Cache table for batch rows. At version 1 it has no upgrade SQL, and every old-name lookup
    /// gives the type name.
    /// </summary>
    public class BatchesCacheTable : IDbTable, IBatches, IUpgradableTable
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int? Id { get; set; }
        public string Name { get; set; }
        public string Location { get; set; }
        public DateTime GenerationTime { get; set; }
        public DateTime FinishTime { get; set; }
        public string State { get; set; }
        public int DayNo { get; set; }
        public DateTime AnimalArrival { get; set; }

        public BatchesCacheTable()
        {
        }

        public int GetTableVersion()
        {
            return 1;
        }

        public List<string> GetPreUpgradeScript(int oldVer, int newVer)
        {
            return new List<string>();
        }

        public List<string> GetPostUpgradeScript(int oldVer, int newVer)
        {
            return new List<string>();
        }

        public string GetOldTableName(int oldVer = -1)
        {
            return GetType().Name;
        }

        public List<string> GetOldTableNames()
        {
            List<string> returnList = new List<string>();
            var tableVersion = GetTableVersion();
            for (int i = tableVersion; i > 0; i--)
            {
                string oldName = GetOldTableName(i);
                if (!returnList.Contains(oldName))
                {
                    returnList.Add(oldName);
                }
            }

            return returnList;
        }
    }

    /// <summary>
    /// Like the registration tables, it implements only IUpgradableTable, while BatchesCacheTable
    /// also implements IDbTable.
    /// </summary>
    public class CamerasCacheTable : IUpgradableTable
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int? Id { get; set; }
        public string Name { get; set; }
        public string LocationId { get; set; }
        public string Description { get; set; }
        public string Uri { get; set; }

        public CamerasCacheTable()
        {
        }

        public int GetTableVersion()
        {
            return 1;
        }

        public List<string> GetPreUpgradeScript(int oldVer, int newVer)
        {
            return new List<string>();
        }

        public List<string> GetPostUpgradeScript(int oldVer, int newVer)
        {
            return new List<string>();
        }

        public string GetOldTableName(int oldVer = -1)
        {
            return GetType().Name;
        }

        /// <summary>
        /// Version 1 means the loop runs once, so the list holds only the type name.
        /// </summary>
        public List<string> GetOldTableNames()
        {
            List<string> returnList = new List<string>();
            var tableVersion = GetTableVersion();
            for (int i = tableVersion; i > 0; i--)
            {
                string oldName = GetOldTableName(i);
                if (!returnList.Contains(oldName))
                {
                    returnList.Add(oldName);
                }
            }

            return returnList;
        }
    }

    /// <summary>
    /// Holds one value for display, with a Unit and a Precision. ReadOnly is a string here, unlike
    /// the bool on KeyInfoItem.
    /// </summary>
    public class KeyValuesActualData
    {
        public string Id { get; set; }
        public string Display { get; set; }
        public string Value { get; set; }
        public string Unit { get; set; }
        public int Precision { get; set; }
        public string ReadOnly { get; set; }
        public ValueDataType ValueDataType { get; set; }

        /// <summary>
        /// ValueDataType starts as Live unless a caller sets another value.
        /// </summary>
        public KeyValuesActualData()
        {
            ValueDataType = ValueDataType.Live;
        }
    }

    /// <summary>
    /// Holds action rows per KeyValueGuid with an integer MinValue and MaxValue. At version 1 there
    /// is no upgrade SQL.
    /// </summary>
    public class RegistrationsActionsCacheTable : IUpgradableTable
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int? Id { get; set; }
        public string KeyValueGuid { get; set; }
        public string Action { get; set; }
        public int MinValue { get; set; }
        public int MaxValue { get; set; }

        public RegistrationsActionsCacheTable()
        {
        }

        public int GetTableVersion()
        {
            return 1;
        }

        public List<string> GetPreUpgradeScript(int oldVer, int newVer)
        {
            return new List<string>();
        }

        public List<string> GetPostUpgradeScript(int oldVer, int newVer)
        {
            return new List<string>();
        }

        public string GetOldTableName(int oldVer = -1)
        {
            return GetType().Name;
        }

        public List<string> GetOldTableNames()
        {
            List<string> returnList = new List<string>();
            var tableVersion = GetTableVersion();
            for (int i = tableVersion; i > 0; i--)
            {
                string oldName = GetOldTableName(i);
                if (!returnList.Contains(oldName))
                {
                    returnList.Add(oldName);
                }
            }

            return returnList;
        }
    }

    /// <summary>
    /// Moving from version 1 drops this table before the upgrade and recreates it afterwards with
    /// the explicit schema in GetPostUpgradeScript. Rows stored under version 1 are therefore not
    /// carried over.
    /// </summary>
    public class RegistrationsCacheTable : IUpgradableTable
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int? Id { get; set; }
        public string KeyValueGuid { get; set; }
        public string Action { get; set; }
        public int Value { get; set; }
        public DateTime Time { get; set; }
        public double TimeDiff { get; set; }
        public bool CanDelete { get; set; }

        public RegistrationsCacheTable()
        {
        }

        public int GetTableVersion()
        {
            return 2;
        }

        /// <summary>
        /// Example: upgrading from 1 to 2 gives one DROP TABLE IF EXISTS. The recursion only
        /// matters once the version goes above 2.
        /// </summary>
        public List<string> GetPreUpgradeScript(int oldVer, int newVer)
        {
            List<string> scripts = new List<string>();
            if (oldVer == 1)
            {
                scripts.Add("DROP TABLE IF EXISTS RegistrationsCacheTable;");
            }
            if (oldVer + 1 < newVer)
            {
                scripts.AddRange(GetPreUpgradeScript(oldVer + 1, newVer));
            }
            return scripts;
        }

        /// <summary>
        /// The column list mirrors the properties: strings as varchar(140), Time as datetime,
        /// TimeDiff as double and CanDelete as boolean. A property added to the class would be
        /// missing from this statement.
        /// </summary>
        public List<string> GetPostUpgradeScript(int oldVer, int newVer)
        {
            List<string> scripts = new List<string>(); 
            if (oldVer == 1)
            {
                scripts.Add(@"create table if not exists ""RegistrationsCacheTable""(
                                    ""Id"" integer primary key autoincrement not null ,
                                    ""KeyValueGuid"" varchar(140) ,
                                    ""Action"" varchar(140),
                                    ""Value"" integer,
                                    ""Time"" datetime,
                                    ""TimeDiff"" double,
                                    ""CanDelete"" boolean);");
            }

            if (oldVer + 1 < newVer)
            {
                scripts.AddRange(GetPostUpgradeScript(oldVer + 1, newVer));
            }
            return scripts;
        }

        public string GetOldTableName(int oldVer = -1)
        {
            return GetType().Name;
        }

        /// <summary>
        /// The name never changed, so the list holds only the type name even at version 2.
        /// </summary>
        public List<string> GetOldTableNames()
        {
            List<string> returnList = new List<string>();
            var tableVersion = GetTableVersion();
            for (int i = tableVersion; i > 0; i--)
            {
                string oldName = GetOldTableName(i);
                if (!returnList.Contains(oldName))
                {
                    returnList.Add(oldName);
                }
            }

            return returnList;
        }
    }

    /// <summary>
    /// Keyed by the KeyValueGuid string itself, so at most one settings row exists per guid.
    /// </summary>
    public class RegistrationSettingsCacheTable : IUpgradableTable
    {
        [SQLite.PrimaryKey]
        public string KeyValueGuid { get; set; }
        public DateTime StartTime { get; set; }
        public string Caption { get; set; }
        public bool HasInfoSection { get; set; }
        public string InfoHeadline { get; set; }
        public string TopInfoSection { get; set; }
        public string BottomInfoSection { get; set; }
        public bool HasActions { get; set; }
        public bool HasActionValue { get; set; }

        public RegistrationSettingsCacheTable()
        {
        }
        public int GetTableVersion()
        {
            return 2;
        }

        /// <summary>
        /// Upgrading from version 1 only drops the table. Unlike RegistrationsCacheTable, no create
        /// statement follows in GetPostUpgradeScript.
        /// </summary>
        public List<string> GetPreUpgradeScript(int oldVer, int newVer)
        {
            List<string> scripts = new List<string>();
            if (oldVer == 1)
            {
                scripts.Add("DROP TABLE IF EXISTS RegistrationSettingsCacheTable;");
            }
            if (oldVer + 1 < newVer)
            {
                scripts.AddRange(GetPreUpgradeScript(oldVer + 1, newVer));
            }
            return scripts;
        }

        public List<string> GetPostUpgradeScript(int oldVer, int newVer)
        {
            List<string> scripts = new List<string>(); 
            
            return scripts;
        }

        public string GetOldTableName(int oldVer = -1)
        {
            return GetType().Name;
        }

        public List<string> GetOldTableNames()
        {
            List<string> returnList = new List<string>();
            var tableVersion = GetTableVersion();
            for (int i = tableVersion; i > 0; i--)
            {
                string oldName = GetOldTableName(i);
                if (!returnList.Contains(oldName))
                {
                    returnList.Add(oldName);
                }
            }

            return returnList;
        }
    }

    public class RegistrationsInfoCacheTable : IUpgradableTable
    {
        /// <summary>
        /// Top is 0 and Bottom is 1; the upper-case names are aliases with the same values.
        /// </summary>
        public enum InfoSection
        {
            Top,
            Bottom,
            TOP = Top,
            BOTTOM = Bottom
        }

        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int? Id { get; set; }
        public string KeyValueGuid { get; set; }
        public InfoSection Section { get; set; }
        public string DisplayName { get; set; }
        public string Value { get; set; }
        public string DisplayUnit { get; set; }

        public RegistrationsInfoCacheTable()
        {
        }

        public int GetTableVersion()
        {
            return 2;
        }

        /// <summary>
        /// The drop is emitted only for the step that ends at newVer. From 1 to 2 it is added at
        /// once; from 1 to 3 the first call adds nothing and the recursive call with 2 and 3 adds
        /// it. With oldVer equal to newVer nothing is added.
        /// </summary>
        public List<string> GetPreUpgradeScript(int oldVer, int newVer)
        {
            List<string> scripts = new List<string>();
            if (oldVer == newVer - 1)
            {
                scripts.Add("DROP TABLE IF EXISTS RegistrationsInfoCacheTable;");
            }
            if (oldVer + 1 < newVer)
            {
                scripts.AddRange(GetPreUpgradeScript(oldVer + 1, newVer));
            }
            return scripts;
        }

        public List<string> GetPostUpgradeScript(int oldVer, int newVer)
        {
            List<string> scripts = new List<string>(); 
            
            return scripts;
        }

        public string GetOldTableName(int oldVer = -1)
        {
            return GetType().Name;
        }

        public List<string> GetOldTableNames()
        {
            List<string> returnList = new List<string>();
            var tableVersion = GetTableVersion();
            for (int i = tableVersion; i > 0; i--)
            {
                string oldName = GetOldTableName(i);
                if (!returnList.Contains(oldName))
                {
                    returnList.Add(oldName);
                }
            }

            return returnList;
        }
    }

    /// <summary>
    /// KeyValuesDatabase creates this table only when Machine.IsMock is true.
    /// </summary>
    public class MockKeyValueRegistrationTable : IUpgradableTable
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int? Id { get; set; }
        public string KeyValueGuid { get; set; }
        public string Action { get; set; }
        public int Value { get; set; }
        public DateTime Time { get; set; }
        public bool IsDeleted { get; set; }

        public MockKeyValueRegistrationTable()
        {
        }

        public int GetTableVersion()
        {
            return 1;
        }

        public List<string> GetPreUpgradeScript(int oldVer, int newVer)
        {
            return new List<string>();
        }

        public List<string> GetPostUpgradeScript(int oldVer, int newVer)
        {
            return new List<string>();
        }

        /// <summary>
        /// Unlike most tables here, oldVer has no default, so callers must pass a version; the type
        /// name is returned for any value.
        /// </summary>
        public string GetOldTableName(int oldVer)
        {
            return GetType().Name;
        }

        public List<string> GetOldTableNames()
        {
            List<string> returnList = new List<string>();
            var tableVersion = GetTableVersion();
            for (int i = tableVersion; i > 0; i--)
            {
                string oldName = GetOldTableName(i);
                if (!returnList.Contains(oldName))
                {
                    returnList.Add(oldName);
                }
            }

            return returnList;
        }
    }

    /// <summary>
    /// Mock-only table keyed by the Guid string, holding a display text and a value per guid. At
    /// version 1 it has no upgrade SQL.
    /// </summary>
    public class MockKeyValueSetpointTable : IUpgradableTable
    {
        [SQLite.PrimaryKey]
        public string Guid { get; set; }
        public string Display { get; set; }
        public string Value { get; set; }

        public MockKeyValueSetpointTable()
        {
        }

        public int GetTableVersion()
        {
            return 1;
        }

        public List<string> GetPreUpgradeScript(int oldVer, int newVer)
        {
            return new List<string>();
        }

        public List<string> GetPostUpgradeScript(int oldVer, int newVer)
        {
            return new List<string>();
        }

        /// <summary>
        /// oldVer is required but unused; any version gives the type name.
        /// </summary>
        public string GetOldTableName(int oldVer)
        {
            return GetType().Name;
        }

        public List<string> GetOldTableNames()
        {
            List<string> returnList = new List<string>();
            var tableVersion = GetTableVersion();
            for (int i = tableVersion; i > 0; i--)
            {
                string oldName = GetOldTableName(i);
                if (!returnList.Contains(oldName))
                {
                    returnList.Add(oldName);
                }
            }

            return returnList;
        }
    }
}
