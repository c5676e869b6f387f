/*
 * Loads broiler key values for one display group, builds a table with one row per location, and
 * hands it to listeners on the respond thread. StartDataPoll runs a repeating timer while the
 * machine has internet access and follows later connection state changes. Each timer tick, like a
 * direct GetData call, queues a background request that may run fetch commands and then reads the
 * local database view into rows. mDisplayGroup and mKeyInfoLevel filter both the key info
 * selection and the view query. The timestamp table records when visible data last arrived for the
 * group. OnBroilerDataLoading is raised before any work, and OnBroilerData after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Data;
using Common.System;
using Common.Util;
using VELSANIA.Core;
using VELSANIA.Core.Database;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Security.Controller;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.States;
using VELSANIA.Plugins.Broiler.Core.Model;
using VELSANIA.Plugins.Broiler.Core.Parser;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Broiler.Core.Controller.BroilerDetail
{
    public class BroilerDetailController : IBroilerDetailController, IRequestRespond
    {
        /// <summary>
        /// Guards the StateChanged subscription so repeated StartDataPoll calls attach the handler
        /// once and StopDataPoll detaches it once.
        /// </summary>
        private bool mIsListeningToSession;
        private KeyInfoLevel mKeyInfoLevel = KeyInfoLevel.Basic;

        private string mDisplayGroup;
        /// <summary>
        /// The single timer that the start and stop paths share; each start hands it a new work
        /// item.
        /// </summary>
        private ManualTimer mRequestPollTimer = new ManualTimer(false);

        public KeyInfoLevel KeyInfoLevel
        {
            get
            {
                return mKeyInfoLevel;
            }
            set
            {
                // None is rejected. Basic drops advanced key infos, while Full keeps them and asks
                // the view query for its full form.
                D.Assert(value != KeyInfoLevel.None);
                mKeyInfoLevel = value;
            }
        }

        public BroilerSetting Settings { get; private set; }

        /// <summary>
        /// The shared settings are initialized before ShowAdvancedKeyInfo is read, so the starting
        /// level follows the stored setting.
        /// </summary>
        public BroilerDetailController(string displayGroup)
        {
            mDisplayGroup = displayGroup;
            Settings = BroilerSetting.Instance;
            Settings.Initialize();
            KeyInfoLevel = (Settings.ShowAdvancedKeyInfo) ? KeyInfoLevel.Full : KeyInfoLevel.Basic;
        }

        /// <summary>
        /// Returns MinValue when the group has no entry, either because it never got visible data
        /// or because an empty refresh deleted the entry. A stored value is returned in local time.
        /// </summary>
        public DateTimeOffset GetLastUpdatedTimestamp()
        {
            var broilerUpdateTimeStamp = CoreManager.Instance.ServerDb
                                            .DbAccess
                                            .Find<BroilerUpdateTimestampTable>(t => t.DisplayGroup == mDisplayGroup);
            if (broilerUpdateTimeStamp != null)
            {
                return broilerUpdateTimeStamp.LastUpdatedTimeStamp.ToLocalTime();
            }
            return DateTimeOffset.MinValue;
        }

        public event Action<object, BroilerEventArgs> OnBroilerData;
        public event Action<object> OnBroilerDataLoading;

        public void ClearAll()
        {
            KeyValuesController keyValuesController = new KeyValuesController();
            keyValuesController.ClearAll();
        }

        public void StartDataPoll()
        {
            // When already connected, the timer starts with false, so the first fetch waits one
            // interval. Later reconnects are handled by the state handler attached below.
            if (CoreManager.Instance.Machine.State.Name == SystemCoreState.ConnectedInternetAccess)
            {
                StartBroilerTimer(false);
            }

            if (!mIsListeningToSession)
            {
                CoreManager.Instance.Machine.StateChanged += SessionModel_OnConnectionStateChanged;
                mIsListeningToSession = true;
            }
        }

        public void StopDataPoll()
        {
            StopBroilerTimer();
            if (mIsListeningToSession)
            {
                CoreManager.Instance.Machine.StateChanged -= SessionModel_OnConnectionStateChanged;
                mIsListeningToSession = false;
            }
        }

        private void StartBroilerTimer(bool isExecuteNow)
        {
            // A zero or negative interval disables polling, because no timer is started.
            int startDiff = CoreManager.Instance.AppSettings.RefreshRateInterval;
            if (startDiff > 0)
            {
                var workItem = new WorkItem<bool>();
                // This bool is the refresh argument that GetDataFunc receives on each tick, so
                // polled fetches run their commands.
                workItem.Arg1 = true;
                workItem.ActionEvent += GetDataFunc;
                workItem.CancelEvent += CancelWorkFunc;
                mRequestPollTimer.Start(workItem, startDiff, isExecuteNow);
            }
        }


        private void SessionModel_OnConnectionStateChanged(object arg1, CoreStateChangedEventArgs arg2)
        {
            // A reconnect starts the timer with immediate execution, so data refreshes at once
            // rather than after one interval. A disconnect stops it, and other states are ignored.
            switch (arg2.CurrentState.Name)
            {
            case SystemCoreState.ConnectedInternetAccess:
                StartBroilerTimer(true);
                break;
            case SystemCoreState.Disconnected:
                StopBroilerTimer();
                break;
            }
        }

        private void StopBroilerTimer()
        {
            mRequestPollTimer.Stop(false);
        }

        public void GetData(bool refresh)
        {
            // Manual fetch that bypasses the timer. There is no work item, so the refresh flag
            // decides alone whether commands run.
            GetDataFunc(null, refresh);
        }

        private void GetDataFunc(WorkItem work, bool refresh)
        {
            var param = new BackgroundThreadRequestParam();
            // The security command is added before the key value commands. The refresh flag
            // travels in Extra as a boxed bool and is unboxed on the request thread.
            SecurityAccessController.AddCommand(param);

            param.Extra = refresh;
            this.BeginInvokeOnRequestThread(GetDataAction, CancelAction, param);
        }

        private void GetDataAction(BackgroundThreadRequestParam param)
        {
            {
                // Listeners learn that loading began before any command executes.
                this.BeginInvokeOnRespondThread(() =>
                    {
                        if (OnBroilerDataLoading != null)
                        {
                            OnBroilerDataLoading(this);
                        }
                    });
            }

            KeyValuesController _controller = new KeyValuesController();
            _controller.AddCommand(param);

            // The ids come from the same filter as the table, so only key infos that can be shown
            // are fetched. With no cached key infos, the command gets an empty array.
            string[] keyInfoIds = GetBroilerKeyInfos().Select(k => k.Id).ToArray();
            param.AddCommand(RefreshType.Force, "GetKeyvaluesCommand", new GetKeyvaluesCommand(keyInfoIds));

            var refresh = (bool)param.Extra;
            // Commands execute only when refresh is true; otherwise the table is built from what
            // the database already holds. The first cancelled command ends the method, and no
            // OnBroilerData event is raised.
            if (refresh)
            {
                // Check if cancel requested - No pun intended:)
                foreach (var cmd in param.Commands)
                {
                    cmd.Value.Execute();
                    if (cmd.Value.Result.IsCancelled)
                    {
                        return;
                    }
                }
            }

            // The table is read after the commands have run, so it reflects anything they stored.
            BroilerDataSet broilerDataSet = GetBroilerTableData();

            // The timestamp is updated only after a refresh without errors. Plain reads and failed
            // refreshes leave the stored time as it was.
            if (refresh && !param.HasError())
            {
                // Succeeded and KeyInfos loaded
                KeyValuesController.IsKeyInfoLoaded = true;
                var dbAccess = CoreManager.Instance.ServerDb.DbAccess;
                BroilerUpdateTimestampTable broilerUpdateTableEntry = dbAccess.Find<BroilerUpdateTimestampTable>(t => t.DisplayGroup == mDisplayGroup);

                // Only visible rows count. For example, if every row is a pen and ShowPen is off,
                // hasData is false and the group's entry is deleted.
                bool hasData = broilerDataSet.Rows.Any(i => i.Visible);

                // Update or delete BroilerUpdateTimestampTable entry
                if (hasData)
                {
                    if (broilerUpdateTableEntry == null)
                    {
                        broilerUpdateTableEntry = new BroilerUpdateTimestampTable
                        {
                            DisplayGroup = mDisplayGroup,
                            LastUpdatedTimeStamp = DateTimeOffset.Now
                        };
                    }
                    else
                    {
                        broilerUpdateTableEntry.LastUpdatedTimeStamp = DateTimeOffset.Now;
                    }
                    CoreManager.Instance.ServerDb.DbAccess.InsertOrReplace(broilerUpdateTableEntry);
                }
                else if (broilerUpdateTableEntry != null)
                {
                    CoreManager.Instance.ServerDb.DbAccess.Delete(broilerUpdateTableEntry);
                }
            }

            // The result event carries state, error data and the table even when a command failed,
            // so listeners must check State or ErrData.
            this.BeginInvokeOnRespondThread(() =>
                {
                    var eventArgs = new BroilerEventArgs(this);
                    eventArgs.State = param.GetState();
                    eventArgs.ErrData = param.GetErrorData();
                    eventArgs.BroilerTableData = broilerDataSet;

                    if (OnBroilerData != null)
                    {
                        OnBroilerData(this, eventArgs);
                    }
                });
        }

        private void CancelAction(BackgroundThreadRequestParam param)
        {
            param.CancelCommands();
        }

        private static void ParseBroilerDetailKeyValue(GetKeyvaluesCommand getKeyValuesCommand)
        {
            // The parsed values replace cached rows. Each existing row that matches a parsed pair
            // of location guid and key info is deleted, and then all parsed values are saved.
            var broilerKeyValues = BroilerDataParser.Instance.ParseKeyValues(getKeyValuesCommand.Result.Value);
            var whereConditions = new List<WhereCondition>();
            foreach (var keyValue in broilerKeyValues)
            {
                var whereCondition = new WhereCondition();
                whereCondition.AddWhere(MembersOf<BroilerKeyValuesCacheTable>.GetName(x => x.LocationGuid), WhereCondition.TypeExpression.EqualsComplete, keyValue.LocationGuid);
                whereCondition.AddWhere(MembersOf<BroilerKeyValuesCacheTable>.GetName(x => x.KeyInfo), WhereCondition.TypeExpression.EqualsComplete, keyValue.KeyInfo);
                whereConditions.Add(whereCondition);
            }
            CoreManager.Instance.ServerDb.DbAccess.MultipleDelete<BroilerKeyValuesCacheTable>(whereConditions);
            CoreManager.Instance.ServerDb.DbAccess.SaveItems(broilerKeyValues, true);
        }



        private KeyInfosCacheTable[] GetBroilerKeyInfos()
        {
            var keyInfos = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<KeyInfosCacheTable>();

            // Both branches keep the broiler production category, value types None or Actual, and
            // the current display group. Basic also drops entries marked Advanced.
            if (mKeyInfoLevel == KeyInfoLevel.Basic)
            {
                return keyInfos.Where(k => k.Category == "BroilerProdCategory"
                               && (k.KeyValueType == "None" || k.KeyValueType == "Actual")
                               && (!k.Advanced) && k.DisplayGroup == mDisplayGroup).Select(k => k).ToArray();
            }
            return keyInfos.Where(k => k.Category == "BroilerProdCategory"
                            && (k.KeyValueType == "None" || k.KeyValueType == "Actual")
                            && k.DisplayGroup == mDisplayGroup).Select(k => k).ToArray();
        }

        protected void CancelWorkFunc(object obj)
        {
            // A null state means there is nothing to cancel. Otherwise the state must be an
            // AsyncUserState<string>, or the cast throws, and each respond id in it is cancelled
            // on the machine.
            if (obj == null)
            {
                return;
            }
            AsyncUserState<string> state = (AsyncUserState<string>)obj;
            foreach (object respondId in state.RespondCollection)
            {
                CoreManager.Instance.Machine.CancelRequest(respondId);
            }
        }

        public void CancelRequests()
        {
            this.CancelPendingRequests();
        }

        private BroilerDataSet GetBroilerTableData()
        {
            // The query takes the Full flag and the display group as its parameter.
            var broilerDetailViews = CoreManager.Instance.ServerDb.DbAccess.Query<BroilerDetailView>(new BroilerDetailView().GetQuery(mKeyInfoLevel == KeyInfoLevel.Full), mDisplayGroup);

            var broilerData = new BroilerDataSet();
            var cells = new Dictionary<string, IKeyValuesCellData>();

            // Builds one template cell per key info id, ordered by display name. If two key infos
            // share an id, the first by display name is kept.
            var keyValues = GetBroilerKeyInfos().OrderBy(k => k.DisplayName);
            foreach (var keyInfo in keyValues)
            {
                if (!cells.ContainsKey(keyInfo.Id))
                {
                    // A template cell holds only key info metadata and is read-only, so a location
                    // with no value for a key shows an empty read-only cell.
                    cells.Add(keyInfo.Id, new BroilerCellData
                        {
                            KeyInfoName = keyInfo.Name,
                            KeyInfoCategory = keyInfo.Category,
                            KeyInfoDisplayName = keyInfo.DisplayName,
                            KeyInfoDisplayCategory = keyInfo.DisplayCategory,
                            KeyInfoDisplayGroup = keyInfo.DisplayGroup,
                            KeyInfoValueType = keyInfo.ValueType,
                            ReadOnly = true
                        });
                }
            }

            List<IKeyValuesRowData> rows = new List<IKeyValuesRowData>();

            foreach (var broilerDetailView in broilerDetailViews)
            {
                var row = FindOrGenerateBroilerRowData(rows, broilerDetailView, cells);

                // A view row whose KeyInfo is not among the template ids is dropped, because it
                // has no column to fill.
                if (row != null && row.Cells.ContainsKey(broilerDetailView.KeyInfo))
                {
                    //Update correct cell
                    row.Cells[broilerDetailView.KeyInfo] = new BroilerCellData
                        {
                            Guid = broilerDetailView.Guid,
                            KeyInfoName = broilerDetailView.KeyInfoName,
                            KeyInfoCategory = broilerDetailView.KeyInfoCategory,
                            KeyInfoDisplayName = broilerDetailView.KeyInfoDisplayName,
                            KeyInfoDisplayCategory = broilerDetailView.KeyInfoDisplayCategory,
                            KeyInfoDisplayGroup = broilerDetailView.KeyInfoDisplayGroup,
                            KeyInfoValueType = broilerDetailView.KeyInfoValueType,
                            Value = broilerDetailView.Value,
                            Unit = broilerDetailView.Unit,
                            Text = broilerDetailView.Value,
                            Icon = broilerDetailView.Icon,
                            Color = broilerDetailView.Color,
                            Description = broilerDetailView.Description,
                            ReadOnly = broilerDetailView.ReadOnly,
                            Min = broilerDetailView.Min,
                            Max = broilerDetailView.Max,
                            HasMinMax = broilerDetailView.HasMinMax,
                            Precision = broilerDetailView.Precision,
                            UnitId = broilerDetailView.UnitId,
                            HasRegistrations = broilerDetailView.HasRegistrations
                        };
                }
            }

            // Pen rows stay in the data set but are hidden. Visibility also decides whether a
            // refresh counts as having data.
            if (!Settings.ShowPen)
            {
                foreach (var row in rows)
                {
                    if (row.LocationType == "Pen")
                    {
                        row.Visible = false;
                    }
                }
            }

            broilerData.Rows = rows;
            broilerDetailViews = null; // Allow gc to clean it 
            keyValues = null; // Allow gc to clean it
            return broilerData;
        }

        protected BroilerRowData FindOrGenerateBroilerRowData(List<IKeyValuesRowData> existingRows, BroilerDetailView broilerDetailView, Dictionary<string, IKeyValuesCellData> cells)
        {
            // Unpacks the location fields of a view row for the overload below.
            return FindOrGenerateBroilerRowData(existingRows,
                                                broilerDetailView.LocationGuid,
                                                broilerDetailView.LocationName,
                                                broilerDetailView.LocationFarmName,
                                                broilerDetailView.LocationFullName,
                                                broilerDetailView.LocationFullParentName,
                                                broilerDetailView.LocationParentName,
                                                broilerDetailView.LocationType,
                                                broilerDetailView.HasAlarm,
                                                cells);
        }

        protected BroilerRowData FindOrGenerateBroilerRowData(List<IKeyValuesRowData> existingRows, string locationId, string locationName, string locationFarmName, string locationFullName, string locationFullParentName, string locationParentName, string locationType, bool hasAlarm, Dictionary<string, IKeyValuesCellData> cells)
        {
            // Rows are matched by LocationId with a linear search. The first view row for a
            // location fixes its names, type and alarm flag, and later view rows only fill cells.
            var existingRow = (BroilerRowData)existingRows.FirstOrDefault(r => r.LocationId == locationId);
            if (existingRow == null)
            {
                existingRow = new BroilerRowData
                    {
                        LocationId = locationId,
                        LocationName = locationName,
                        LocationFarmName = locationFarmName,
                        LocationFullName = locationFullName,
                        LocationFullParentName = locationFullParentName,
                        LocationParentName = locationParentName,
                        LocationType = locationType == "ClimateZone" ? locationName : locationType,
                        HasAlarm = hasAlarm
                    };

                // Each row gets its own copy of the dictionary. The cells start as shared template
                // objects until a value cell replaces one.
                existingRow.Cells = new Dictionary<string, IKeyValuesCellData>(cells);
                // A "Location" key info, when present, becomes a cell that shows the location
                // name.
                if (existingRow.Cells.ContainsKey("Location"))
                {
                    existingRow.Cells["Location"] = new BroilerCellData {Text = locationName};
                }
                existingRows.Add(existingRow);
            }
            return existingRow;
        }
    }
}
