/*
 * Fetches the registrations of one key value and replaces that key value's cached registration
 * data with them. The constructor stores the key value id. APICall passes that id to
 * LocationsKvEntity, and ParseResult uses it again to scope both deletion and saving. Parsing
 * yields the registrations as the return value, plus one setting, the actions and the infos
 * through out parameters. All old rows for the id are deleted before any new row is saved, so
 * entries the server no longer returns do not survive.
 */
using System.Collections.Generic;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Database;
using VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Parser;
using Newtonsoft.Json;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Controller
{
    public class GetKeyValueRegistrationsCommand : APICommand
    {
        /// <summary>
        /// Key value id that scopes both the server request and the cache rows replaced in
        /// ParseResult.
        /// </summary>
        string mKeyValueId;

        #region Constructor
        public GetKeyValueRegistrationsCommand(string keyValueId)
        {
            this.APIName = "GetKeyValueRegistrations";
            this.mKeyValueId = keyValueId;
        }
        #endregion

        protected override object APICall()
        {
            return LocationsKvEntity.Instance.GetKeyValueRegistrations(mKeyValueId, this, HandleOnCompleted); 
        }

        protected override void ParseResult()
        {
            List<RegistrationsActionsCacheTable> registrationActions;
            List<RegistrationsInfoCacheTable> registrationInfos;
            RegistrationSettingsCacheTable registrationSetting;

           // One parse call produces all four result sets; the id is passed in so the parser can
           // tie the rows to this key value.
           List<RegistrationsCacheTable> registrationsTables = KeyValueDataParser.Instance.ParseKeyValueRegistrations(Result.Value, 
                                                        mKeyValueId, out registrationSetting, out registrationActions, out registrationInfos );
            //remove old ones first:
            List<WhereCondition> conditions = new List<WhereCondition>();
            // A single condition, KeyValueGuid equal to the id, is shared by the three
            // MultipleDelete calls below.
            WhereCondition w = new WhereCondition();
            w.AddWhere("KeyValueGuid", WhereCondition.TypeExpression.Is, mKeyValueId);
            conditions.Add(w);
            // The setting table is cleared by passing the id directly rather than through the
            // condition list.
            CoreManager.Instance.ServerDb.DbAccess.Delete<RegistrationSettingsCacheTable>(mKeyValueId);
            CoreManager.Instance.ServerDb.DbAccess.MultipleDelete<RegistrationsActionsCacheTable>(conditions);
            CoreManager.Instance.ServerDb.DbAccess.MultipleDelete<RegistrationsInfoCacheTable>(conditions);
            CoreManager.Instance.ServerDb.DbAccess.MultipleDelete<RegistrationsCacheTable>(conditions);

            // SaveItems takes a list, so the single parsed setting is wrapped in a one-item list.
            var list = new List<RegistrationSettingsCacheTable>();
            list.Add(registrationSetting);
            CoreManager.Instance.ServerDb.DbAccess.SaveItems(list, true);
            CoreManager.Instance.ServerDb.DbAccess.SaveItems(registrationActions, true);
            CoreManager.Instance.ServerDb.DbAccess.SaveItems(registrationInfos, true);
            CoreManager.Instance.ServerDb.DbAccess.SaveItems(registrationsTables, true);
            

        }
    }
}
