/*
 * Coordinates key value work: queueing cache refresh commands, saving actual values, and loading
 * and saving registrations. Each background operation follows the same pattern. It builds a
 * BackgroundThreadRequestParam and starts an action on the request thread, with CancelAction as
 * its cancel path. The action runs the commands in order and stops at the first cancelled one, and
 * only then raises an event on the respond thread. Cache lookups such as GetKeyInfo or
 * GetRegistrationInfos query ServerDb directly on the caller's thread. A static flag decides
 * whether AddCommand queues a key info refresh, and ClearAll resets that flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Error;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Parser;
using VELSANIA.Core.Main.Setting;
using VELSANIA.Core.Main.Security.Controller;
using VELSANIA.Core.Database;
using VELSANIA.Core.Helpers;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Parser;
using VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity;
using Common.Data;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Controller
{
	public class KeyValuesController : IRequestRespond
    {
        /// <summary>
        /// Raised on the respond thread once SetKeyValuesActual's commands have all run without
        /// cancellation.
        /// </summary>
        public event EventHandler<KeyValuesActualEventArgs> OnSaveKeyValuesActual;        
        public event EventHandler<KeyValueRegistrationsEventArgs> OnKeyValuesRegistrationData;
        /// <summary>
        /// Raised at the start of every registrations load, before any command runs, so listeners
        /// can show a busy state.
        /// </summary>
        public event Action OnKeyValuesRegistrationDataLoading;
        public event EventHandler<KeyValuesActualEventArgs> OnSaveKeyValuesRegistration;

        /// <summary>
        /// Static, so one flag is shared by every controller instance.
        /// </summary>
        private static bool sIsKeyInfoLoaded;
        public static bool IsKeyInfoLoaded
        {
            get { return sIsKeyInfoLoaded; }
            set { sIsKeyInfoLoaded = value; }
        }

        #region Constructor
        public KeyValuesController()
        {
        }
        #endregion

        #region public methods
        /// <summary>
        /// Adds commands to a request built by the caller rather than starting one. Nothing is
        /// added while IsKeyInfoLoaded is true.
        /// </summary>
        public void AddCommand(BackgroundThreadRequestParam param)
        {
            // Need Update KeyInfos Cache Table first.
            if (!IsKeyInfoLoaded)
            {
                // Key info is queued before batches, so the key info cache command executes first.
                param.AddCommand(RefreshType.SaveOnly, "GetServerKeyInfoCommand", new GetServerKeyInfoCommand());
                param.AddCommand(RefreshType.SaveOnly, "GetBatchesCommand", new GetBatchesCommand());
            }
        }

        /// <summary>
        /// Empties every cache table this plugin fills, eight in all.
        /// </summary>
        public void ClearAll()
        {
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<KeyInfosCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<BatchesCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<KeyValuesSettingsTable>();
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<RegistrationsCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<RegistrationsActionsCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<RegistrationsInfoCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<RegistrationSettingsCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<CamerasCacheTable>();

            // Resetting the flag makes the next AddCommand queue the key info and batch refresh
            // again.
            IsKeyInfoLoaded = false;
        }

        public void SetKeyValuesActual(KeyValuesActualData keyValuesActualData)
        {
            BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();
            param.Commands.Add("KeyValuesActualCommand", new KeyValuesActualCommand(keyValuesActualData));
            // Extra carries the key value id alongside the command.
            param.Extra = keyValuesActualData.Id;

            this.BeginInvokeOnRequestThread(SetKeyValuesActualAction, CancelAction, param);
        }

        /// <summary>
        /// Loads the whole key info table and filters it in memory. It returns null when no row
        /// matches both category and name.
        /// </summary>
        public KeyInfosCacheTable GetKeyInfo(string category, string name)
        {
            return CoreManager.Instance.ServerDb.DbAccess.GetAllItems<KeyInfosCacheTable>().
                FirstOrDefault(k => (k.Category == category && k.Name == name));
        }
        #endregion

        #region Private methods
        /// <summary>
        /// A cancelled command ends the action at once: later commands are skipped and
        /// OnSaveKeyValuesActual is not raised.
        /// </summary>
        private void SetKeyValuesActualAction(BackgroundThreadRequestParam param)
        {
            foreach (var command in param.Commands)
            {
                command.Value.Execute();
                if (command.Value.Result.IsCancelled == true)
                {
                    return;
                }
            }

            // The event args are built on the request thread and handed to the respond thread by
            // closure.
            KeyValuesActualEventArgs eventArgs = new KeyValuesActualEventArgs(this);
            eventArgs.State = param.GetState();
            eventArgs.ErrData = param.GetErrorData();

            this.BeginInvokeOnRespondThread(() => { if (OnSaveKeyValuesActual != null) OnSaveKeyValuesActual(this, eventArgs); });
        }
        #endregion

        #region Action management
        /// <summary>
        /// The refresh flag decides whether the server is contacted at all. When it is false, only
        /// cached registrations are returned.
        /// </summary>
        public void GetKeyValueRegistrations(string keyValueId, bool refresh)
        {
            BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();

            // Security access commands are added first, so they run before the registration fetch.
            SecurityAccessController.AddCommand(param);

            param.Commands.Add("GetKeyValueRegistrationsCommand", new GetKeyValueRegistrationsCommand(keyValueId));
            param.Extra = keyValueId;
            // Extra holds the key value id and Extra2 the refresh flag;
            // GetKeyValueRegistrationsAction casts both back.
            param.Extra2 = refresh;

            this.BeginInvokeOnRequestThread(GetKeyValueRegistrationsAction, CancelAction, param);
        }

        
        private void GetKeyValueRegistrationsAction(BackgroundThreadRequestParam param)
        {
            // Loading is signalled even when no refresh happens.
            this.BeginInvokeOnRespondThread(() => { if (OnKeyValuesRegistrationDataLoading != null) OnKeyValuesRegistrationDataLoading(); });

            // With refresh off, every command is skipped, including the security ones.
            if ((bool)param.Extra2)
            {
                foreach (var command in param.Commands)
                {
                    command.Value.Execute();
                    if (command.Value.Result.IsCancelled == true)
                    {
                        return;
                    }
                }
            }

            string keyValueId = param.Extra.ToString();
            // GetAllItems reads the table now, but the Where filter is deferred until a listener
            // enumerates Registrations on the respond thread.
            IEnumerable<RegistrationsCacheTable> registrationTables = GetRegistrationsData(keyValueId);

            KeyValueRegistrationsEventArgs eventArgs = new KeyValueRegistrationsEventArgs(this);
            eventArgs.State = param.GetState();
            eventArgs.ErrData = param.GetErrorData();
            // Write access is read after the commands, so a refresh can update it first.
            eventArgs.HasWriteAccess = SecurityAccessController.HasWriteAccess();

            eventArgs.Registrations = registrationTables;
            this.BeginInvokeOnRespondThread(() => { if (OnKeyValuesRegistrationData != null) OnKeyValuesRegistrationData(this, eventArgs); });
        }

        /// <summary>
        /// Filters cached registrations to one key value; the result is lazily evaluated.
        /// </summary>
        private IEnumerable<RegistrationsCacheTable> GetRegistrationsData(string keyValueId)
        {
            return CoreManager.Instance.ServerDb.DbAccess.GetAllItems<RegistrationsCacheTable>()
                .Where(r => r.KeyValueGuid == keyValueId);
        }

        /// <summary>
        /// Returns null when no cached registration has that Id.
        /// </summary>
        public RegistrationsCacheTable GetSelectedRegistration(int registrationId)
        {
            return CoreManager.Instance.ServerDb.DbAccess.GetAllItems<RegistrationsCacheTable>()
                .FirstOrDefault(r => r.Id == registrationId);
        }

        public RegistrationSettingsCacheTable GetRegistrationSetting(string keyValueId)
        {
            return CoreManager.Instance.ServerDb.DbAccess.GetAllItems<RegistrationSettingsCacheTable>()
                .FirstOrDefault(r => r.KeyValueGuid == keyValueId);
        }

        public IEnumerable<RegistrationsInfoCacheTable> GetRegistrationInfos(string keyValueId)
        {
            return CoreManager.Instance.ServerDb.DbAccess.GetAllItems<RegistrationsInfoCacheTable>()
                .Where(r => r.KeyValueGuid == keyValueId);
        }

        public IEnumerable<RegistrationsActionsCacheTable> GetRegistrationActions(string keyValueId)
        {
            return CoreManager.Instance.ServerDb.DbAccess.GetAllItems<RegistrationsActionsCacheTable>()
                .Where(r => r.KeyValueGuid == keyValueId);
        }

        // Registration
        public void SetNewRegistration(RegistrationsCacheTable registration)
        {
            SetRegistration(registration, false);

        }

        public void DeleteRegistration(RegistrationsCacheTable registration)
        {
            SetRegistration(registration, true);
        }

        /// <summary>
        /// Both add and delete go through one command, and isDelete selects the operation. The
        /// result arrives through OnSaveKeyValuesRegistration.
        /// </summary>
        public void SetRegistration(RegistrationsCacheTable registration, bool isDelete)
        {
            BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();

            param.Commands.Add("SetKeyValueRegistrationCommand", new SetKeyValueRegistrationCommand(registration,isDelete));
            // Extra records which key value the registration belongs to.
            param.Extra = registration.KeyValueGuid;
            this.BeginInvokeOnRequestThread(SetRegistrationActualAction, CancelAction, param);
        }
        /// <summary>
        /// Same run-then-notify pattern as SetKeyValuesActualAction; a cancelled command means no
        /// event.
        /// </summary>
        private void SetRegistrationActualAction(BackgroundThreadRequestParam param)
        {
            foreach (var command in param.Commands)
            {
                command.Value.Execute();
                if (command.Value.Result.IsCancelled == true)
                {
                    return;
                }
            }

            KeyValuesActualEventArgs eventArgs = new KeyValuesActualEventArgs(this);
            eventArgs.State = param.GetState();
            eventArgs.ErrData = param.GetErrorData();

            this.BeginInvokeOnRespondThread(() => { if (OnSaveKeyValuesRegistration != null) OnSaveKeyValuesRegistration(this, eventArgs); });


        }

        /// <summary>
        /// Shared cancel path for every request started here; it cancels all commands in the param.
        /// </summary>
        private void CancelAction(BackgroundThreadRequestParam param)
        {
            param.CancelCommands();
        }

        #endregion
    }
}
