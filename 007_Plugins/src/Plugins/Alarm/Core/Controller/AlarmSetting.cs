/*
 * Persists the two alarm timestamps as key/value rows in AlarmSettingsTable in the app database.
 * Initialize must run before Update: it builds the attribute helper from the Setting-marked
 * properties, prepares the rows and loads stored values into the properties. Update writes back
 * only changed rows and raises OnSettingChanged on the respond thread for each one.
 */
namespace VELSANIA.Plugins.Alarm.Core.Controller
{
  using System;
  using global::Common.Util;
  using VELSANIA.Core;
  using VELSANIA.Core.Database;
  using VELSANIA.Core.Helpers;
  using VELSANIA.Core.Main.Setting;
  using VELSANIA.Plugins.Alarm.Core.Model;

  public class AlarmSetting : BaseSetting, IRequestRespond
  {
    public event Action<object, SettingEventArgs> OnSettingChanged;

    [Setting(DefaultValue = "")]
    public string LastAlarmTimestamp { get; set; }

    [Setting(DefaultValue = "")]
    public string LastUpdatedAlarmTimestamp { get; set; }

    public AlarmSetting(BaseSQLiteDbAccess dbAccess)
      : base(dbAccess)
    {
    }

    public void Initialize()
    {
      this.SettingAttributeHelper = new SettingAttributeHelper();
      this.SettingAttributeHelper.Initialize(this);

      this.InitializeProperties<AlarmSettingsTable, AlarmSettingType>();

      var dbSettings = this.mDbAccess.GetAllItems<AlarmSettingsTable>();
      this.SettingAttributeHelper.FillData(dbSettings);
    }

    public void Update()
    {
      try
      {
        var modelFromProps = this.SettingAttributeHelper.GenerateData<AlarmSettingsTable, AlarmSettingType>();
        foreach (var setting in modelFromProps)
        {
          var dbSettings = this.mDbAccess.Find<AlarmSettingsTable>(setting.Id);
          // Rows absent from the database are skipped, not inserted, and unchanged values raise no
          // event.
          if (dbSettings != null && dbSettings.Value != setting.Value)
          {
            this.mDbAccess.Update(setting);
            // UserState holds the AlarmSettingType, and its name identifies the changed setting in
            // the event.
            SettingEventArgs arg = new SettingEventArgs(this, ((AlarmSettingType)setting.UserState).ToString());

            // Everytime the settings changes, the client app would be notified
            this.BeginInvokeOnRespondThread(() =>
            {
              if (this.OnSettingChanged != null)
              {
                this.OnSettingChanged(this, arg);
              }
            });
          }
        }
      }
      catch (OutOfMemoryException g)
      {
        D.LogW("Out of memory: " + g.ToString());
      }
    }

    /// <summary>
    /// After Reset, GetLastAlarmGenerationTime falls back to the current time.
    /// </summary>
    public void Reset()
    {
      this.LastAlarmTimestamp = string.Empty;
      this.LastUpdatedAlarmTimestamp = string.Empty;
      this.Update();
    }

  }
}
