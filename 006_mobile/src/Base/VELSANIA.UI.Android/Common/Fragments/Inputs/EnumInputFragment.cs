using System.Collections.Generic;
using System.Linq;
using Android.OS;
using VELSANIA.Core;
using VELSANIA.Core.Main.Session.Model;

namespace VELSANIA.UI.Common.Controls
{
	/// <summary>
	/// Picks one value of an enumeration (EnumType) of the farm's enumerations.
	/// </summary>
	public class EnumInputFragment : ListInputFragment<EnumValuesTable>
	{
		public string EnumType { get; set; }

		public string EnumValue { get; set; }

		public static EnumInputFragment NewInstance(string value)
		{
			return new EnumInputFragment { EnumValue = value, Min = 1, Max = 1 };
		}

		public EnumInputFragment()
		{
			RetainInstance = false;
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			outState.PutString("EnumType", EnumType);
			outState.PutString("EnumValue", GetNewValue());
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			if (savedInstanceState != null)
			{
				EnumType = savedInstanceState.GetString("EnumType");
				EnumValue = savedInstanceState.GetString("EnumValue");
				Min = Max = 1;
			}
		}

		public override void OnResume()
		{
			base.OnResume();
			if (!IsInitialized)
			{
				var values = CoreManager.Instance.ServerDb.DbAccess.Query<EnumValuesTable>(new EnumValuesTable().GetQueryForType(EnumType));
				Initialize(values.Select(v => new ListItemSelectable<EnumValuesTable>
				{
					Id = v.Value.ToString(),
					Caption = v.DisplayName,
					IsPreviousSelected = v.Value.ToString() == EnumValue,
					IsSelected = v.Value.ToString() == EnumValue,
					Tag = v
				}).ToList());
			}
		}

		public override string GetNewValue()
		{
			return IsInitialized ? base.GetNewValue() : EnumValue;
		}
	}
}
