/*
 * Holds the history screen's persisted choices as integer, date and bool properties backed by
 * HistorySettingsTable rows. Initialize must run first because it creates the attribute helper
 * that Update later uses, then loads the stored rows into the properties. Update writes changes
 * back, and Reset restores app-dependent defaults and then saves them through Update.
 */
using VELSANIA.Core;
using VELSANIA.Core.Database;
using VELSANIA.Core.Main.Setting;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.History.Core.Model;
using System;

namespace VELSANIA.Plugins.History.Core.Controller
{
	public class HistorySetting : BaseSetting
	{
		[SettingAttribute(DefaultValue = "0")]
		public int HistoryMode { get; set; }
		[SettingAttribute(DefaultValue = "0")]
		public int HistoryType { get; set; }
		[SettingAttribute(DefaultValue = "-1")]
		public int BatchDaysBack { get; set; }
		[SettingAttribute(DefaultValue = "-1")]
		public int BatchDayNumber { get; set; }

		[SettingAttribute(DefaultValue = "")]
		public DateTime DateCustomFrom { get; set; }
		[SettingAttribute(DefaultValue = "")]
		public DateTime DateCustomTo { get; set; }
		[SettingAttribute(DefaultValue = "false")]
		public bool ShowPen { get; set; }

		public HistorySetting(BaseSQLiteDbAccess dbAccess) :
			base(dbAccess)
		{
		}

		/// <summary>
		/// The helper is built and bound to this object before properties are prepared, and stored
		/// rows are read last so that they override the defaults.
		/// </summary>
		public void Initialize()
		{
			SettingAttributeHelper = new SettingAttributeHelper();
			SettingAttributeHelper.Initialize(this);
			InitializeProperties<HistorySettingsTable, HistorySettingType>();

			var obj = mDbAccess.GetAllItems<HistorySettingsTable>();
			SettingAttributeHelper.FillData(obj);
		}

		public void Update()
		{
			var obj = SettingAttributeHelper.GenerateData<HistorySettingsTable, HistorySettingType>();
			// Only rows that already exist and whose value differs are written. A generated row
			// with no stored match is skipped rather than inserted.
			foreach (var objItem in obj)
			{
				var historySettings = mDbAccess.Find<HistorySettingsTable>(objItem.Id);
				if (historySettings != null && historySettings.Value != objItem.Value)
				{
					mDbAccess.Update(objItem);
				}
			}
		}

		public void Reset()
		{
			// The BDPig app defaults to date mode and every other app to batch mode. The value is
			// stored as its enum's integer, either 1 or 0.
			if (CoreManager.Instance.IsBDPigApp())
			{
				HistoryMode = (int)VELSANIA.Plugins.History.Core.Controller.HistoryMode.Date;
			}
			else
			{
				HistoryMode = (int)VELSANIA.Plugins.History.Core.Controller.HistoryMode.Batch;
			}

			// Reset uses one day back, although the attribute default for this property is -1.
			BatchDaysBack = 1;
			BatchDayNumber = -1;
			DateCustomFrom = DateTime.MinValue;
			DateCustomTo = DateTime.MinValue;
			ShowPen = false;

			Update();
		}
	}
}
