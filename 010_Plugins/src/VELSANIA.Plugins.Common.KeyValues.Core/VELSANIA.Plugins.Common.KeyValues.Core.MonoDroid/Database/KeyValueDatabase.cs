/*
 * Creates or upgrades each key-value plugin table through InitializeOrUpgrade, one table type per
 * call. The two mock tables are added only when the machine reports IsMock. It has to run before
 * any code reads or writes these tables.
 */
using VELSANIA.Core;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Database
{
    public class KeyValuesDatabase
    {
        public static void InitializeDatabase()
        {
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<KeyInfosCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<BatchesCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<KeyValuesSettingsTable>();
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<RegistrationsCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<RegistrationsActionsCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<RegistrationsInfoCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<RegistrationSettingsCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<CamerasCacheTable>();

            // On a machine that is not a mock, the mock tables are never created, so code that
            // relies on them has no table to use there.
            if (CoreManager.Instance.Machine.IsMock)
            {
                CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<MockKeyValueSetpointTable>();
                CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<MockKeyValueRegistrationTable>();
            }
        }
    }
}
