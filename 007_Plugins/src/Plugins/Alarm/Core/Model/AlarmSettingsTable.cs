/*
 * Key/value row for one alarm setting. UserState is ignored by the mapper and carries the setting
 * type only in memory. The table is at version 1 with no upgrade scripts, and its old name is
 * always the class name.
 */
namespace VELSANIA.Plugins.Alarm.Core.Model
{
  using VELSANIA.Core.Database;
  using VELSANIA.Core.Database.SQLite;
  using VELSANIA.Core.Main.Setting.Model;
  using System.Collections.Generic;

  public class AlarmSettingsTable : IDbTable, ISettings, IUpgradableTable
  {
    [PrimaryKey, AutoIncrement]
    public int? Id { get; set; }

    public string KeyField { get; set; }

    public string Value { get; set; }

    [Ignore]
    public object UserState { get; set; }

    public AlarmSettingsTable()
    {
    }

    public AlarmSettingsTable(string keyField, string value, object userState, int? id = null)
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
      List<string> tableNames = new List<string>();
      // Every version maps to the same name, so duplicates are skipped and the list has one entry.
      for (int i = this.GetTableVersion(); i > 0; i--)
      {
        string tableName = this.GetOldTableName(i);
        if (!tableNames.Contains(tableName))
        {
          tableNames.Add(tableName);
        }
      }

      return tableNames;
    }
  }
}
