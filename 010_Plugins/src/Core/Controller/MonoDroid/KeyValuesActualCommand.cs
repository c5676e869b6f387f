/*
 * Sends a new actual value for one key value to the server. APICall stops and returns null if the
 * LocationsKvEntity singleton is missing. Otherwise it serializes the data through
 * KeyValueDataParser and calls SetKeyValueActual with the data's Id. ParseResult does nothing
 * unless the machine runs in mock mode. In that mode it also writes the sent value to a local mock
 * setpoint table.
 */
using System;
using VELSANIA.Core;
using VELSANIA.Core.Database;
using VELSANIA.Core.DataProvider.Entity;
using Newtonsoft.Json;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity;
using VELSANIA.Plugins.Common.KeyValues.Core.Parser;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Controller
{
    public class KeyValuesActualCommand : APICommand
    {
        private KeyValuesActualData mKeyValuesActualData;

        #region Constructor
        public KeyValuesActualCommand(KeyValuesActualData keyValuesActualData)
        {
            this.APIName = "KeyValuesActualCommand";
            this.mKeyValuesActualData = keyValuesActualData;
        }
        #endregion

        protected override object APICall()
        {
            // No entity means no request is made, and null is returned in place of a request
            // result.
            if (LocationsKvEntity.Instance == null)
            {
                return null;
            }
            // The payload defaults to an empty string and is only filled when data was supplied.
            string data = string.Empty;
            if (mKeyValuesActualData != null)
            {
                data = KeyValueDataParser.Instance.ParseKeyValuesActual(mKeyValuesActualData);
            }
            return LocationsKvEntity.Instance.SetKeyValueActual(mKeyValuesActualData.Id, data,this, HandleOnCompleted); 
        }

        protected override void ParseResult()
        {
            // In mock mode the value just sent is stored locally under the same Id.
            if (CoreManager.Instance.Machine.IsMock)
            {
                MockKeyValueSetpointTable setpoint = new MockKeyValueSetpointTable();
                setpoint.Guid = this.mKeyValuesActualData.Id;
                setpoint.Display = this.mKeyValuesActualData.Display;
                setpoint.Value= this.mKeyValuesActualData.Value;
                // InsertOrReplace keyed by Guid means repeated sends for one Id overwrite a single
                // mock row.
                CoreManager.Instance.ServerDb.DbAccess.InsertOrReplace(setpoint);

            }
        }
            
        
    }
}
