/*
 * Loads, caches and acknowledges alarms by queuing commands on a request thread and raising
 * results on a respond thread. Each public entry point fills a BackgroundThreadRequestParam, using
 * its Extra slots to pass flags, ids or a callback to the matching private action. Each action
 * runs the queued commands in turn and stops silently on cancellation. It then reads alarm rows
 * back from the server database and posts events to subscribers and to the alarm plugin's
 * operation controller. As a scheduled task it refreshes only in the alarm or dashboard state.
 * Settings keeps the timestamp that separates new alarms from ones already seen.
 */
namespace VELSANIA.Plugins.Alarm.Core.Controller
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using global::Common.Helper;
  using VELSANIA.Core;
  using VELSANIA.Core.Helpers;
  using VELSANIA.Core.Main.Notification;
  using VELSANIA.Core.Main.Security.Controller;
  using VELSANIA.Core.Main.TaskScheduler;
  using VELSANIA.Core.ResourcesData.Controller;
  using VELSANIA.Core.States;
  using VELSANIA.Plugins.Alarm.Core.Database;
  using VELSANIA.Plugins.Alarm.Core.Model;
  using global::Plugins.Alarm.Core.Operation;

  public class AlarmController : IRequestRespond, ITask
  {
    /// <summary>
    /// Raised on the respond thread after every GetAlarmData run that is not cancelled, after the
    /// optional callback has already run.
    /// </summary>
    public event EventHandler<AlarmEventArgs> OnAlarmData;

    public event EventHandler<AcknowledgeAlarmEventArgs> OnAlarmAcknowledged;

    public event EventHandler<AlarmEventArgs> OnAlarmMultipleAcknowledged;

    public event Action OnAlarmDataLoading;

    public event Action OnAlarmAcknowledging;

    public event EventHandler<AcknowledgingAlarmEventArgs> OnLoadAlarmAcknowledging;

    public AlarmSetting Settings { get; private set; }

    public string Name
    {
      get
      {
        // This key must match the one AlarmTaskExt.GetAlarmTask uses to find the controller in the
        // scheduler.
        return "AlarmTask";
      }
    }

    public Action Task
    {
      get
      {
        return () =>
               {
                  ICoreMachine machine = CoreManager.Instance.Machine;
                  // In any other machine state the scheduled tick does nothing.
                  if (machine.State.Name == SystemCoreState.AlarmState ||
                      machine.State.Name == SystemCoreState.DashboardState)
                  {
                    // Refresh clears the cache and fetches active alarms, and updateTimestamp
                    // moves the generation marker forward. Together they make the next tick report
                    // only alarms generated after this one.
                    this.GetAlarmData(true, true, false);
                  }
               };
      }
    }

    public Action CancelTask
    {
      get
      {
        return () =>
               {
                  this.CancelRequests();
               };
      }
    }

    public int RepeatInterval
    {
      get
      {
        // The interval is read from app settings each time, so a changed refresh rate applies on
        // the next read.
        return CoreManager.Instance.AppSettings.RefreshRateInterval;
      }
    }

    public AlarmController()
    {
      // The tables must exist before Settings.Initialize reads AlarmSettingsTable, so this call
      // has to come first.
      AlarmDatabase.InitializeDatabase();

      this.Settings = new AlarmSetting(CoreManager.Instance.AppDb.DbAccess);
      this.Settings.Initialize();
    }

    public void CancelRequests()
    {
      this.CancelPendingRequests();
    }

    /// <summary>
    /// Without refresh no commands are queued, so the action only re-reads the existing cache and
    /// raises the same events.
    /// </summary>
    public void GetAlarmData(bool refresh = false, bool updateTimestamp = false, bool ignoreWarning = false, Action<object, AlarmEventArgs> callback = null)
    {
      BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();
      if (refresh)
      {
        if (CoreManager.Instance.ApplicationMode == ApplicationInfo.ApplicationModeType.Online)
        {
          // Only in online mode is the cache emptied before the fetch command is queued. In other
          // modes the existing rows stay.
          CoreManager.Instance.ServerDb.DbAccess.ClearTable<AlarmsCacheTable>();
        }

        // The security command is added before the alarm command, so it is queued ahead of it.
        SecurityAccessController.AddCommand(param);

        param.Commands.Add("GetActiveAlarmsCommand", new GetActiveAlarmsCommand(ignoreWarning));
      }

      // GetAlarmDataAction casts these slots back, so Extra and Extra2 must always hold bools.
      param.Extra = refresh;
      param.Extra2 = updateTimestamp;
      param.Extra3 = callback;
      this.BeginInvokeOnRequestThread(this.GetAlarmDataAction, this.CancelAction, param);
    }

    private void GetAlarmDataAction(BackgroundThreadRequestParam param)
    {
      this.BeginInvokeOnRespondThread(() =>
              {
                if (this.OnAlarmDataLoading != null)
                {
                  this.OnAlarmDataLoading();
                }
              });

      bool refresh = (bool)param.Extra;
      bool updateTimestamp = (bool)param.Extra2;
      // The callback is optional, so the as-cast yields null when none was passed.
      Action<object, AlarmEventArgs> callback = param.Extra3 as Action<object, AlarmEventArgs>;

      foreach (var command in param.Commands)
      {
        command.Value.Execute();
        // A cancelled command ends the run with no timestamp update, callback or result events,
        // although the loading event was already posted.
        if (command.Value.Result.IsCancelled)
        {
          return;
        }
      }

      // The last-updated timestamp is recorded only for a refresh that finished without errors.
      if (refresh && !param.HasError())
      {
        this.Settings.LastUpdatedAlarmTimestamp = DateTimeHelper.ParseToWebAccessFormat(DateTimeOffset.Now);
        this.Settings.Update();
      }

      // The marker is read before it is moved below, so NewAlarms compares against the previous
      // run. For example, with a stored marker of 10:00 and alarms at 09:55 and 10:05, only 10:05
      // is new, and the marker then becomes 10:05.
      DateTime lastAlarmGenerationTime = this.GetLastAlarmGenerationTime();
      var items = this.GetAlarmDetails();
      AlarmEventArgs args = new AlarmEventArgs(this);
      args.State = param.GetState();
      args.ErrData = param.GetErrorData();

      // Deferred LINQ: the filter runs each time a subscriber enumerates NewAlarms.
      args.NewAlarms = items.Where(a => a.GenerationTime > lastAlarmGenerationTime);

      // In mock mode acknowledged warnings are dropped from Alarms only. NewAlarms and the
      // notification count below still include them.
      if (CoreManager.Instance.Machine.IsMock)
      {
        var filteredAlarm = new List<AlarmDetailView>();
        foreach (AlarmDetailView alarm in items)
        {
          if (!(alarm.Type == "Warning" && alarm.IsAcknowledged))
          {
            filteredAlarm.Add(alarm);
          }
        }

        args.Alarms = filteredAlarm;
      }
      else
      {
        args.Alarms = items;
      }

      if (updateTimestamp)
      {
        // With no alarms the marker moves to the current time.
        DateTime time = items.Count() > 0 ? items.Max(i => i.GenerationTime) : DateTime.Now;
        this.UpdateLastAlarmGenerationTime(time);
      }

      if (callback != null)
      {
        // The callback runs on the request thread, before the respond-thread notifications.
        callback(this, args);
      }

      this.BeginInvokeOnRespondThread(() =>
              {
                NotificationCountChangedEventArgs ncArgs = new NotificationCountChangedEventArgs(this);
                // The count covers every row in the view, acknowledged or not.
                ncArgs.NewCount = items.Count();
                CoreManager.Instance.NotifyAlarmCountChanged(ncArgs);

                if (this.OnAlarmData != null)
                {
                  this.OnAlarmData(this, args);
                }
              });
    }

    private void CancelAction(BackgroundThreadRequestParam param)
    {
      // Every request in this controller shares this cancel handler.
      param.CancelCommands();
    }

    public int GetAlarmCount()
    {
      // Counts the raw cache rows, without the location join the view applies.
      return CoreManager.Instance.ServerDb.DbAccess.GetItemsCount<AlarmsCacheTable>();
    }

    /// <summary>
    /// Both acknowledge variants share AcknowledgeAlarmAction. They differ only in the command
    /// queued, and Extra carries the alarm id.
    /// </summary>
    public void AcknowledgeAlarm(string alarmId)
    {
      BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();
      param.Commands.Add("AcknowledgeAlarmCommand", new AcknowledgeAlarmCommand(alarmId));
      param.Extra = alarmId;
      this.BeginInvokeOnRequestThread(this.AcknowledgeAlarmAction, this.CancelAction, param);
    }

    public void AcknowledgeAlarmPincode(string alarmId, string pinCode)
    {
      BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();
      param.Commands.Add("AcknowledgeAlarmPincodeCommand", new AcknowledgeAlarmPincodeCommand(alarmId, pinCode));
      param.Extra = alarmId;
      this.BeginInvokeOnRequestThread(this.AcknowledgeAlarmAction, this.CancelAction, param);
    }

    private void AcknowledgeAlarmAction(BackgroundThreadRequestParam param)
    {
      string alarmId = param.Extra as string;
      // Subscribers and the plugin are told acknowledgement has begun before any command executes.
      this.BeginInvokeOnRespondThread(() =>
              {
                if (this.OnLoadAlarmAcknowledging != null)
                {
                  AcknowledgingAlarmEventArgs ackingArgs = new AcknowledgingAlarmEventArgs(this);
                  ackingArgs.AlarmId = alarmId;
                  this.OnLoadAlarmAcknowledging(this, ackingArgs);
                }
                AlarmPlugin alarmPlugin = CoreManager.Instance.PluginHost.GetAlarmPlugin();

                if (alarmPlugin != null && alarmPlugin.State != null)
                {
                  AlarmOperationController operation = alarmPlugin.State.OperationController;
                  operation.AlarmAcknowledging(this, new AcknowledgingAlarmEventArgs(this) { AlarmId = param.Extra as string });
                }
              });

      foreach (var command in param.Commands)
      {
        command.Value.Execute();
        if (command.Value.Result.IsCancelled)
        {
          return;
        }
      }

      // After a failed acknowledgement outside mock mode, security access is fetched again
      // synchronously on the request thread.
      if (param.HasError() && !CoreManager.Instance.Machine.IsMock)
      {
        GetSecurityAccessCommand command = new GetSecurityAccessCommand();
        command.Execute();
      }

      AcknowledgeAlarmEventArgs args = new AcknowledgeAlarmEventArgs(this);
      args.State = param.GetState();
      args.ErrData = param.GetErrorData();

      // The alarm is re-read from the cache by id. Alarm is null when no row matches, for example
      // when its location row is missing from the join.
      args.Alarm = CoreManager.Instance.ServerDb.DbAccess.Query<AlarmDetailView>(new AlarmDetailView().GetQueryForAnAlarm(alarmId)).FirstOrDefault();

      this.BeginInvokeOnRespondThread(() =>
              {
                if (this.OnAlarmAcknowledged != null)
                {
                  this.OnAlarmAcknowledged(this, args);
                }

                // Event "On Alarm Acknowledged" on Plugin Here
                AlarmPlugin alarmPlugin = CoreManager.Instance.PluginHost.GetAlarmPlugin();
                if (alarmPlugin != null && alarmPlugin.State != null)
                {
                  alarmPlugin.State.OperationController.AlarmAcknowledged(this, args);
                }
              });
    }

    private IEnumerable<AlarmDetailView> GetAlarmDetails()
    {
      return CoreManager.Instance.ServerDb.DbAccess.GetView<AlarmDetailView>();
    }

    /// <summary>
    /// With no stored timestamp this returns the current time, so on a first run only alarms
    /// stamped in the future count as new.
    /// </summary>
    private DateTime GetLastAlarmGenerationTime()
    {
      string lastTimestamp = string.Empty;
      if (this.Settings != null)
      {
        lastTimestamp = this.Settings.LastAlarmTimestamp;
      }

      DateTime time = DateTime.Now;
      if (!string.IsNullOrEmpty(lastTimestamp))
      {
        // The out value written by the helper replaces the default, including when parsing fails.
        DateTimeHelper.TryParseFromWebAccessFormat(lastTimestamp, out time);
      }

      return time;
    }

    /// <summary>
    /// Settings.Update persists the value and raises a change event only when it differs from the
    /// stored row.
    /// </summary>
    private void UpdateLastAlarmGenerationTime(DateTime dateTime)
    {
      if (this.Settings != null)
      {
        this.Settings.LastAlarmTimestamp = DateTimeHelper.ParseToWebAccessFormat(dateTime);
        this.Settings.Update();
      }
    }

    public void SetData(List<string> alarmIds, object userState)
    {
      // A null or empty id list returns at once, without raising any events.
      if (alarmIds == null || alarmIds.Count <= 0)
      {
        return;
      }

      this.BeginInvokeOnRespondThread(() =>
              {
                if (this.OnAlarmDataLoading != null)
                {
                  this.OnAlarmDataLoading();
                }
              });

      this.SetDataOnline(alarmIds, userState);
    }

    private void SetDataOnline(List<string> alarmIds, object userState)
    {
      BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();
      param.UserState = userState;
      param.Commands.Add("AcknowledgeMultipleAlarmCommand", new AcknowledgeMultipleAlarmCommand(alarmIds));
      param.Extra = true;
      param.Extra2 = true;
      // Extra3 keeps the requested ids so the action can read back which of them ended up
      // acknowledged.
      param.Extra3 = alarmIds;
      this.BeginInvokeOnRequestThread(this.MultipleAcknowledgeAlarmAction, this.CancelAction, param);
    }

    private void MultipleAcknowledgeAlarmAction(BackgroundThreadRequestParam param)
    {
      this.BeginInvokeOnRespondThread(() =>
              {

                if (this.OnAlarmAcknowledging != null)
                {
                  this.OnAlarmAcknowledging();
                }

                // The plugin gets one acknowledging notice per id in the command, posted before
                // the command runs.
                AcknowledgeMultipleAlarmCommand command = param.Commands["AcknowledgeMultipleAlarmCommand"] as AcknowledgeMultipleAlarmCommand;
                List<string> newAlarmIds = command.AlarmIds;
                AlarmPlugin alarmPlugin = CoreManager.Instance.PluginHost.GetAlarmPlugin();
                if (alarmPlugin != null && alarmPlugin.State != null)
                {
                  for (int i = 0; i < newAlarmIds.Count; i++)
                  {
                    alarmPlugin.State.OperationController.AlarmAcknowledging(this, new AcknowledgingAlarmEventArgs(this) { AlarmId = newAlarmIds[i] });
                  }
                }
              });

      foreach (var command in param.Commands)
      {
        command.Value.Execute();
        if (command.Value.Result.IsCancelled)
        {
          return;
        }
      }

      // AcknowledgeMultipleAlarmCommand is the only command SetDataOnline adds, so First() returns
      // it.
      var ackCommand = param.Commands.First().Value as AcknowledgeMultipleAlarmCommand;
      var alarmIds = param.Extra3 as List<string>;
      AlarmEventArgs args = new AlarmEventArgs(this);
      args.State = param.GetState();
      args.ErrData = param.GetErrorData();

      // Only requested ids now marked acknowledged in the cache are returned. Per-alarm failures
      // are reported through AlarmErrors.
      args.Alarms = this.GetAcknowledgedAlarmDetails(alarmIds);
      args.AlarmErrors = ackCommand.AlarmErrors;

      this.BeginInvokeOnRespondThread(() =>
              {
                if (this.OnAlarmMultipleAcknowledged != null)
                {
                  this.OnAlarmMultipleAcknowledged(this, args);
                }

                // Event "On Alarm Acknowledged" on Plugin Here
                AlarmPlugin alarmPlugin = CoreManager.Instance.PluginHost.GetAlarmPlugin();
                if (alarmPlugin != null && alarmPlugin.State != null && args.Alarms != null)
                {
                  // Each non-null acknowledged alarm produces its own AcknowledgeAlarmEventArgs,
                  // all sharing the batch's state and error data.
                  for (int i = args.Alarms.Count(), j = 0; j < i; j++)
                  {
                    if (args.Alarms.ElementAt(j) != null)
                    {
                      AcknowledgeAlarmEventArgs acknowledgedArgs = new AcknowledgeAlarmEventArgs(this);
                      acknowledgedArgs.State = args.State;
                      acknowledgedArgs.ErrData = args.ErrData;
                      acknowledgedArgs.Alarm = args.Alarms.ElementAt(j);
                      alarmPlugin.State.OperationController.AlarmAcknowledged(this, acknowledgedArgs);
                    }
                  }
                }
              });
    }

    private IEnumerable<AlarmDetailView> GetAcknowledgedAlarmDetails(List<string> alarmIds)
    {
      // Filters the full view by id membership and acknowledged flag.
      return this.GetAlarmDetails().Where(p => alarmIds.Contains(p.Id) && p.IsAcknowledged);
    }
  }
}
