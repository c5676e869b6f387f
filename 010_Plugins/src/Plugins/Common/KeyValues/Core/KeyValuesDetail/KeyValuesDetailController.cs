using System;
using System.Collections.Generic;
using System.Linq;
using Common.Data;
using Common.System;
using VELSANIA.Core;
using VELSANIA.Core.Error;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Security.Controller;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.States;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Controller.KeyValuesDetail
{
    /// <summary>
    /// The key values of a category's display group, a row for each location (the pages of the Climate and Layer
    /// detail screens): from the server or the cache, polled at the refresh rate while the screen shows them.
    /// </summary>
    public abstract class KeyValuesDetailController<TRow, TCell> : IRequestRespond
        where TRow : KeyValuesRowData, new()
        where TCell : KeyValuesCellData, new()
    {
        private readonly string mCategory;
        private readonly string mDisplayGroup;
        private readonly ManualTimer mRequestPollTimer = new ManualTimer(false);
        private bool mIsListeningToSession;

        public KeyInfoLevel KeyInfoLevel { get; set; }

        protected KeyValuesDetailController(string category, string displayGroup)
        {
            mCategory = category;
            mDisplayGroup = displayGroup;
        }

        protected abstract void RaiseDataLoading();

        protected abstract void RaiseData(ResultState state, ErrorData errData, List<IKeyValuesRowData> rows);

        #region Public methods

        public DateTimeOffset GetLastUpdatedTimestamp()
        {
            var entry = FindUpdateTimestamp();
            return entry != null ? entry.LastUpdatedTimeStamp.ToLocalTime() : DateTimeOffset.MinValue;
        }

        public void StartDataPoll()
        {
            if (CoreManager.Instance.Machine.State.Name == SystemCoreState.ConnectedInternetAccess)
            {
                StartTimer(false);
            }

            if (!mIsListeningToSession)
            {
                CoreManager.Instance.Machine.StateChanged += SessionModel_OnConnectionStateChanged;
                mIsListeningToSession = true;
            }
        }

        public void StopDataPoll()
        {
            mRequestPollTimer.Stop(false);
            if (mIsListeningToSession)
            {
                CoreManager.Instance.Machine.StateChanged -= SessionModel_OnConnectionStateChanged;
                mIsListeningToSession = false;
            }
        }

        public void GetData(bool refresh)
        {
            GetDataFunc(null, refresh);
        }

        public void CancelRequests()
        {
            this.CancelPendingRequests();
        }

        #endregion

        #region Polling

        private void StartTimer(bool isExecuteNow)
        {
            int interval = CoreManager.Instance.AppSettings.RefreshRateInterval;
            if (interval > 0)
            {
                var workItem = new WorkItem<bool>(true);
                workItem.ActionEvent += GetDataFunc;
                workItem.CancelEvent += CancelWorkFunc;
                mRequestPollTimer.Start(workItem, interval, isExecuteNow);
            }
        }

        private void SessionModel_OnConnectionStateChanged(object sender, CoreStateChangedEventArgs args)
        {
            switch (args.CurrentState.Name)
            {
                case SystemCoreState.ConnectedInternetAccess:
                    StartTimer(true);
                    break;
                case SystemCoreState.Disconnected:
                    mRequestPollTimer.Stop(false);
                    break;
            }
        }

        private void CancelWorkFunc(object obj)
        {
            var state = obj as AsyncUserState<string>;
            if (state != null)
            {
                foreach (object respondId in state.RespondCollection)
                {
                    CoreManager.Instance.Machine.CancelRequest(respondId);
                }
            }
        }

        #endregion

        #region Data

        private void GetDataFunc(WorkItem work, bool refresh)
        {
            var param = new BackgroundThreadRequestParam();
            SecurityAccessController.AddCommand(param);
            new KeyValuesController().AddCommand(param);
            param.AddCommand(RefreshType.Force, "GetKeyValuesDetailCommand", new GetKeyValuesDetailCommand(mCategory, mDisplayGroup));
            param.Extra = refresh;

            this.BeginInvokeOnRequestThread(GetDataAction, CancelAction, param);
        }

        private void GetDataAction(BackgroundThreadRequestParam param)
        {
            this.BeginInvokeOnRespondThread(RaiseDataLoading);

            var refresh = (bool)param.Extra;
            if (refresh)
            {
                foreach (var command in param.Commands)
                {
                    command.Value.Execute();
                    if (command.Value.Result.IsCancelled)
                    {
                        return;
                    }
                }
            }

            var rows = GetRows();
            if (refresh && !param.HasError())
            {
                KeyValuesController.IsKeyInfoLoaded = true;
                UpdateTimestamp(rows.Any(r => r.Visible));
            }

            var state = param.GetState();
            var errData = param.GetErrorData();
            this.BeginInvokeOnRespondThread(() => RaiseData(state, errData, rows));
        }

        private void CancelAction(BackgroundThreadRequestParam param)
        {
            param.CancelCommands();
        }

        private KeyValuesUpdateTimestampTable FindUpdateTimestamp()
        {
            return CoreManager.Instance.ServerDb.DbAccess.Find<KeyValuesUpdateTimestampTable>(t => t.Category == mCategory && t.DisplayGroup == mDisplayGroup);
        }

        private void UpdateTimestamp(bool hasData)
        {
            var dbAccess = CoreManager.Instance.ServerDb.DbAccess;
            var entry = FindUpdateTimestamp();
            if (hasData)
            {
                entry = entry ?? new KeyValuesUpdateTimestampTable { Category = mCategory, DisplayGroup = mDisplayGroup };
                entry.LastUpdatedTimeStamp = DateTimeOffset.Now;
                dbAccess.InsertOrReplace(entry);
            }
            else if (entry != null)
            {
                dbAccess.Delete(entry);
            }
        }

        /// <summary>
        /// A row for each location that has key values of the group: a cell for each key info of the group at the
        /// chosen level (advanced ones only at the advanced level), "---" where the location has no value for it.
        /// </summary>
        private List<IKeyValuesRowData> GetRows()
        {
            var dbAccess = CoreManager.Instance.ServerDb.DbAccess;
            var keyInfos = dbAccess.GetAllItems<KeyInfosCacheTable>()
                .Where(k => k.Category == mCategory && k.DisplayGroup == mDisplayGroup && (KeyInfoLevel == KeyInfoLevel.Advanced || !k.Advanced))
                .OrderBy(k => k.DisplayName).ToList();
            var keyValues = dbAccess.GetAllItems<KeyValuesDetailCacheTable>();
            var locations = dbAccess.GetAllItems<LocationsCacheTable>();

            var rows = new List<IKeyValuesRowData>();
            foreach (var location in locations.OrderBy(l => l.Id))
            {
                var parent = locations.FirstOrDefault(l => l.Guid == location.Parent);
                var values = keyValues.Where(v => v.LocationGuid == location.Guid).ToList();
                if (parent == null || !values.Any(v => keyInfos.Any(k => k.Id == v.KeyInfo)))
                {
                    continue;
                }

                rows.Add(new TRow
                {
                    LocationId = location.Guid,
                    LocationName = location.DisplayName,
                    LocationFarmName = location.FarmName,
                    LocationFullName = location.FullName,
                    LocationFullParentName = parent.FullName,
                    LocationParentName = parent.DisplayName,
                    LocationType = location.Type == "ClimateZone" ? location.DisplayName : location.Type,
                    Cells = keyInfos.ToDictionary(k => k.Id, k => NewCell(k, values.FirstOrDefault(v => v.KeyInfo == k.Id)))
                });
            }
            return rows;
        }

        private static IKeyValuesCellData NewCell(KeyInfosCacheTable keyInfo, KeyValuesDetailCacheTable keyValue)
        {
            var cell = new TCell
            {
                KeyInfoName = keyInfo.Name,
                KeyInfoCategory = keyInfo.Category,
                KeyInfoDisplayName = keyInfo.DisplayName,
                KeyInfoDisplayCategory = keyInfo.DisplayCategory,
                KeyInfoDisplayGroup = keyInfo.DisplayGroup,
                KeyInfoValueType = keyInfo.KeyValueType,
                ReadOnly = true
            };
            if (keyValue != null)
            {
                cell.Guid = keyValue.Guid;
                cell.Value = keyValue.Value;
                cell.Text = keyValue.Value;
                cell.Unit = keyValue.Unit;
                cell.UnitId = keyValue.UnitId;
                cell.Icon = keyValue.Icon;
                cell.Color = keyValue.Color;
                cell.Description = keyValue.Description;
                cell.ReadOnly = keyInfo.ReadOnly;
                cell.Min = keyValue.Min;
                cell.Max = keyValue.Max;
                cell.HasMinMax = keyValue.HasMinMax;
                cell.Precision = keyValue.Precision;
                cell.HasRegistrations = keyValue.HasRegistrations;
            }
            return cell;
        }

        #endregion
    }
}
