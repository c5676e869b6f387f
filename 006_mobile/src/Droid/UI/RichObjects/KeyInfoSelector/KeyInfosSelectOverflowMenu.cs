/*
 * Shows a popup below the title bar with a single checkbox for showing advanced items. Toggling
 * the checkbox raises ShowAdvancedCheckedChanged and then dismisses the popup, so the user makes
 * one change per opening.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace VELSANIA.UI.RichObject.KeyInfoSelector
{
    public class KeyInfosSelectOverflowMenu : Java.Lang.Object
    {
        protected Context mContext;
        protected PopupWindow mWindow;

        protected View mRootView;
        private CheckBox mChkShowAdvanced;

        public event Action<object, CompoundButton.CheckedChangeEventArgs> ShowAdvancedCheckedChanged;

        public KeyInfosSelectOverflowMenu(Context context)
        {
            mContext = context;
            mWindow = new PopupWindow(context);

            SetContentView(Resource.Layout.keyinfos_select_overflow_menu);
        }

        void SetContentView(int layoutId)
        {
            var inflater = (LayoutInflater)mContext.GetSystemService(Context.LayoutInflaterService);
            mRootView = inflater.Inflate(layoutId, null);

            mChkShowAdvanced = (CheckBox)mRootView.FindViewById(Resource.Id.keyinfos_select_overflow_menu_chk_select);
            mChkShowAdvanced.Text = VELSANIA.Core.Resources.Strings.Strings.SelectKV_Advanced;
            mChkShowAdvanced.CheckedChange += (sender, e) =>
            {
                ShowAdvancedCheckedChanged?.Invoke(sender, e);
                mWindow.Dismiss();
            };

            mWindow.ContentView = mRootView;
        }

        /// <summary>
        /// Any subscriber already attached to ShowAdvancedCheckedChanged would also receive this
        /// assignment.
        /// </summary>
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

            // Measuring first makes MeasuredWidth available. The x offset then puts the popup's
            // right edge 20 pixels inside the anchor's right edge: with an anchor 48 wide and a
            // menu 200 wide, the offset is 48 - 20 - 200 = -172.
            mRootView.Measure(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

            //x offset = margin 20
            mWindow.ShowAsDropDown(anchor, anchor.Width - 20 - mRootView.MeasuredWidth, 0);
        }
    }
}
