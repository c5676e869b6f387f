/*
 * Provides a side-menu fragment with one show-advanced checkbox and passes its check changes on to
 * OnShowAdvancedCheckedChange. The checkbox exists only after OnCreateView, so the two setters do
 * nothing if they are called earlier.
 */
using Android.Support.V4.App;
using Android.Views;
using Android.OS;
using Android.Widget;
using VELSANIA.Plugins.Common.KeyValues.Core.Resources.Strings;
using System;

namespace VELSANIA.Plugins.Common.KeyValues.UI
{
    public class KeyInfoRightMenuFragment : Fragment
    {
        #region Events

        public event Action<object, CompoundButton.CheckedChangeEventArgs> OnShowAdvancedCheckedChange;

        #endregion

        #region Members

        CheckBox mChkShowAdvanced;

        #endregion

        public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
        {
            View view = inflater.Inflate(Resource.Layout.key_info_right_menu, null);
            
                mChkShowAdvanced = (CheckBox)view.FindViewById(Resource.Id.key_info_right_menu_chk_select);
                // A change made through SetShowAdvancedChecked also raises the event when the
                // value differs, so subscribers see changes made in code too.
                mChkShowAdvanced.CheckedChange += (sender, e) => 
                {
                    if (OnShowAdvancedCheckedChange != null)
                        OnShowAdvancedCheckedChange (sender, e);
                };

            TextView txtShowAdvanced = (TextView)view.FindViewById(Resource.Id.key_info_right_menu_txt_show_advanced);
            // The label text comes from the shared strings and is set on a separate TextView, not
            // on the checkbox.
            txtShowAdvanced.Text = KeyValuesStrings.OverflowMenu_ShowAdvanced;
            
            return view;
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
    }
}
