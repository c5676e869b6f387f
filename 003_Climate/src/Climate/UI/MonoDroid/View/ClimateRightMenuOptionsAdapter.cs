/*
 * Supplies the rows of the climate right-side options menu for either a main fragment or a detail
 * fragment. The constructor chosen decides which parent is set and how many rows appear: one
 * show-advanced toggle for the main fragment, plus refresh and history-interval rows for the
 * detail fragment. Flipping the toggle passes the new state to whichever parent is set and then
 * toggles the current activity's right menu. Each row is inflated fresh on every GetView call.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.App;
using  VELSANIA.Plugins.Common.KeyValues.Core.Resources.Strings;
using  VELSANIA.Plugins.History.Core.Resources.Strings;
using  VELSANIA.Core.Resources.Strings;
using VELSANIA.UI;
namespace VELSANIA.Plugins.Climate.UI
{
	public class ClimateRightMenuOptionsAdapter : BaseAdapter 
	{
		/// <summary>
		/// These values match the row positions that GetView uses for the detail menu.
		/// </summary>
		public enum Options : int
		{
			ShowAdvanced = 0,
			Refresh,
			HistoryInterval
		}

		private LayoutInflater mInflater;
		private ClimateMainFragment mMainParent;
		private ClimateDetailFragment mDetailParent;
        private bool mIsShowRefresh;
        private bool mIsIncludeHistoryInterval;

		/// <summary>
		/// Gives one row for the main fragment and three for the detail fragment, whose constructor
		/// turns on both refresh and history interval.
		/// </summary>
		public override int Count {
			get {
                var count = 1; //show advanced
                if (mIsShowRefresh) {
                    count++;
                } 
                if (mIsIncludeHistoryInterval)
                {
                    count++;
                }

				return count;
			}
		}

		public ClimateRightMenuOptionsAdapter (Context c, ClimateMainFragment parent)
		{
            mMainParent = parent;
			mInflater = LayoutInflater.From (c);
		}

		public ClimateRightMenuOptionsAdapter (Context c, ClimateDetailFragment parent)
		{
			mDetailParent = parent;
			mInflater = LayoutInflater.From (c);
            mIsShowRefresh = true;
            mIsIncludeHistoryInterval = true;
		}

		/// <summary>
		/// Returns the parent's show-advanced flag for every position.
		/// </summary>
		public override Java.Lang.Object GetItem (int position)
		{
			var isShowAdvanced = mMainParent != null ? mMainParent.IsShowAdvanced : mDetailParent.IsShowAdvanced;
			return JavaTypeConverter.ToJavaObject (isShowAdvanced);
		}

		public override long GetItemId (int position)
		{
			return position;
		}

		/// <summary>
		/// Rows after 0 are built only for the detail parent; with the main parent, Count keeps the
		/// list to a single row.
		/// </summary>
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			if (position == 0) {
				convertView = GetShowAdvancedRowView (convertView, parent);
			} else if (mDetailParent != null) {
				if (position == 1) {
					convertView = GetRefreshRowView (convertView, parent);
                } else if (position == 2) {
                    convertView = GetHistoryIntervalView(convertView, parent);
                }

			}

			return convertView;
		}

		private View GetShowAdvancedRowView(View convertView, ViewGroup parent)
		{			
			// Each call inflates a new row, so each toggle view carries one CheckedChange handler.
			convertView = mInflater.Inflate (Resource.Layout.climate_right_menu_showadvanced, parent, false);
			var toggle = convertView.FindViewById<CompoundButton> (Resource.Id.ClimateMainRightMenu_Tgl_ShowAdvanced);
			var lblShowAdvanced = convertView.FindViewById<TextView> (Resource.Id.climatemainrightmenu_lbl_showadvanced);
			lblShowAdvanced.Text = KeyValuesStrings.RightMenu_Option_AdvancedKeyValues;
			if (mMainParent != null) {
				toggle.Checked = mMainParent.IsShowAdvanced;
			} else if (mDetailParent != null) {
				toggle.Checked = mDetailParent.IsShowAdvanced;
			}

			// The handler is attached after Checked is set, so filling in the initial state does
			// not call SetShowAdvanced. A user change sends the new state to the parent and then
			// toggles the right menu.
			toggle.CheckedChange += (sender, e) => {
				if (mMainParent != null) {
					mMainParent.SetShowAdvanced (e.IsChecked);
				} else if (mDetailParent != null) {
					mDetailParent.SetShowAdvanced (e.IsChecked);
				}

				var app = AppState.Instance.CurrentActivity;
				app.RightMenu.Toggle ();
			};

			return convertView;
		}

		private View GetRefreshRowView(View convertView, ViewGroup parent)
		{
			return GenerateOptionsRowView (convertView, parent, Resource.Drawable.ic_menu_refresh, Strings.RightMenu_Option_Refresh);
		}

        private View GetHistoryIntervalView(View convertView, ViewGroup parent) {
            return GenerateOptionsRowView(convertView, parent, Resource.Drawable.ic_action_history_interval, HistoryStrings.RightMenu_Option_SelectHistoryRange);
		}

		/// <summary>
		/// Ignores convertView and inflates a new options row with the given icon and label.
		/// </summary>
		private View GenerateOptionsRowView(View convertView, ViewGroup parent, int imageRes, String text)
		{
			convertView = mInflater.Inflate (Resource.Layout.right_menu_options_list_row, parent, false);
			convertView.FindViewById<ImageView> (Resource.Id.right_menu_options_icon).SetImageResource (imageRes);
			convertView.FindViewById<TextView> (Resource.Id.right_menu_text).Text = text;
			return convertView;
		}
	}
}
