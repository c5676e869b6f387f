using VELSANIA.Core;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Database
{
    public class KeyValuesDetailDatabase
    {
        public static void InitializeDatabase()
        {
            KeyValuesDatabase.InitializeDatabase();
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<KeyValuesDetailCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<KeyValuesUpdateTimestampTable>();
        }

        public static void ClearAll()
        {
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<KeyValuesDetailCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<KeyValuesUpdateTimestampTable>();
        }
    }
}
