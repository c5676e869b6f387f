/*
 * Creates or upgrades, and empties, the four service access cache tables in the shared server
 * database. InitializeDatabase must run before the controllers commands read or write these
 * tables.
 */
using VELSANIA.Core;
using VELSANIA.Plugins.ServiceAccess.Core.Model;

namespace VELSANIA.Plugins.ServiceAccess.Core.Database
{
    public class ServiceAccessDatabase
    {
        public static void InitializeDatabase()
        {
            InitializeSettings();
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<ApplicationsCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<ControllersCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<ControllerApplicationCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<ControllerLocationCacheTable>();
        }

        private static void InitializeSettings()
        {
            
        }

        /// <summary>
        /// Unlike GetControllersCommand, this also clears the applications table.
        /// </summary>
        public static void ClearAll()
        {
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<ApplicationsCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<ControllersCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<ControllerApplicationCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<ControllerLocationCacheTable>();
        }
    }
}
