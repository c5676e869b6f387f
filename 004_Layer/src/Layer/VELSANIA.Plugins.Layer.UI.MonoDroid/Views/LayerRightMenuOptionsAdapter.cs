/*
 * Builds the rows of the layer right menu: a show-advanced toggle, plus refresh and
 * history-interval rows when the adapter was made for the detail fragment. The constructor that is
 * called decides which parent field is set; the detail one also turns on both extra rows, giving a
 * Count of 3 instead of 1. The toggle reads IsShowAdvanced from the set parent and, on change,
 * calls that parent's SetShowAdvanced and then toggles the sliding right menu. Every row is
 * inflated fresh rather than reused from convertView.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Plugins.Common.KeyValues.Core.Resources.Strings;
using VELSANIA.Plugins.History.Core.Resources.Strings;
using VELSANIA.UI;


namespace VELSANIA.Plugins.Layer.UI
{
    public class LayerRightMenuOptionsAdapter : BaseAdapter
    {
        /// <summary>
        /// Member values match list positions 0, 1 and 2, and GetView compares the position against
        /// them.
        /// </summary>
        public enum Options
        {
            ShowAdvanced,
            Refresh,
            HistoryInterval
        }

        LayoutInflater mInflater;
        LayerMainFragment mMainParent;
        LayerDetailFragment mDetailParent;

        bool mIsShowRefresh = false;
        bool mIsIncludeHistoryInterval = false;

        /// <summary>
        /// Example: the main-fragment constructor leaves both flags false, so the count is 1; the
        /// detail constructor sets both, so it is 1 + 1 + 1 = 3.
        /// </summary>
        public override int Count
        {
            get
            {
                int colsCount = 1;

                if (mIsShowRefresh)
                    ++colsCount;

                if (mIsIncludeHistoryInterval)
                    ++colsCount;

               return colsCount;
            }
        }

        public LayerRightMenuOptionsAdapter(Android.Content.Context c, LayerMainFragment parent)
        {
            mMainParent = parent;
            mInflater = LayoutInflater.From(c);
        }

        public LayerRightMenuOptionsAdapter(Android.Content.Context c, LayerDetailFragment parent)
        {
            mDetailParent = parent;
            mInflater = LayoutInflater.From(c);
            mIsShowRefresh = true;
            mIsIncludeHistoryInterval = true;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // Returns the parent's IsShowAdvanced flag whatever the position.
            return JavaTypeConverter.ToJavaObject(mMainParent != null ? mMainParent.IsShowAdvanced : mDetailParent.IsShowAdvanced);
        }

        public override long GetItemId(int position)
        {
            //Use the position as ID... this is an static list so it works.
            return position;
        }

        public override View GetView (int position, View convertView, ViewGroup parent)
        {
            // Position 0 is always the toggle; positions 1 and 2 are built only for the detail
            // parent, and otherwise convertView is returned as passed in.
            if (position == (int) Options.ShowAdvanced)
                convertView = GetShowAdvancedRowView(convertView, parent);
            
            else if (mDetailParent != null)
            {
                if (position == (int) Options.Refresh)
                    convertView = GetRefreshRowView(convertView, parent);
                
                else if (position == (int)Options.HistoryInterval)
                    convertView = GetHistoryIntervalView(convertView, parent);
            }
                
            return convertView;
        }

        private View GetShowAdvancedRowView (View convertView, ViewGroup parent)
        {
            // Inflating a new view each call means the CheckedChange handler below is attached to
            // a fresh toggle and never piles up on a recycled one.
            convertView = mInflater.Inflate (Resource.Layout.layer_right_menu_showadvanced, parent, false);

            var showAdvancedToggle = convertView.FindViewById<CompoundButton> (Resource.Id.LayerMainRightMenu_Tgl_ShowAdvanced);

            var showAdvancedLabel = convertView.FindViewById<TextView>(Resource.Id.Layermainrightmenu_lbl_showadvanced);
            showAdvancedLabel.Text = KeyValuesStrings.RightMenu_Option_AdvancedKeyValues;
            
            // Checked is set before the handler is attached, so this initial state does not fire
            // SetShowAdvanced.
            if (mMainParent != null)
                showAdvancedToggle.Checked = mMainParent.IsShowAdvanced;
            else if (mDetailParent != null)
                showAdvancedToggle.Checked = mDetailParent.IsShowAdvanced;            

            showAdvancedToggle.CheckedChange += (sender, e) =>
            {
                if (mMainParent != null)
                    mMainParent.SetShowAdvanced(e.IsChecked);
                else if (mDetailParent != null)
                    mDetailParent.SetShowAdvanced(e.IsChecked);

                // The cast assumes the current activity is a BaseSlidingActivity; Toggle flips the
                // right menu, which is open while this toggle is in use.
                var drawersActivity = (android.slidingmenu.lib.BaseSlidingActivity)AppState.Instance.CurrentActivity;
                drawersActivity.RightMenu.Toggle();
            };

            return convertView;
        }

        private View GetRefreshRowView (View convertView, ViewGroup parent)
        {
            return GenerateOptionsRowView(convertView, parent, 
                Resource.Drawable.ic_menu_refresh,
                Strings.RightMenu_Option_Refresh);
        }

        private View GetHistoryIntervalView (View convertView, ViewGroup parent)
        {
            return GenerateOptionsRowView(convertView, parent,
                Resource.Drawable.ic_action_history_interval,
                HistoryStrings.RightMenu_Option_SelectHistoryRange);
        }

        /// <summary>
        /// Shared by the refresh and history-interval rows; only the icon and label differ.
        /// </summary>
        private View GenerateOptionsRowView (View convertView, ViewGroup parent, int imageRes, string text)
        {
            convertView = mInflater.Inflate(Resource.Layout.right_menu_options_list_row, parent, false);

            convertView.FindViewById<ImageView>(Resource.Id.right_menu_options_icon).SetImageResource(imageRes);
            convertView.FindViewById<TextView>(Resource.Id.right_menu_text).Text = text;

            return convertView;
        }
    }
}
