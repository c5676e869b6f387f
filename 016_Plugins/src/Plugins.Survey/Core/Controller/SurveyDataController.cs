using System;
using System.Collections.Generic;
using System.Linq;
using Common.Data;
using Common.System;
using VELSANIA.Core;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Plugins;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.States;
using VELSANIA.Plugins.Alarm.Core.Controller;
using VELSANIA.Plugins.Alarm.Core.Model;
using VELSANIA.Plugins.Broiler.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Survey.Core.Database;
using VELSANIA.Plugins.Survey.Core.Model;
using VELSANIA.Plugins.Survey.Core.Resources.Strings;

namespace VELSANIA.Plugins.Survey.Core.Controller
{
    // The survey grid (isSummary: one column per selected key info, and the location) or the detail pages: one row per location
    public class SurveyDataController<TLocalKeyInfos> : BaseSurveyController<TLocalKeyInfos>, ISurveyController
        where TLocalKeyInfos : ILocalKeyInfos, new()
    {
        public const string LOCATION_COLUMN = "Location";
        public const string CAMERA_KEY_INFO = "CameraCategory/Camera";

        private bool mIsSummary;
        private bool mIsListeningToSession;
        private ManualTimer mRequestPollTimer = new ManualTimer(false);

        public event Action<object, SurveyEventArgs> OnSurveyData;
        public event Action<object> OnSurveyDataLoading;
        public event Action<object, LocalKeyInfoEventArgs> OnLocalKeyInfo;

        public SurveySetting Settings { get; private set; }

        public SurveyDataController(SurveySetting settings, bool isSummary)
        {
            Settings = settings;
            mIsSummary = isSummary;
        }

        #region Data

        protected override void OnDataLoading()
        {
            this.BeginInvokeOnRespondThread(() =>
                {
                    if (OnSurveyDataLoading != null)
                    {
                        OnSurveyDataLoading(this);
                    }
                });
        }

        protected override void AddCommands(BackgroundThreadRequestParam param, List<LocalKeyInfosView> keyInfos)
        {
            // The grid shows which locations have alarms, and the camera cells link to the location's cameras
            if (mIsSummary && CoreManager.Instance.PluginHost?.IsSupportedPlugin(AppPlugin.ALARM_CORE) == true)
            {
                param.AddCommand(RefreshType.Force, "GetActiveAlarmsCommand", new GetActiveAlarmsCommand());
            }
            if (keyInfos.Any(k => k.Id == CAMERA_KEY_INFO) && CoreManager.Instance.VersionManager.IsServerPluginSupported(ServerPluginList.CAMERA, ""))
            {
                param.AddCommand(RefreshType.Force, GetCamerasCommand.CommandName, new GetCamerasCommand(null));
            }
        }

        protected override void OnData(BackgroundThreadRequestParam param, List<LocalKeyInfosView> keyInfos, bool refreshed)
        {
            var surveyDataSet = GetSurveyTableData(keyInfos);

            if (refreshed && !param.HasError())
            {
                if (mIsSummary)
                {
                    Settings.LastUpdatedSurveySummaryTimestamp = DateTimeOffset.Now;
                }
                else
                {
                    Settings.LastUpdatedSurveyDetailTimestamp = DateTimeOffset.Now;
                }
                Settings.Update();
            }

            this.BeginInvokeOnRespondThread(() =>
                {
                    var eventArgs = new SurveyEventArgs(this);
                    eventArgs.State = param.GetState();
                    eventArgs.ErrData = param.GetErrorData();
                    eventArgs.SurveyTableData = surveyDataSet;

                    if (OnSurveyData != null)
                    {
                        OnSurveyData(this, eventArgs);
                    }
                });
        }

        private SurveyDataSet GetSurveyTableData(List<LocalKeyInfosView> keyInfos)
        {
            var dbAccess = CoreManager.Instance.ServerDb.DbAccess;
            var keyValues = dbAccess.GetAllItems<SurveyKeyValuesCacheTable>();
            var cameras = dbAccess.GetAllItems<CamerasCacheTable>();
            var alarmLocations = CoreManager.Instance.PluginHost?.IsSupportedPlugin(AppPlugin.ALARM_CORE) != true ? new List<string>() :
                dbAccess.GetAllItems<AlarmsCacheTable>().Where(a => !a.IsAcknowledged && !a.IsCeased).Select(a => a.Location).ToList();

            var columns = new List<IKeyValuesColumnData>();
            if (mIsSummary)
            {
                columns.Add(new SurveyColumnData { Key = LOCATION_COLUMN, Name = LOCATION_COLUMN, DisplayName = SurveyStrings.SurveySummary_Column_Location });
            }
            columns.AddRange(keyInfos.Select(k => new SurveyColumnData { Key = k.Id, Name = k.Name, DisplayName = k.DisplayName }));

            var locationHelper = new LocationDataHelper();
            var locations = locationHelper.GetFullLocationList();
            var rows = new List<IKeyValuesRowData>();
            foreach (var location in locationHelper.SortLocations().Where(l => l.Type != "Farm"))
            {
                var parent = locations.FirstOrDefault(l => l.Guid == location.Parent);
                var row = new SurveyRowData
                    {
                        Origin = location.Origin,
                        LocationId = location.Guid,
                        LocationName = location.DisplayName,
                        LocationFarmName = location.FarmName,
                        LocationFullName = location.FullName,
                        LocationFullParentName = parent == null ? string.Empty : parent.FullName,
                        LocationParentName = parent == null ? string.Empty : parent.DisplayName,
                        LocationType = location.Type == "ClimateZone" ? location.DisplayName : location.Type,
                        HasAlarm = alarmLocations.Contains(location.Guid),
                        Visible = location.Type != "Pen" || Settings.ShowPen
                    };

                if (mIsSummary)
                {
                    row.Cells[LOCATION_COLUMN] = new SurveyCellData { Text = location.DisplayName };
                }
                foreach (var keyInfo in keyInfos)
                {
                    var keyValue = keyValues.FirstOrDefault(kv => kv.LocationGuid == location.Guid && kv.KeyInfo == keyInfo.Id);
                    row.Cells[keyInfo.Id] = GetCellData(keyInfo, keyValue, cameras.Where(c => c.LocationId == location.Guid));
                }
                rows.Add(row);
            }

            return new SurveyDataSet { Rows = rows, Columns = columns };
        }

        private static SurveyCellData GetCellData(LocalKeyInfosView keyInfo, SurveyKeyValuesCacheTable keyValue, IEnumerable<CamerasCacheTable> cameras)
        {
            var cell = new SurveyCellData
                {
                    KeyInfoName = keyInfo.Name,
                    KeyInfoCategory = keyInfo.Category,
                    KeyInfoDisplayName = keyInfo.DisplayName,
                    KeyInfoDisplayCategory = keyInfo.DisplayCategory,
                    KeyInfoDisplayGroup = keyInfo.DisplayGroup,
                    KeyInfoValueType = keyInfo.KeyValueType,
                    ReadOnly = keyInfo.ReadOnly
                };

            if (keyValue != null)
            {
                cell.Guid = keyValue.Guid;
                cell.Value = keyValue.Value;
                cell.Unit = keyValue.Unit;
                cell.Text = keyValue.Value;
                cell.Icon = keyValue.Icon;
                cell.Color = keyValue.Color;
                cell.Description = keyValue.Description;
                cell.Min = keyValue.Min;
                cell.Max = keyValue.Max;
                cell.HasMinMax = keyValue.HasMinMax;
                cell.Precision = keyValue.Precision;
                cell.UnitId = keyValue.UnitId;
                cell.HasRegistrations = keyValue.HasRegistrations;
            }

            if (keyInfo.Id == CAMERA_KEY_INFO)
            {
                cell.HyperLinks = cameras.Select(c => (IKeyValuesHyperLinkData)new BroilerHyperLinkData { Name = c.Name, Description = c.Description, Uri = c.Uri }).ToList();
            }
            return cell;
        }

        #endregion

        #region Key infos

        // The selected key infos; none of them on the server: the default ones
        protected override List<LocalKeyInfosView> GetKeyInfos()
        {
            var keyInfos = GetLocalKeyInfos();
            if (keyInfos.Count == 0)
            {
                var defaults = SurveyDatabase.GetDefaultKeyInfos<TLocalKeyInfos>();
                if (defaults.Count > 0)
                {
                    CoreManager.Instance.ServerDb.DbAccess.ClearTable<TLocalKeyInfos>();
                    CoreManager.Instance.ServerDb.DbAccess.SaveItems(defaults, true);
                    keyInfos = GetLocalKeyInfos();
                }
            }
            return keyInfos;
        }

        public int AddLocalKeyInfo(string key)
        {
            return CoreManager.Instance.ServerDb.DbAccess.Insert(new TLocalKeyInfos { Key = key });
        }

        public void RemoveAllLocalKeyInfo()
        {
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<TLocalKeyInfos>();
        }

        public void GetLocalKeyInfo()
        {
            var param = new BackgroundThreadRequestParam();
            new KeyValuesController().AddCommand(param);

            this.BeginInvokeOnRequestThread(p =>
                {
                    if (!Execute(p.Commands.Values))
                    {
                        return;
                    }
                    if (!p.HasError())
                    {
                        KeyValuesController.IsKeyInfoLoaded = true;
                    }

                    var arg = new LocalKeyInfoEventArgs(this);
                    arg.KeyInfos = GetKeyInfos().Select(k => new KeyInfoItem
                        {
                            Id = k.Id,
                            Name = k.Name,
                            Category = k.Category,
                            DisplayName = k.DisplayName,
                            DisplayGroup = k.DisplayGroup,
                            DisplayCategory = k.DisplayCategory,
                            KeyValueType = k.KeyValueType,
                            Advanced = k.Advanced,
                            ReadOnly = k.ReadOnly
                        }).ToList();

                    this.BeginInvokeOnRespondThread(() =>
                        {
                            if (OnLocalKeyInfo != null)
                            {
                                OnLocalKeyInfo(this, arg);
                            }
                        });
                }, CancelAction, param);
        }

        #endregion

        #region Polling

        public void StartDataPoll()
        {
            if (CoreManager.Instance.Machine.State.Name == SystemCoreState.ConnectedInternetAccess)
            {
                StartSurveyTimer(false);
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

        private void StartSurveyTimer(bool isExecuteNow)
        {
            int startDiff = CoreManager.Instance.AppSettings.RefreshRateInterval;
            if (startDiff > 0)
            {
                var workItem = new WorkItem<bool>();
                workItem.Arg1 = true;
                workItem.ActionEvent += (work, refresh) => GetData(refresh);
                mRequestPollTimer.Start(workItem, startDiff, isExecuteNow);
            }
        }

        private void SessionModel_OnConnectionStateChanged(object sender, CoreStateChangedEventArgs args)
        {
            switch (args.CurrentState.Name)
            {
            case SystemCoreState.ConnectedInternetAccess:
                StartSurveyTimer(true);
                break;
            case SystemCoreState.Disconnected:
                mRequestPollTimer.Stop(false);
                break;
            }
        }

        #endregion
    }
}
