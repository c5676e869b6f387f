/*
 * Supplies one section of the left menu, binding each LeftMenuConnectionRowInfo to a row that
 * shows an icon, a name, a colored state text and a progress bar. Rows use the view-holder
 * pattern: a row view is inflated once, its child views are cached in the Tag, and recycled views
 * are refilled.
 */
using System.Collections.Generic;

using Android.Content;
using Android.Views;
using Android.Widget;

using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.Main.LeftMenu
{
	public class LeftMenuConnectionItem : ListItem<LeftMenuConnectionRowInfo, LeftMenuConnectionRowHolder>
	{
		public LeftMenuConnectionItem() : base()
		{
		}

		public LeftMenuConnectionItem(string header, List<LeftMenuConnectionRowInfo> items) : base(header, items)
		{
		}

		/// <summary>
		/// The header and the rows report different view types, so the adapter recycles each kind
		/// of view only into its own kind.
		/// </summary>
		public override int GetHeaderViewType()
		{
			return 0;
		}

		public override int GetItemViewType(int position)
		{
			return 2;
		}

		public override View GetItemView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent)
		{
			LeftMenuConnectionRowHolder holder;
			// The row data is taken by rowIndex within the section, not by the overall list
			// position.
			LeftMenuConnectionRowInfo rowInfo = GetItem(rowIndex);

			if (convertView == null) {
				convertView = LayoutInflater.From(context).Inflate(Resource.Layout.left_menu_row_connection, null);
				holder = new LeftMenuConnectionRowHolder();
				holder.Position = position;
				holder.SectionIndex = sectionIndex;
				holder.RowIndex = rowIndex;
				holder.Image1 = convertView.FindViewById<ImageView>(Resource.Id.left_menu_img_farm_icon);
				holder.Text1 = convertView.FindViewById<TextView>(Resource.Id.left_menu_txt_farm_name);
				holder.Text2= convertView.FindViewById<TextView>(Resource.Id.left_menu_txt_connection_state);
				holder.Progress = convertView.FindViewById<ProgressBar>(Resource.Id.LeftMenu_ProgressBar);
				convertView.Tag = holder;
			} else {
				// A recycled view keeps its holder, so only the indexes are refreshed.
				holder = (LeftMenuConnectionRowHolder)convertView.Tag;
				holder.Position = position;
				holder.SectionIndex = sectionIndex;
				holder.RowIndex = rowIndex;
			}

			// Every field is rebound on each call, because a recycled view still shows the
			// previous row's values.
			holder.Image1.SetImageResource(rowInfo.LeftIconResId);
			holder.Text1.Text = rowInfo.Text1;
			holder.Text2.Text = rowInfo.Text2;
			holder.Text2.SetTextColor(rowInfo.Text2Color);
			// Gone removes the bar from the layout, so it takes no space.
			holder.Progress.Visibility = rowInfo.IsProgressDisplayed ? ViewStates.Visible : ViewStates.Gone;

			return convertView;
		}
	}
}
