/*
 * Cached alarm row keyed by id, with an index on Location for the join with the location cache.
 * The schema is at version 4. Upgrade scripts are built recursively, one version step at a time,
 * from the old version up to the new one.
 */
namespace VELSANIA.Plugins.Alarm.Core.Model
{
  using System;
  using VELSANIA.Core.Database;
  using VELSANIA.Core.Database.SQLite;
  using System.Collections.Generic;

  public class AlarmsCacheTable : IAlarms, IUpgradableTable
  {
    [PrimaryKey]
    public string Id { get; set; }

    public string Origin { get; set; }

    public DateTime GenerationTime { get; set; }

    [Indexed(Name = "IX_AlarmsCache_Location")]
    public string Location { get; set; }

    public string Category { get; set; }

    public string DisplayCategory { get; set; }

    public string CategoryIcon { get; set; }

    public string Name { get; set; }

    public string DisplayName { get; set; }

    public string Description { get; set; }

    public int Group { get; set; }

    public int Code { get; set; }

    public string Source { get; set; }

    public bool IsAcknowledged { get; set; }

    public bool CanAcknowledged { get; set; }

    public string Reason { get; set; }

    public string Solution { get; set; }

    public string Type { get; set; }

    public string AcknowledgedBy { get; set; }

    public DateTime AcknowledgedTime { get; set; }

    public DateTime CeasedTime { get; set; }

    public bool IsCeased { get; set; }

    public bool AcknowledgePinCodeRequired { get; set; }

    public AlarmsCacheTable()
    {
    }

    public int GetTableVersion()
    {
      return 4;
    }

    public List<string> GetPreUpgradeScript(int oldVer, int newVer)
    {
      List<string> script = new List<string>();
      // Moving from version 3 drops the cache table before upgrading, so cached alarms are
      // discarded. From 1 to 4, steps 1 and 2 add nothing and step 3 adds this drop.
      switch (oldVer)
      {
        case 3:
          script.Add("DROP TABLE IF EXISTS AlarmsCacheTable;");
          break;
      }

      // Recursion stops once oldVer + 1 equals newVer, so the step from newVer - 1 is the last one
      // included.
      if (oldVer + 1 < newVer)
      {
        script.AddRange(this.GetPreUpgradeScript(oldVer + 1, newVer));
      }

      return script;
    }

    public List<string> GetPostUpgradeScript(int oldVer, int newVer)
    {
      List<string> script = new List<string>();
      switch (oldVer)
      {
        // The step from version 1 removes the old AlarmCache table after the upgrade.
        case 1:
          script.Add("DROP TABLE IF EXISTS AlarmCache;");
          break;
      }

      if (oldVer + 1 < newVer)
      {
        script.AddRange(this.GetPostUpgradeScript(oldVer + 1, newVer));
      }

      return script;
    }

    public string GetOldTableName(int oldVer = -1)
    {
      // Version 1 used the name AlarmCache, so GetOldTableNames for versions 4 down to 1 yields
      // AlarmsCacheTable, then AlarmCache.
      if (oldVer.Equals(1))
      {
        return "AlarmCache";
      }

      return this.GetType().Name;
    }

    public List<string> GetOldTableNames()
    {
      List<string> tableNames = new List<string>();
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
