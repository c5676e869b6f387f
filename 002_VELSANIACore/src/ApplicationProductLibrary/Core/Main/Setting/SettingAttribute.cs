/*
 * Declares per-property setting metadata and a reflection helper that converts between a setting
 * object's typed properties and its key/value rows. GetDefault builds the initial rows. Compare
 * finds rows to add or delete when the declared properties change. FillData loads row text into
 * properties and records row Ids, and GenerateData turns current values back into rows carrying
 * those Ids. String properties flagged for encryption pass through DataCipher in both directions,
 * while bool, int, DateTime and DateTimeOffset are converted by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common.System;
using VELSANIA.Core.Database;
using VELSANIA.Core.Main.Setting.Model;
using Common.Util;
using Common.Helper;

namespace VELSANIA.Core.Main.Setting
{
/// <summary>
/// Several attributes are allowed on a member, but each helper method here reads only the first
/// custom attribute of a property.
/// </summary>
[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
public class SettingAttribute : Attribute
{
	public SettingAttribute()
	{
	}
    /// <summary>
    /// Company- and product-specific defaults. GetDefault uses the one selected by the given
    /// company and product, and falls back to DefaultValue when that one is null.
    /// </summary>
    public string BDPigDefaultValue { get; set; }
    public string BDPoultryDefaultValue { get; set; }
    public string BDLayerDefaultValue { get; set; }
    public string MELVORIOPoultryDefaultValue { get; set; }
    public string DefaultValue { get; set; }
	/// <summary>
	/// Honored only on string properties; GetDefault, FillData and GenerateData check it only
	/// inside their string branches.
	/// </summary>
	public bool NeedTextEncryption { get; set; }
}

public class SettingAttributeHelper
{
	/// <summary>
	/// Set by Initialize. All reflection here uses the parent's runtime type, so the concrete
	/// subclass's properties are found.
	/// </summary>
	public BaseSetting Parent { get; private set; }
	private Type ParentType { get { return Parent.GetType(); } }

	public void Initialize(BaseSetting parent)
	{
		Parent = parent;
	}

	/// <summary>
	/// Each row's KeyField must name a public property of the parent, otherwise GetProperty returns
	/// null and the type check throws. InitializeProperties removes such rows before Initialize
	/// calls this method.
	/// </summary>
	public void FillData<T>(IEnumerable<T> tableItems) where T : IDbTable, ISettings
	{
		foreach (T s in tableItems)
		{
			PropertyInfo pi = ParentType.GetProperty(s.KeyField);
			object objValue = null;

			//IsLoggedIn, RequestPageLimit 등등의 값의 타입으로 분기.
			if (pi.PropertyType == typeof(String))
			{
				// A string property needs a Setting attribute as its first attribute. Encrypted
				// values are decrypted, and others are copied as they are.
				object[] listAttributes = pi.GetCustomAttributes(true);
				if (listAttributes.Length != 0 && listAttributes[0] is SettingAttribute)
				{
					SettingAttribute atb = listAttributes[0] as SettingAttribute;
					if (atb.NeedTextEncryption == true)
					{
                        objValue = DataCipher.DecryptText(s.Value);
					}
					else
					{
						objValue = s.Value;
					}
				}
				else
				{
					D.Assert(false);
				}

			}
			else if (pi.PropertyType == typeof(Boolean))
				objValue = bool.Parse(s.Value);
			else if (pi.PropertyType == typeof(Int32))
				objValue = int.Parse(s.Value);
            else if (pi.PropertyType == typeof(DateTime))
            {
                // Empty text yields null; otherwise the out value from the web-access format
                // parser is used.
                objValue = null;
                if (string.IsNullOrEmpty(s.Value) == false)
                {
                    DateTime lastEst;
                    DateTimeHelper.TryParseFromWebAccessFormat(s.Value, out lastEst);
                    objValue = lastEst;
                }
            }
            else if (pi.PropertyType == typeof(DateTimeOffset))
            {
                objValue = null;
                if (string.IsNullOrEmpty(s.Value) == false)
                {
                    //parsing without converting to user timezone
                    DateTimeOffset lastEst = new DateTimeOffset();
                    DateTimeHelper.TryParseFromWebAccessFormat(s.Value, out lastEst);
                    objValue = lastEst;
                }
            }
			else
			{
				D.Assert(false);
			}
			// The value is assigned through the first property with exactly this name. The row Id
			// is then stored so GenerateData can produce rows that replace this one.
			ParentType.GetProperties().First(p => p.Name == s.KeyField).SetValue(Parent, objValue, null);
			Parent.KeyIdMap[s.KeyField] = s.Id.Value;
		}
	}

	/// <summary>
	/// Builds one default row per property whose first attribute is a Setting attribute. Rows get
	/// no Id, and the value text is chosen by company and product.
	/// </summary>
	public IEnumerable<T1> GetDefault<T1, T2>(ApplicationInfo.AppCompanyType companyType, ApplicationInfo.AppProductType productType)
																where T1 : IDbTable, ISettings, new()
	{
		IList<T1> addObjects = new List<T1>();

		PropertyInfo[] propertyInfos = ParentType.GetProperties();
		foreach (PropertyInfo pi in propertyInfos)
		{
			object[] listAttributes = pi.GetCustomAttributes(true);
			if (listAttributes.Length != 0 && listAttributes[0] is SettingAttribute)
			{
				SettingAttribute atb = listAttributes[0] as SettingAttribute;
				
                string defaultValue = null;
                // Example: RefreshRateInterval declares 600000 for one company and product pair
                // and 180000 as DefaultValue. That pair gets 600000, while any other pair finds a
                // null specific value and falls back to 180000.
                if (companyType == ApplicationInfo.AppCompanyType.BD)
                {
                    if (productType == ApplicationInfo.AppProductType.Pig)
                    {
                        defaultValue = atb.BDPigDefaultValue;
                    }
                    else if (productType == ApplicationInfo.AppProductType.Poultry)
                    {
                        defaultValue = atb.BDPoultryDefaultValue;
                    }
                    else if (productType == ApplicationInfo.AppProductType.Layer)
                    {
                        defaultValue = atb.BDLayerDefaultValue;
                    }
                }
                else if (companyType == ApplicationInfo.AppCompanyType.MELVORIO)
                {
                    defaultValue = atb.MELVORIOPoultryDefaultValue;
                }

                if (defaultValue == null)
                    defaultValue = atb.DefaultValue;


                // Encryption applies only when the flag is set and the property is a string, so
                // stored defaults match what FillData decrypts.
                if(atb.NeedTextEncryption == true && pi.PropertyType == typeof(String))
                {
                    defaultValue = DataCipher.EncryptText(defaultValue);
                }
			
                // Enum.Parse ignores case but throws if T2 has no member matching the property
                // name.
                addObjects.Add(new T1
				{
					KeyField = pi.Name,
					Value = defaultValue,
					UserState = Enum.Parse(typeof(T2), pi.Name, true),
				});
			}
		}
		return addObjects;
	}
	#region Class SettingItemComparer
	/// <summary>
	/// Equality uses KeyField alone, and every hash is 0, so Except decides membership by Equals;
	/// Value and Id are ignored.
	/// </summary>
	public class SettingItemComparer<T> : IEqualityComparer<T> where T : IDbTable, ISettings
	{
		public bool Equals(T c1, T c2)
		{
            return c1.KeyField == c2.KeyField;
		}

		public int GetHashCode(T c)
		{
			return 0;
		}
	}
	#endregion
	/// <summary>
	/// Example: properties A, B, C against rows A, B, D give added C and deleted D. Both results
	/// are deferred queries, evaluated when the caller enumerates them. Candidate rows carry the
	/// first attribute's DefaultValue unchanged, and any property with a custom attribute counts.
	/// </summary>
	public void Compare<T>
		(IEnumerable<T> tableItems, out IEnumerable<T> addedItems, out IEnumerable<T> deletedItems)
		where T : IDbTable, ISettings, new()
	{
		var t = from i in ParentType.GetProperties()
				where i.GetCustomAttributes(true).Length != 0
				select new T { KeyField = i.Name, Value = ((SettingAttribute)i.GetCustomAttributes(true)[0]).DefaultValue };
		var attrItems = t.ToArray();
        addedItems = attrItems.Except(tableItems, new SettingItemComparer<T>());
		deletedItems = tableItems.Except(attrItems, new SettingItemComparer<T>());
	}

	/// <summary>
	/// Produces the full row set for Update, one row per attributed property. Ids come from
	/// KeyIdMap, so a property whose row FillData never loaded throws KeyNotFoundException.
	/// </summary>
	public IEnumerable<T1> GenerateData<T1, T2>()
								where T1 : IDbTable, ISettings, new()
	{
		List<T1> addObjects = new List<T1>();

		PropertyInfo[] propertyInfos = ParentType.GetProperties();
		foreach (PropertyInfo pi in propertyInfos)
		{
			object[] listAttributes = pi.GetCustomAttributes(true);
			if (listAttributes.Length != 0 && listAttributes[0] is SettingAttribute)
			{
				object defaultValueInTable = null;
				// Conversions mirror FillData: true becomes "True" for bool.Parse, 1000 becomes
				// "1000" for int.Parse, and dates use the same web-access format helper.
				object valueInUi = pi.GetValue(Parent, null);
				if (pi.PropertyType == typeof(String))
				{
					if (listAttributes.Length != 0 && listAttributes[0] is SettingAttribute)
					{
						SettingAttribute atb = listAttributes[0] as SettingAttribute;
						if (atb.NeedTextEncryption == true)
						{
							defaultValueInTable = DataCipher.EncryptText(valueInUi as string);
						}
						else
						{
							defaultValueInTable = valueInUi;
						}

					}
					else
					{
						D.Assert(false);
					}
				}
				else if (pi.PropertyType == typeof(Boolean))
					defaultValueInTable = (((bool)valueInUi == true) ? Boolean.TrueString : Boolean.FalseString);
				else if (pi.PropertyType == typeof(Int32))
					defaultValueInTable = string.Format("{0}", (int)valueInUi);
                else if (pi.PropertyType == typeof(DateTime))
                {
                    defaultValueInTable = DateTimeHelper.ParseToWebAccessFormat((DateTime)valueInUi);
                }
                else if (pi.PropertyType == typeof(DateTimeOffset))
                {
                    defaultValueInTable = DateTimeHelper.ParseToWebAccessFormat((DateTimeOffset)valueInUi);
                }
                else
                {
                    // Any other property type is stored as empty text.
                    defaultValueInTable = String.Empty;
                }
			
				// The cast to string needs every branch to produce a string or null.
				addObjects.Add(new T1
				{
					KeyField = pi.Name,
					Value = (string)defaultValueInTable,
					UserState = Enum.Parse(typeof(T2), pi.Name, true),
					Id = Parent.KeyIdMap[pi.Name]
				});
			}
		}
		return addObjects;
	}
	/// <summary>
	/// 서버 설정을 로컬 설정에 넣음. 이때 타입을 변환함. 
	/// </summary>
	/// <typeparam name="T1"></typeparam>
	/// <typeparam name="T2"></typeparam>
	/// <param name="fromSetting"></param>
	/// <param name="toSetting"></param>
	/// <param name="mType">AppSetting의 타입</param>
	public void FillPluginServerData<T1, T2>(T1 fromSetting, T2 toSetting, Type mType)
	{
		// Walks fromSetting's properties and looks up the same name on mType. A name that mType
		// lacks gives null, which the single-item method skips. Conversion is chosen by mType's
		// property type, not by the source's type.
		foreach (var pi in fromSetting.GetType().GetProperties())
		{
			PropertyInfo piFrom = mType.GetProperty(pi.Name);
			FillPluginServerSingleData(fromSetting, toSetting, piFrom, pi.Name);
		}
	}

	/// <summary>
	/// Reads the source value by name and converts it through its string form. For example, a
	/// source int 5 and a source string "5" both become 5 for an Int32 target type.
	/// </summary>
	public void FillPluginServerSingleData<T1, T2>(T1 fromSetting, T2 toSetting, PropertyInfo pi, string propertyName)
	{
		if (pi != null)
		{
			object objValue = null;

			//IsLoggedIn, RequestPageLimit 등등의 값의 타입으로 분기.
			if (pi.PropertyType == typeof(String))
			{
				object[] listAttributes = pi.GetCustomAttributes(true);
				if (listAttributes.Length != 0 && listAttributes[0] is SettingAttribute)
				{
					SettingAttribute atb = listAttributes[0] as SettingAttribute;
					if (atb.NeedTextEncryption == true)
					{
						objValue = fromSetting.GetType().GetProperty(propertyName).GetValue(fromSetting, null);
					}
					else
					{
						objValue = fromSetting.GetType().GetProperty(propertyName).GetValue(fromSetting, null);
					}
				}
				else
				{
					D.Assert(false);
				}
			}
			else if (pi.PropertyType == typeof(Boolean))
				objValue = bool.Parse(fromSetting.GetType().GetProperty(propertyName).GetValue(fromSetting, null).ToString());
			else if (pi.PropertyType == typeof(Int32))
				objValue = int.Parse(fromSetting.GetType().GetProperty(propertyName).GetValue(fromSetting, null).ToString());
			else if (pi.PropertyType == typeof(DateTime))
			{
				objValue = null;
				// The source value must be non-null here, since ToString is called on it before
				// the empty check.
				if (string.IsNullOrEmpty(fromSetting.GetType().GetProperty(propertyName).GetValue(fromSetting, null).ToString()) == false)
				{
					DateTime lastEst;
					DateTimeHelper.TryParseFromWebAccessFormat(fromSetting.GetType().GetProperty(propertyName).GetValue(fromSetting, null).ToString(), out lastEst);
					objValue = lastEst;
				}
			}
			else if (pi.PropertyType == typeof(DateTimeOffset))
			{
				objValue = null;
				if (string.IsNullOrEmpty(fromSetting.GetType().GetProperty(propertyName).GetValue(fromSetting, null).ToString()) == false)
				{
					//parsing without converting to user timezone
					DateTimeOffset lastEst = new DateTimeOffset();
					DateTimeHelper.TryParseFromWebAccessFormat(fromSetting.GetType().GetProperty(propertyName).GetValue(fromSetting, null).ToString(), out lastEst);
					objValue = lastEst;
				}
			}
			else
			{
				D.Assert(false);
			}
			// The destination must have a property with this name, otherwise First throws
			// InvalidOperationException.
			toSetting.GetType().GetProperties().First(p => p.Name == propertyName).SetValue(toSetting, objValue, null);
		}
	}

}
}
