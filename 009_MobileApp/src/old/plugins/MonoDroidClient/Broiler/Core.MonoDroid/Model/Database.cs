/*
 * Declares three SQLite table rows for the Broiler plugin with their schema versions and upgrade
 * scripts. Both the pre- and post-upgrade scripts recurse one version at a time up to newVer. The
 * key values cache is simply dropped on upgrade. The timestamp table is copied out through a
 * temporary table and back, so its rows survive a column type change. Those scripts rely on the
 * table being recreated between the two stages, since the pre stage drops it and the post stage
 * inserts into it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;
using VELSANIA.Core.Main.Setting.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Broiler.Core.Model
{
	public class BroilerKeyValuesCacheTable : IDbTable, IKeyValues, IRegistrationKv, IUpgradableTable
	{
		[PrimaryKey, AutoIncrement]
		public int? Id { get; set; }

		public string Guid { get; set; }
		public string LocationGuid { get; set; }
		public string KeyInfo { get; set; }
		public string Value { get; set; }
		public DateTime TimeStamp { get; set; }

		public string Description { get; set; }
		public string Icon { get; set; }
		public string Color { get; set; }

		public string Unit { get; set; }
		public string UnitDirection { get; set; }
		public string UnitId { get; set; }
		public double Min { get; set; }
		public double Max { get; set; }
		public bool HasMinMax { get; set; }
		public int Precision { get; set; }

		public bool HasRegistrations { get; set; }

		public BroilerKeyValuesCacheTable()
		{
		}

		public BroilerKeyValuesCacheTable(string locationGuid, string key, string value, int? id = null)
		{
			this.Id = id;
			this.LocationGuid = locationGuid;
			this.KeyInfo = key;
			this.Value = value;
		}

		public int GetTableVersion()
		{
			return 1;
		}

		public List<string> GetPreUpgradeScript(int oldVer, int newVer)
		{
			var scripts = new List<string>();

			// Only the final step drops the table. Going from 0 to 3, the calls for steps 0 and 1
			// add nothing and step 2 adds one DROP, so the cache is emptied rather than migrated.
			if (oldVer == newVer - 1)
			{
				scripts.Add(@"DROP TABLE IF EXISTS BroilerKeyValuesCacheTable;");
			}

			if (oldVer + 1 < newVer)
			{
				scripts.AddRange(GetPreUpgradeScript(oldVer + 1, newVer));
			}

			return scripts;
		}

		public List<string> GetPostUpgradeScript(int oldVer, int newVer)
		{
			return new List<string>();
		}

		public string GetOldTableName(int oldVer = -1)
		{
			return this.GetType().Name;
		}

		/// <summary>
		/// Every version maps to the type name, so the list always holds exactly one entry.
		/// </summary>
		public List<string> GetOldTableNames()
		{
			var result = new List<string>();
			for (var i = this.GetTableVersion(); i > 0; i--)
			{
				var name = this.GetOldTableName(i);
				if (!result.Contains(name)) result.Add(name);
			}

			return result;
		}
	}

	public class BroilerSettingsTable : IDbTable, ISettings, IUpgradableTable
	{
		[PrimaryKey, AutoIncrement]
		public int? Id { get; set; }

		/// <summary>
		/// Setting field key.
		/// </summary>
		public string KeyField { get; set; }

		/// <summary>
		/// Setting value.
		/// </summary>
		public string Value { get; set; }

		/// <summary>
		/// Not stored as a column; BroilerSetting.Update casts it to BroilerSettingType to name the
		/// changed setting.
		/// </summary>
		[Ignore]
		public object UserState { get; set; }

		public BroilerSettingsTable()
		{
		}

		public BroilerSettingsTable(string keyField, string value, object userState, int? id = null)
		{
			this.Id = id;
			this.KeyField = keyField;
			this.Value = value;
			this.UserState = userState;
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
			return this.GetType().Name;
		}

		public List<string> GetOldTableNames()
		{
			var result = new List<string>();
			for (var i = this.GetTableVersion(); i > 0; i--)
			{
				var name = this.GetOldTableName(i);
				if (!result.Contains(name)) result.Add(name);
			}

			return result;
		}
	}

	public class BroilerUpdateTimestampTable : IDbTable, IUpgradableTable
	{
		[PrimaryKey, AutoIncrement]
		public int? Id { get; set; }

		public string DisplayGroup { get; set; }
		/// <summary>
		/// The version 2 schema declares this column as a bigint holding ticks, filled by the
		/// conversion in the pre-upgrade script.
		/// </summary>
		public DateTimeOffset LastUpdatedTimeStamp { get; set; }

		public BroilerUpdateTimestampTable()
		{
		}

		public int GetTableVersion()
		{
			return 2;
		}

		public List<string> GetPreUpgradeScript(int oldVer, int newVer)
		{
			var scripts = new List<string>();

			// Version 1 rows are copied into a temporary table with the timestamp converted to
			// ticks, and then the original table is dropped.
			if (oldVer == 1)
			{
				scripts.Add(
					@"CREATE TABLE IF NOT EXISTS 'BroilerUpdateTimestampTable2'
                                ('Id' integer NOT NULL PRIMARY KEY AUTOINCREMENT, 'DisplayGroup' varchar(140), 'LastUpdatedTimeStamp' bigint);");
				// After SQLite's 'utc' modifier converts the stored local time, ticks are whole
				// days since 0001-01-01 times 86400, plus hours, minutes and seconds, all times
				// 10,000,000. For 0001-01-02 00:00:01 that is (86400 + 1) × 10,000,000 =
				// 864,010,000,000. Fractions of a second are lost.
				scripts.Add(@"INSERT INTO BroilerUpdateTimestampTable2
                               SELECT Id, DisplayGroup,
                               ((cast(julianday(LastUpdatedTimeStamp, 'utc') - julianday('0001-01-01') as int) * 24 * 60 * 60) +
                               (strftime('%H', LastUpdatedTimeStamp, 'utc') * 60 * 60) + (strftime('%M', LastUpdatedTimeStamp, 'utc') * 60) +
                               (strftime('%S', LastUpdatedTimeStamp, 'utc'))) * 10000000
                               AS LastUpdatedTimeStamp FROM BroilerUpdateTimestampTable;");
				scripts.Add(@"DROP TABLE BroilerUpdateTimestampTable;");
			}

			if (oldVer + 1 < newVer)
			{
				scripts.AddRange(GetPreUpgradeScript(oldVer + 1, newVer));
			}

			return scripts;
		}

		public List<string> GetPostUpgradeScript(int oldVer, int newVer)
		{
			var scripts = new List<string>();

			// Copies the rows back by column position, so the recreated table must list Id,
			// DisplayGroup and LastUpdatedTimeStamp in that order. The temporary table is then
			// removed.
			if (oldVer == 1)
			{
				scripts.Add(@"INSERT INTO BroilerUpdateTimestampTable SELECT * FROM BroilerUpdateTimestampTable2;");
				scripts.Add(@"DROP TABLE BroilerUpdateTimestampTable2;");
			}

			if (oldVer + 1 < newVer)
			{
				scripts.AddRange(GetPostUpgradeScript(oldVer + 1, newVer));
			}

			return scripts;
		}

		public string GetOldTableName(int oldVer = -1)
		{
			return this.GetType().Name;
		}

		public List<string> GetOldTableNames()
		{
			var result = new List<string>();
			for (var i = this.GetTableVersion(); i > 0; i--)
			{
				var name = this.GetOldTableName(i);
				if (!result.Contains(name)) result.Add(name);
			}

			return result;
		}
	}
}
