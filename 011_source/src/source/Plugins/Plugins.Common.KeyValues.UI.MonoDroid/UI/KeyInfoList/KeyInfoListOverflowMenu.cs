/*
 * Shows a dropdown popup holding one show-advanced checkbox and passes its changes on to
 * listeners. The constructor inflates the layout and wires the checkbox once, the setters adjust
 * it, and Show sizes the popup and places it under an anchor view.
 */
using System;
using Android.Content;
using Android.Widget;
using Android.Views;

namespace VELSANIA.Plugins.Common.KeyValues.UI
{
	public class KeyInfoListOverflowMenu : Java.Lang.Object
	{
		protected Context mContext;
		protected PopupWindow mWindow;
		protected View mRootView;

		CheckBox mChkShowAdvanced;

        #region Events
        public event Action<object, CompoundButton.CheckedChangeEventArgs> OnShowAdvancedCheckedChange;
		#endregion

		public KeyInfoListOverflowMenu(Context context)
		{
			mContext = context;
			mWindow = new PopupWindow (context);
			SetContentView (Resource.Layout.key_info_list_overflow_menu);
		}

		void SetContentView(int layoutId) 
		{
			LayoutInflater inflator = (LayoutInflater) mContext.GetSystemService(Context.LayoutInflaterService);

			mRootView = inflator.Inflate(layoutId, null);

			mChkShowAdvanced = (CheckBox)mRootView.FindViewById (Resource.Id.key_info_list_overflow_menu_chk_select);
			mChkShowAdvanced.Text = Core.Resources.Strings.KeyValuesStrings.OverflowMenu_ShowAdvanced;
			mChkShowAdvanced.CheckedChange += (sender, e) => 
			{
				if (OnShowAdvancedCheckedChange != null)
				{
					OnShowAdvancedCheckedChange(sender, e);
				}
				// The popup closes after every change, including one made through
				// SetShowAdvancedChecked when the new value differs.
				mWindow.Dismiss ();
			};

			mWindow.ContentView = mRootView;
		}

		public void SetShowAdvancedCheckboxState(bool isEnable)
		{
			if (mChkShowAdvanced != null)
			{
				mChkShowAdvanced.Enabled = isEnable;
			}
		}

		public void SetShowAdvancedChecked(bool isChecked)
		{
			if (mChkShowAdvanced != null)
			{
				mChkShowAdvanced.Checked = isChecked;
			}
		}

		public void Show(View anchor) 
		{
			mWindow.Width = ViewGroup.LayoutParams.WrapContent;
			mWindow.Height = ViewGroup.LayoutParams.WrapContent;
			mWindow.Touchable = true;
			mWindow.Focusable = true;
			mWindow.OutsideTouchable = true;

			// Measuring first makes MeasuredWidth available for the offset below.
			mRootView.Measure(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

			// With an anchor 300 wide and content 120 wide, the x offset is 300 - 20 - 120 = 160,
			// which puts the popup's right edge 20 pixels left of the anchor's right edge.
			mWindow.ShowAsDropDown (anchor, anchor.Width - 20 - mRootView.MeasuredWidth, 0);
		}
	}
}
