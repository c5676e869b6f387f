/*
 * Shared base for setting classes. It holds the database access, the reflection helper and a map
 * from setting names to row Ids. It also either seeds a setting table or reconciles it with the
 * declared properties.
 */
using System.Collections.Generic;
using Common.System;
using VELSANIA.Core.Database;
using VELSANIA.Core.Main.Setting.Model;

namespace VELSANIA.Core.Main.Setting
{
public class BaseSetting
{
    protected BaseSQLiteDbAccess mDbAccess;
    protected SettingAttributeHelper SettingAttributeHelper { get; set; }
    /// <summary>
    /// FillData fills this map, and GenerateData looks up every attributed property in it, so a key
    /// missing from it throws.
    /// </summary>
    internal IDictionary<string, int> KeyIdMap = new Dictionary<string, int>();

    /// <summary>
    /// Constructor
    /// </summary>
    public BaseSetting(BaseSQLiteDbAccess dbAccess) 
    {
    	mDbAccess = dbAccess;
	}
	
	protected void InitializeProperties<T1, T2>() where T1 : IDbTable, ISettings, new()
	{
		//속성 갯수가 달라지는 경우, key,value테이블을 update시켜줌. 
		var ct = mDbAccess.GetItemsCount<T1>();
		// An empty table gets full defaults for the company and product constants. Otherwise rows
		// for newly declared properties are added and rows for removed ones are deleted.
		if (ct > 0)
		{
			var tableItems = mDbAccess.GetAllItems<T1>();
			IEnumerable<T1> addedItems;//table에는 없는데 속성에는 존재.
			IEnumerable<T1> deletedItems;//table에는 있는데 속성에 없는것.

			SettingAttributeHelper.Compare(tableItems, out addedItems, out deletedItems);
			mDbAccess.SaveItems(addedItems, true);
			mDbAccess.MultipleDelete<T1>(deletedItems);
		}
		else
		{
			var datas = SettingAttributeHelper.GetDefault<T1, T2>(AppConstants.COMPANY, AppConstants.PRODUCT_TYPE);
			mDbAccess.SaveItems(datas, true);
		}
	}
}
}
