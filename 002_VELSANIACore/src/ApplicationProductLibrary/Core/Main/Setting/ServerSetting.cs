/*
 * Holds server session and user details as typed properties stored in a SQLite key/value table,
 * with the same lifecycle as the application settings. Initialize aligns the rows with the
 * properties and loads them through the helper. Update writes changed rows and raises
 * OnSettingChanged on the respond thread, and Reset restores values and persists them. Every
 * attributed property name must match a ServerSettingType member, because row building parses
 * names into that enum.
 */
using Common.Util;
using VELSANIA.Core.Database;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Setting.Model;
using System;
using System.Reflection;

namespace VELSANIA.Core.Main.Setting
{
public class ServerSetting : BaseSetting, IRequestRespond
{
	/// <summary>
	/// ServerSettingType에 대한 key,value 테이블이 있습니다.
	/// key는 각 속성 이름과 동일하며, value는 문자열로 변환되어 있습니다.
	/// bool 타입의  경우 True/False로 표기되며, int는 string으로 변환되어 필드에 들어갑니다.
	/// </summary>
	#region Self.GeneratedProperties
	[Setting(DefaultValue = "1")]	
	public string DBVersion{ get; set; }

	[Setting(DefaultValue = "")]	
	public string ServerId{ get; set; }

	[Setting(DefaultValue = "")]	
	public string ServerName{ get; set; }

	[Setting(DefaultValue = "1")]	
	public Int32 MajorAPIVersion{ get; set; }

	[Setting(DefaultValue = "0")]	
	public Int32 MinorAPIVersion{ get; set; }

	[Setting(DefaultValue = "false")]	
	public Boolean ReadOnly{ get; set; }

	[Setting(DefaultValue = "false")]	
	public Boolean IsCompressed{ get; set; }

	[Setting(DefaultValue = "")]	
	public string UserId{ get; set; }

	[Setting(DefaultValue = "")]	
	public string UserName{ get; set; }

	[Setting(DefaultValue = "")]	
	public string Culture{ get; set; }

	[Setting(DefaultValue = "")]	
	public string UnitSystem{ get; set; }

	[Setting(DefaultValue = "1.0")]	
	public string ServerVersion{ get; set; }

	[Setting(DefaultValue = "")]	
	public string ServerOffSet{ get; set; }

	[Setting(DefaultValue = "")]	
	public string ServerTimeZoneName{ get; set; }

	[Setting(DefaultValue = "NA")]	
	public string MainUnitVersion{ get; set; }

	[Setting(DefaultValue = "")]	
	public string ChangeLogSummarySortedColumnKey{ get; set; }

	[Setting(DefaultValue = "1")]	
	public Int32 ChangeLogSummarySortDirection{ get; set; }

	[Setting(DefaultValue = "false")]	
	public Boolean IsCultureChanged{ get; set; }

	[Setting(DefaultValue = "")]	
	public string PushRegistrationToken{ get; set; }

	[Setting(DefaultValue = "")]	
	public string PushLastMessage{ get; set; }

    [Setting(DefaultValue = "")]
    public string UserType { get; set; }
	#endregion

	public ServerSetting(BaseSQLiteDbAccess dbAccess):base(dbAccess)
	{
	}
	/// <summary>
	/// Raised for each setting whose stored text Update changed; ChangedSetting holds the
	/// ServerSettingType name.
	/// </summary>
	public event Action<object, SettingEventArgs> OnSettingChanged;

	public void Initialize()
	{
		SettingAttributeHelper = new SettingAttributeHelper();
		// Creates the helper that Update relies on, so Initialize must run before Update or Reset.
		SettingAttributeHelper.Initialize(this);

		//속성 갯수가 달라지는 경우, key,value테이블을 update시켜줌. 
		InitializeProperties<ServerSettingsTable, ServerSettingType>();

		//소스에 정의된 디폴트 값보다, db저장된 key,value 테이블 값을 속성에 바인딩함. 
        var allItems = mDbAccess.GetAllItems<ServerSettingsTable>();
		// Loading after the sync means every row key has a property. Each row's Id is recorded in
		// KeyIdMap for later row building.
		SettingAttributeHelper.FillData(allItems);
	}

	/*
		속성값의 변경 가능 타입은 string, bool, int, datetime임. 이 내용은 key,value 테이블에 들어가는 
		형식을 정의한만큼 아래 IfType을 추가해야 함. 
	 */
	public void Update()
	{
		var tableItems = SettingAttributeHelper.GenerateData<ServerSettingsTable, ServerSettingType>();
		
		foreach (var item in tableItems)
		{
            var exist = mDbAccess.Find<ServerSettingsTable>(item.Id);
			// Rows not yet in the table, and rows with equal text, are skipped, so only real
			// changes are written and announced.
			if (exist != null && exist.Value != item.Value)
			{
                mDbAccess.InsertOrReplace(item);
                //이벤트 발생.

                SettingEventArgs asyncArg = new SettingEventArgs(this, ((ServerSettingType)item.UserState).ToString());
                // The handler call is queued to the respond thread; the event field is read when
                // the queued action runs.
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
    /// Reads the DBVersion attribute's DefaultValue (1 here), not the stored value, so it works
    /// without an instance.
    /// </summary>
    public static int GetDBVersion()
    {
        int ver = -1;
        PropertyInfo pi = typeof(ServerSetting).GetProperty("DBVersion");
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
    /// Sets every property except DBVersion and persists the differences. IsCultureChanged becomes
    /// true rather than its default false, so a stored "False" row changes and raises
    /// OnSettingChanged.
    /// </summary>
    public void Reset()
    {
        ServerId = string.Empty;
        ServerName = string.Empty;
        MajorAPIVersion = 1;
        MinorAPIVersion = 0;
        ReadOnly = false;
        IsCompressed = false;
        UserId = string.Empty;
        UserName = string.Empty;
        Culture = string.Empty;
        UnitSystem = string.Empty;
        ServerVersion = "1.0";
        ServerOffSet = string.Empty;
        ServerTimeZoneName = string.Empty;
        MainUnitVersion = "NA";
        ChangeLogSummarySortedColumnKey = string.Empty;
        ChangeLogSummarySortDirection = 1;
        PushRegistrationToken = string.Empty;
        PushLastMessage = string.Empty;

        ReadOnly = false;
        IsCultureChanged = true;
        Update();
    }
}

}
