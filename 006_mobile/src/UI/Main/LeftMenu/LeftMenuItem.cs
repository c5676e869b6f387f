/*
 * Renders one section of the left menu. The base ListItem holds a header and a list of
 * LeftMenuRowInfo rows, and GetItemView turns one row into a view with an icon, a label and a
 * counter badge. Views are inflated once and then recycled, and a LeftMenuRowHolder stored in the
 * view's Tag caches the child lookups.
 */
using System.Collections.Generic;
using Android.Widget;
using Android.Views;
using Android.Content;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.Main.LeftMenu
{
	public class LeftMenuItem<TValue> : ListItem<LeftMenuRowInfo<TValue>, LeftMenuRowHolder>
	{
		public LeftMenuItem() : base() { }
		public LeftMenuItem(string header, List<LeftMenuRowInfo<TValue>> items) : base(header, items) { }

		/// <summary>
		/// Header and rows report different view types, so the adapter keeps the two kinds of view
		/// apart when it recycles them.
		/// </summary>
		public override int GetHeaderViewType()
		{
			return 0;
		}

		public override int GetItemViewType(int rowIndex)
		{
			return 1;
		}

		public override View GetItemView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent)
		{
			LeftMenuRowHolder h;
			LeftMenuRowInfo<TValue> item = GetItem(rowIndex);

			// A null convertView means there is nothing to reuse, so the row layout is inflated
			// and its children are looked up once. On reuse, the cached holder is taken from Tag
			// and only its indices are refreshed, because the view now shows a different row.
			if (convertView == null)
			{
				convertView = LayoutInflater.From(context).Inflate(Resource.Layout.left_menu_row_plugin, null);
				h = new LeftMenuRowHolder();
				h.Position = position;
				h.SectionIndex = sectionIndex;
				h.RowIndex = rowIndex;
				h.Icon = convertView.FindViewById<ImageView>(Resource.Id.left_menu_icon);
				h.Text = convertView.FindViewById<TextView>(Resource.Id.left_menu_text);
				h.CounterContainer = convertView.FindViewById<ViewGroup>(Resource.Id.left_menu_counter_container);
				h.CounterText = convertView.FindViewById<TextView>(Resource.Id.left_menu_counter_text);
				convertView.Tag = h;
			}
			else
			{
				h = (LeftMenuRowHolder)convertView.Tag;
				h.Position = position;
				h.SectionIndex = sectionIndex;
				h.RowIndex = rowIndex;
			}

			// Every field is rebound on each call, so a recycled view never keeps the icon, text
			// or counter of the row it showed before.
			h.Icon.SetImageResource(item.LeftIconResId);
			h.Text.Text = item.GetText(context);
			h.CounterContainer.Visibility = item.CounterVisibility;
			h.CounterText.Text = item.CounterText;

			return convertView;
		}
	}
}
