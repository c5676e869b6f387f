using Android.OS;
using Android.Views;
using Android.Widget;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.ResourcesData.Controller;

namespace VELSANIA.UI.Common.Controls
{
	/// <summary>
	/// An on/off input of one value (ValueName beside its switch).
	/// </summary>
	public class BooleanInputFragment : BaseInputFragment
	{
		private CompoundButton mToggle;

		public bool Value { get; set; }
		public string ValueName { get; set; }

		public static BooleanInputFragment NewInstance(bool value)
		{
			return new BooleanInputFragment { Value = value };
		}

		public BooleanInputFragment()
		{
			RetainInstance = false;
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			outState.PutBoolean("Value", Value);
			outState.PutString("ValueName", ValueName);
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			if (savedInstanceState != null)
			{
				Value = savedInstanceState.GetBoolean("Value");
				ValueName = savedInstanceState.GetString("ValueName");
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = CreateView(inflater, container, savedInstanceState, Resource.Layout.boolean_input_fragment);
			view.FindViewById<TextView>(Resource.Id.txtOffline).Text = Strings.SetInput_Offline_Text;
			view.FindViewById<TextView>(Resource.Id.txtLabel).Text = ValueName;
			mToggle = view.FindViewById<CompoundButton>(Resource.Id.btnToggle);
			mToggle.Checked = Value;
			mToggle.CheckedChange += HandleCheckedChange;
			return view;
		}

		public override void OnDestroyView()
		{
			base.OnDestroyView();
			mToggle.CheckedChange -= HandleCheckedChange;
		}

		private void HandleCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			Value = e.IsChecked;
		}

		public override string GetNewValue()
		{
			return Value.ToString();
		}

		public override string GetNewDisplayValue()
		{
			return KeyValueDataHelper.GetDisplayValue(ValueDataType.Boolean, GetNewValue(), string.Empty);
		}
	}
}
