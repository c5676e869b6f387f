using System;
using VELSANIA.Core.Database;
using VELSANIA.Core.Main.Setting;
using VELSANIA.Plugins.Survey.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Controller
{
    public class SurveySetting : BaseSetting
    {
        [Setting(DefaultValue = "false")]
        public bool ShowPen { get; set; }

        [Setting(DefaultValue = "")]
        public DateTimeOffset LastUpdatedSurveySummaryTimestamp { get; set; }

        [Setting(DefaultValue = "")]
        public DateTimeOffset LastUpdatedSurveyDetailTimestamp { get; set; }

        public SurveySetting(BaseSQLiteDbAccess dbAccess) : base(dbAccess)
        {
        }

        public void Initialize()
        {
            this.SettingAttributeHelper = new SettingAttributeHelper();
            this.SettingAttributeHelper.Initialize(this);

            this.InitializeProperties<SurveySettingsTable, SurveySettingType>();

            var result = this.mDbAccess.GetAllItems<SurveySettingsTable>();
            this.SettingAttributeHelper.FillData(result);
        }

        public void Update()
        {
            var result = this.SettingAttributeHelper.GenerateData<SurveySettingsTable, SurveySettingType>();
            foreach (var item in result)
            {
                var newItem = this.mDbAccess.Find<SurveySettingsTable>(item.Id);
                if (newItem != null && newItem.Value != item.Value)
                {
                    this.mDbAccess.Update(item);
                }
            }
        }
    }
}
