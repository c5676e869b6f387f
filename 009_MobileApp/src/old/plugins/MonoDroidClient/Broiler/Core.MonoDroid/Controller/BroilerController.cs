/*
 * Defines the Broiler plugin's event payload, its persisted settings singleton and a command that
 * refreshes cached key values. BroilerSetting loads its properties from BroilerSettingsTable once,
 * and Update writes back only rows whose stored value changed, raising OnSettingChanged on the
 * respond thread for each. GetKeyvaluesCommand builds a word list from cached key info names and
 * requests values for the BroilerProdCategory location. It then replaces the cached rows for the
 * requested keys with the parsed result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VELSANIA.Core;
using VELSANIA.Plugins.Broiler.Core.Model;
using VELSANIA.Plugins.Broiler.Core.Parser;
using VELSANIA.Core.Database;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Setting;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Broiler.Core.Controller
{
	public class BroilerEventArgs : BaseEventArgs
	{
		public BroilerEventArgs(object userState)
			: base(userState)
		{
		}

		public BroilerDataSet BroilerTableData { get; set; }
	}

	public class BroilerSetting : BaseSetting, IRequestRespond
	{
		public event Action<object, SettingEventArgs> OnSettingChanged;

		public static BroilerSetting Instance
		{
			get { return sInstance; }
		}

		private bool mIsInitialized;
		/// <summary>
		/// Built from CoreManager.Instance.AppDb, so that database must be ready before Instance is
		/// first read.
		/// </summary>
		private static BroilerSetting sInstance = new BroilerSetting(CoreManager.Instance.AppDb.DbAccess);

		[Setting(DefaultValue = "true")]
		public bool ShowAdvancedKeyInfo { get; set; }

		[Setting(DefaultValue = "false")]
		public bool ShowPen { get; set; }

		public BroilerSetting(BaseSQLiteDbAccess dbAccess) : base(dbAccess)
		{
		}

		/// <summary>
		/// Runs only once per instance. The helper must be initialized and the properties set up
		/// before FillData copies the stored rows into them.
		/// </summary>
		public void Initialize()
		{
			if (this.mIsInitialized) return;
			this.mIsInitialized = true;

			this.SettingAttributeHelper = new SettingAttributeHelper();
			this.SettingAttributeHelper.Initialize(this);

			this.InitializeProperties<BroilerSettingsTable, BroilerSettingType>();

			var result = this.mDbAccess.GetAllItems<BroilerSettingsTable>();
			this.SettingAttributeHelper.FillData(result);
		}

		public void Update()
		{
			var result = this.SettingAttributeHelper.GenerateData<BroilerSettingsTable, BroilerSettingType>();
			foreach (var item in result)
			{
				// A row is written only if it already exists in the database and its value
				// differs; missing rows are skipped, and unchanged rows raise no event.
				var newItem = this.mDbAccess.Find<BroilerSettingsTable>(item.Id);
				if (newItem != null && newItem.Value != item.Value)
				{
					this.mDbAccess.Update(item);
					// UserState carries the BroilerSettingType, whose name becomes the changed
					// setting's key in the event.
					var arg = new SettingEventArgs(this, ((BroilerSettingType)item.UserState).ToString());
					this.BeginInvokeOnRespondThread(() =>
					{
						if (this.OnSettingChanged != null) this.OnSettingChanged(this, arg);
					});
				}
			}
		}

		/// <summary>
		/// Restores the values given in the Setting attributes and persists them; only settings
		/// that actually differed fire OnSettingChanged.
		/// </summary>
		public void Reset()
		{
			this.ShowAdvancedKeyInfo = true;
			this.ShowPen = false;
			this.Update();
		}
	}

	public class GetKeyvaluesCommand : APICommand, IRequestRespond
	{
		public GetKeyvaluesCommand(string[] keyInfosKeys)
		{
			this.mKeyInfosKeys = keyInfosKeys;
			this.APIName = "GetKeyvalues";
		}

		protected override object APICall()
		{
			var keyInfos = new List<KeyInfosCacheTable>();
			foreach (var keyInfoKey in this.mKeyInfosKeys)
			{
				var keyInfo = CoreManager.Instance.ServerDb.DbAccess.Find<KeyInfosCacheTable>(k => k.Id == keyInfoKey);
				keyInfos.Add(keyInfo);
			}

			//get from keysInfo
			var str = new StringBuilder();
			foreach (var item in keyInfos)
			{
				if (str.Length != 0) str.Append(' ');
				str.Append(item.Name);
			}

			// Names are joined with spaces and split again so multi-word names become separate
			// keys, then duplicates are dropped: the names "A B" and "B C" give A, B, C.
			var separatedKeyInfos = str.ToString().Split(' ').Distinct().ToArray();
			var locGuids = new[] { "BroilerProdCategory" };
			return LocationsKvEntity.Instance.GetKeyvalues(locGuids, separatedKeyInfos, null, this, this.HandleOnCompleted);
		}

		protected override void ParseResult()
		{
			var keyValues = BroilerDataParser.Instance.ParseKeyValues(this.Result.Value);

			var wheres = new List<WhereCondition>();
			foreach (var item in this.mKeyInfosKeys)
			{
				var where = new WhereCondition();
				where.AddWhere(MembersOf<BroilerKeyValuesCacheTable>.GetName(b => b.KeyInfo), WhereCondition.TypeExpression.Equal, item);
				wheres.Add(where);
			}

			// Old cached rows for every requested key are deleted before the parsed rows are
			// saved. This keeps the fresh rows from being removed and leaves no stale entries for
			// those keys.
			CoreManager.Instance.ServerDb.DbAccess.MultipleDelete<BroilerKeyValuesCacheTable>(wheres);
			CoreManager.Instance.ServerDb.DbAccess.SaveItems(keyValues);
		}

		private string[] mKeyInfosKeys;
	}
}
