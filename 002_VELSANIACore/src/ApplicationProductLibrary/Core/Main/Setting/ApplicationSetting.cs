/*
 * Holds the application's saved preferences as typed properties backed by a SQLite key/value
 * table, with one row per property that carries a Setting attribute. Initialize must run first. It
 * binds the helper to this object, aligns the table's rows with the declared properties, then
 * loads stored values over the defaults and records each row's Id. Callers change properties in
 * memory and call Update, which writes the rows that changed. Reset and UIReset restore groups of
 * properties and persist them the same way.
 */
using System;
using System.Reflection;
using Common.System;
using VELSANIA.Core.Database;
using VELSANIA.Core.Main.Setting.Model;
using Common.Util;
using Common.Helper;
using VELSANIA.Core.Helpers;

namespace VELSANIA.Core.Main.Setting
{
public class ApplicationSetting : BaseSetting, IRequestRespond
{
	/// <summary>
	/// ApplicationSettingType에 대한 key,value 테이블이 있습니다.
	/// key는 각 속성 이름과 동일하며, value는 문자열로 변환되어 있습니다.
	/// bool 타입의  경우 True/False로 표기되며, int는 string으로 변환되어 필드에 들어갑니다.
	/// </summary>
	#region Self.GeneratedProperties
	[Setting(DefaultValue = "3")]	
	public string DBVersion{ get; set; }

	[Setting(DefaultValue = "")]	
	public string SavedServerUri{ get; set; }

	[Setting(DefaultValue = "")]	
	public string SavedUser{ get; set; }

	/// <summary>
	/// The helper encrypts this value with DataCipher when building rows and decrypts it when
	/// loading rows back into the property.
	/// </summary>
	[Setting(DefaultValue = "", NeedTextEncryption = true)]	
	public string SavedPassword{ get; set; }

	[Setting(DefaultValue = "-1")]	
	public int SelectedServerProfileId{ get; set; }

	[Setting(DefaultValue = "false")]	
	public bool IsLoggedIn{ get; set; }

	[Setting(DefaultValue = "true")]	
	public bool NeedPromptToc{ get; set; }

	[Setting(DefaultValue = "")]	
	public string SelectedLocale{ get; set; }

	[Setting(DefaultValue = "-1")]	
	public int PrevSelectedServerProfileId{ get; set; }

	[Setting(DefaultValue = "")]	
	public string PrevServerUri{ get; set; }

	[Setting(DefaultValue = "")]	
	public string PrevUser{ get; set; }

	/// <summary>
	/// GetDefault picks the product-specific 600000 when the company and product constants select
	/// that attribute, and otherwise DefaultValue 180000. Both are milliseconds: 10 and 3 minutes,
	/// as Reset's comments show.
	/// </summary>
	[Setting(DefaultValue = "180000", BDPigDefaultValue = "600000")]	
	public int RefreshRateInterval{ get; set; }

	[Setting(DefaultValue = "300000")]	
	public int DataExpiredInterval{ get; set; }

	[Setting(DefaultValue = "")]	
	public string AlarmNotificationSound{ get; set; }

	[Setting(DefaultValue = "10000", BDPigDefaultValue = "10000")]	
	public int PingInterval{ get; set; }

	[Setting(DefaultValue = "20000")]	
	public int PingResponseTimeOut{ get; set; }

	[Setting(DefaultValue = "120000")]	
	public int ResponseTimeOut{ get; set; }

	[Setting(DefaultValue = "-1")]	
	public int AutoLogoutRate{ get; set; }

	[Setting(DefaultValue = "1000")]	
	public int RequestPageLimit{ get; set; }

	[Setting(DefaultValue = "")]	
	public string DeviceId{ get; set; }

	#endregion

	public ApplicationSetting(BaseSQLiteDbAccess dbAccess):base(dbAccess)
	{
	}
	/// <summary>
	/// Raised once for each setting whose stored text Update changed; the args carry this object
	/// and the setting's enum name.
	/// </summary>
	public event Action<object, SettingEventArgs> OnSettingChanged;

