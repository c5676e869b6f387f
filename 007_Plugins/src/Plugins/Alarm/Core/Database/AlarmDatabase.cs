/*
 * Creates or upgrades the alarm settings table in the app database and the alarm cache in the
 * server database. ClearAll empties only the cache and leaves settings intact.
 */
namespace VELSANIA.Plugins.Alarm.Core.Database
{
  using VELSANIA.Core;
  using VELSANIA.Plugins.Alarm.Core.Model;

  public class AlarmDatabase
  {
    public static void InitializeDatabase()
    {
      InitializeSettings();
      CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<AlarmsCacheTable>();
    }

    private static void InitializeSettings()
    {
      CoreManager.Instance.AppDb.DbAccess.InitializeOrUpgrade<AlarmSettingsTable>();
    }

    public static void ClearAll()
    {
      CoreManager.Instance.ServerDb.DbAccess.ClearTable<AlarmsCacheTable>();
    }
  }
}
