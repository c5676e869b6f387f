/*
 * Row type linking a production type to a location through LocationId, and several rows can share
 * one location. LocationTreeSelectionController groups these rows by LocationId and attaches each
 * group to the matching location's ProductionTypes. The table is at version 1 and has no upgrade
 * scripts.
 */
using System.Collections.Generic;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;

namespace VELSANIA.Core.Main.Session.Model
{
    public class LocationProductionTypeTable: IUpgradableTable
  {
    [PrimaryKey, AutoIncrement]
    public int? Id { get; set; }

    public string LocationId { get; set; }
    public string ProductionType { get; set; }

    public LocationProductionTypeTable()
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
      var list = new List<string>();
      for (int ver = GetTableVersion(); ver > 0; ver--)
      {
        var tbName = GetOldTableName(ver);
        if (list.Contains(tbName) == false)
        {
          list.Add(tbName);
        }
      }
      return list;
    }
  }
}
