using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Parser;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Controller
{
    public class SetKeyValueRegistrationCommand : APICommand
    {
        private RegistrationsCacheTable mRegistration;
        private bool mIsDelete;

        #region Constructor
        public SetKeyValueRegistrationCommand(RegistrationsCacheTable registration, bool isDelete)
        {
            this.APIName = "SetKeyValueRegistration";
            this.mRegistration = registration;
            this.mIsDelete = isDelete;
        }
        #endregion

        protected override object APICall()
        {
            string data = KeyValueDataParser.Instance.ParseKeyValueRegistrations(mRegistration);
            if (mIsDelete)
            {
                return LocationsKvEntity.Instance.DeleteKeyValueRegistration(mRegistration.KeyValueGuid, data, this, HandleOnCompleted);
            }
            return LocationsKvEntity.Instance.SetKeyValueRegistration(mRegistration.KeyValueGuid, data, this, HandleOnCompleted);
        }

        protected override void ParseResult()
        {
            if (CoreManager.Instance.Machine.IsMock)
            {
                MockKeyValueRegistrationTable record = new MockKeyValueRegistrationTable();
                record.KeyValueGuid = this.mRegistration.KeyValueGuid;
                record.Action = this.mRegistration.Action;
                record.Value = this.mRegistration.Value;
                record.Time = this.mRegistration.Time;
                record.IsDeleted = this.mIsDelete;
                CoreManager.Instance.ServerDb.DbAccess.Insert(record);
            }
        }
    }
}
