using System;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI.Common.Controls
{
	/// <summary>
	/// A text input: its length between Min and Max, on one line unless AcceptMultiline.
	/// </summary>
	public class StringInputFragment : BaseInputFragment
	{
		private EditText mTxtValue;
		private TextView mTxtWarning;
		private string mValue = string.Empty;

		public bool AcceptMultiline { get; set; }
		public string DefaultValue { get; set; }
		public int Min { get; set; } = int.MinValue;
		public int Max { get; set; } = int.MaxValue;

		public string Value
		{
			get { return mValue; }
			set
			{
				mValue = value ?? string.Empty;
				IsValid = mValue.Length >= Min && mValue.Length <= Max;
			}
		}

		public static StringInputFragment NewInstance()
		{
			return new StringInputFragment();
		}

		public StringInputFragment()
		{
			RetainInstance = false;
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			outState.PutBoolean("AcceptMultiline", AcceptMultiline);
			outState.PutString("DefaultValue", DefaultValue);
			outState.PutInt("Min", Min);
			outState.PutInt("Max", Max);
			outState.PutString("Value", Value);
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			if (savedInstanceState != null)
			{
				AcceptMultiline = savedInstanceState.GetBoolean("AcceptMultiline");
				DefaultValue = savedInstanceState.GetString("DefaultValue");
				Min = savedInstanceState.GetInt("Min");
				Max = savedInstanceState.GetInt("Max");
				Value = savedInstanceState.GetString("Value");
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = CreateView(inflater, container, savedInstanceState, Resource.Layout.string_input_fragment);
			view.FindViewById<TextView>(Resource.Id.txtOffline).Text = Strings.SetInput_Offline_Text;
			mTxtWarning = view.FindViewById<TextView>(Resource.Id.txtWarning);
			mTxtValue = view.FindViewById<EditText>(Resource.Id.txtValue);
			mTxtValue.InputType = AcceptMultiline ? InputTypes.ClassText | InputTypes.TextFlagMultiLine : InputTypes.ClassText;
			mTxtValue.Text = Value;
			mTxtValue.TextChanged += HandleTextChanged;
			return view;
		}

		public override void OnDestroyView()
		{
			base.OnDestroyView();
			mTxtValue.TextChanged -= HandleTextChanged;
		}

		protected override void UpdateUiIsValid()
		{
			base.UpdateUiIsValid();
			RunOnUiThread(() =>
			{
				if (mTxtWarning != null)
				{
					mTxtWarning.Text = IsValid ? string.Empty : Strings.SetInput_ExceededAllowableRange;
				}
			});
		}

		private void HandleTextChanged(object sender, TextChangedEventArgs e)
		{
			Value = mTxtValue.Text;
		}

		public override string GetNewValue()
		{
			return Value;
		}

		public override string GetNewDisplayValue()
		{
			return Value;
		}
	}
}