	public void Initialize()
	{
		// Update and Reset depend on the helper created here and on the row Ids it records, so
		// Initialize must precede them.
		SettingAttributeHelper = new SettingAttributeHelper();
		SettingAttributeHelper.Initialize(this);

		//속성 갯수가 달라지는 경우, key,value테이블을 update시켜줌. 
		InitializeProperties<ApplicationSettingsTable, ApplicationSettingType>();

		//소스에 정의된 디폴트 값보다, db저장된 key,value 테이블 값을 속성에 바인딩함. 
		var allItems = mDbAccess.GetAllItems<ApplicationSettingsTable>();
		// Runs after the sync so every row key has a matching property. FillData also fills
		// KeyIdMap with row Ids, which GenerateData needs later.
		SettingAttributeHelper.FillData(allItems);
	}
	/*
		속성값의 변경 가능 타입은 string, bool, int, datetime임. 이 내용은 key,value 테이블에 들어가는 
		형식을 정의한만큼 아래 IfType을 추가해야 함. 
	 */
	public void Update()
	{
		// Builds one row per attributed property from current values. For example,
		// RefreshRateInterval 600000 becomes "600000" and IsLoggedIn true becomes "True".
		var tableItems = SettingAttributeHelper.GenerateData<ApplicationSettingsTable, ApplicationSettingType>();
		foreach (var item in tableItems)
		{
			var exist = mDbAccess.Find<ApplicationSettingsTable>(item.Id);
			// Only rows already in the table whose text differs are written. Unchanged or missing
			// rows are skipped, so an Update with no changes raises no events.
			if (exist != null && exist.Value != item.Value)
			{
                mDbAccess.InsertOrReplace(item);
                //이벤트 발생.
                SettingEventArgs asyncArg = new SettingEventArgs(this, ((ApplicationSettingType)item.UserState).ToString());
                // The handler call is queued to the respond thread, and the event field is read
                // when the queued action runs.
                this.BeginInvokeOnRespondThread(() =>
                {
                    if (OnSettingChanged != null)
                    {
                        OnSettingChanged(this, asyncArg);
                    }
                });
			}
		}
	}
    #region Save whole of app setting patch
    /// <summary>
    /// Returns the version fixed in the attribute's DefaultValue (3 here), not the stored value, so
    /// it needs no instance or database.
    /// </summary>
    public static int GetDBVersion()
    {
        int ver = -1;
        PropertyInfo pi = typeof(ApplicationSetting).GetProperty("DBVersion");
        D.Assert(pi != null);
        object[] listAttributes = pi.GetCustomAttributes(true);
        D.Assert(listAttributes.Length != 0 && listAttributes[0] is SettingAttribute);
        string strVer = ((SettingAttribute)listAttributes[0]).DefaultValue;
        int.TryParse(strVer, out ver);
        D.Assert(ver != -1);
        return ver;
    }
    #endregion
    /// <summary>
    /// DBVersion, PrevSelectedServerProfileId and DeviceId keep their current values. Everything
    /// else here is reassigned and then persisted by Update.
    /// </summary>
    public void Reset()
    {
        SavedServerUri = String.Empty;
        SavedUser = String.Empty;
        SavedPassword = String.Empty;
        SelectedServerProfileId = -1;
        IsLoggedIn = false;
        NeedPromptToc = true;
        SelectedLocale = "en"; 
        PrevServerUri = String.Empty;
        PrevUser = String.Empty;
        DataExpiredInterval = 300000;//5분 
        AlarmNotificationSound = String.Empty;
        PingResponseTimeOut = 20000;//20sec
        ResponseTimeOut = 120000; //2 min
        AutoLogoutRate = -1;

        // Only RefreshRateInterval depends on the app type, matching the product-specific
        // attribute value above.
        if (CoreManager.Instance.IsBDPigApp())
        {
            PingInterval = 10000;	//10sec
            RefreshRateInterval = 600000;	//10분
        }
        else
        {
            PingInterval = 10000;//10sec
            RefreshRateInterval = 180000;	//3분
        }
        AutoLogoutRate = -1;
        RequestPageLimit = 1000;
        Update();
    }
    /// <summary>
    /// 정책 설정할때의 Ui 초기화.
    /// </summary>
    public void UIReset()
    {
        // Leaves login, locale and server fields untouched.
        AlarmNotificationSound = String.Empty;

        if (CoreManager.Instance.IsBDPigApp())
        {
            PingInterval = 10000;	//10sec
            RefreshRateInterval = 600000;	//10분
        }
        else
        {
            PingInterval = 10000;//10sec
            RefreshRateInterval = 180000;	//3분
        }
        ResponseTimeOut = 120000;
        PingResponseTimeOut = 20000;
        AutoLogoutRate = -1;
        RequestPageLimit = 1000;
        Update();
    }
}
}
