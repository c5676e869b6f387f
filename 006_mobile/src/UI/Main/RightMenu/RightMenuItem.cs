/*
 * Renders one section of the right menu from RightMenuRowInfo rows, each with an optional left
 * icon, a label and an optional right icon. Row views are inflated once and recycled, and a
 * RightMenuHolder in the view's Tag caches their children.
 */
using System.Collections.Generic;
using Android.Widget;
using Android.Views;
using Android.Content;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.Main.RightMenu
{
	public class RightMenuItem<TValue> : ListItem<RightMenuRowInfo<TValue>, RightMenuHolder>
	{
		public RightMenuItem() : base() { }
		public RightMenuItem(string header, List<RightMenuRowInfo<TValue>> items) : base(header, items) { }

		public override int GetHeaderViewType()
		{
			return 0;
		}

		/// <summary>
		/// Every row shares type 1 and therefore one layout; the parameter is ignored.
		/// </summary>
		public override int GetItemViewType(int position)
		{
			return 1;
		}

		public override View GetItemView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent)
		{
			RightMenuHolder h;
			RightMenuRowInfo<TValue> item = GetItem(rowIndex);

			if (convertView == null)
			{
				convertView = LayoutInflater.From(context).Inflate(Resource.Layout.right_menu_list_row, null);
				h = new RightMenuHolder();
				h.Position = position;
				h.SectionIndex = sectionIndex;
				h.RowIndex = rowIndex;
				h.LeftIcon = convertView.FindViewById<ImageView>(Resource.Id.right_menu_row_left_icon);
				h.Text = convertView.FindViewById<TextView>(Resource.Id.right_menu_row_text);
				h.RightIcon = convertView.FindViewById<ImageView>(Resource.Id.right_menu_row_right_icon);

				convertView.Tag = h;
			}
			else
			{
				h = (RightMenuHolder)convertView.Tag;
				h.Position = position;
				h.SectionIndex = sectionIndex;
				h.RowIndex = rowIndex;
			}

			// An id of -1 hides the icon with Gone so that it takes no space. It also clears the
			// drawable, so a recycled view does not keep the previous row's image.
			if (item.LeftIconResId == -1)
			{
				h.LeftIcon.Visibility = ViewStates.Gone;
				h.LeftIcon.SetImageDrawable(null);
			}
			else 
			{
				h.LeftIcon.Visibility = ViewStates.Visible;
				h.LeftIcon.SetImageResource(item.LeftIconResId);
			}

			if (item.RightIconResId == -1)
			{
				h.RightIcon.Visibility = ViewStates.Gone;
				h.RightIcon.SetImageDrawable(null);
			}
			else 
			{
				h.RightIcon.Visibility = ViewStates.Visible;
				h.RightIcon.SetImageResource(item.RightIconResId);
			}

			// GetText returns null for a row with neither text nor a text resource, which leaves
			// the label empty.
			h.Text.Text = item.GetText(context);

			return convertView;
		}
	}
}
