/*
 * Draws one section of the property detail list: a header string and one row per
 * BaseChangeLogProperty. Each row shows the property's DisplayName and DisplayValue. The row
 * layout and the holder are shared with the key-value item. A recycled view's holder is reused
 * from Tag, so the text views are looked up only when a row is first inflated.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using VELSANIA.Core.Main.ChangeLog.Detail;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.Main.ChangeLog.Detail
{
	public class ChangeLogPropertyDetailPageItem : ListItem<BaseChangeLogProperty, ChangeLogObjectDetailPageRowHolder>
	{
		public ChangeLogPropertyDetailPageItem(string header, List<BaseChangeLogProperty> datas)
				: base(header, datas)
		{

		}

		/// <summary>
		/// Distinct view types, 0 for headers and 1 for rows, keep header and row views from being
		/// recycled into each other.
		/// </summary>
		public override int GetHeaderViewType()
		{
			return 0;
		}

		public override int GetItemViewType(int position)
		{
			return 1;
		}

		public override View GetItemView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent)
		{
			ChangeLogObjectDetailPageRowHolder holder;
			// The item is picked by its index within this section, not by adapter position.
			var item = GetItem(rowIndex);

			if (convertView == null)
			{
				convertView = LayoutInflater.From(context).Inflate(Resource.Layout.changelog_object_detail_list_row, null);
				holder = new ChangeLogObjectDetailPageRowHolder();
				holder.Position = position;
				holder.SectionIndex = sectionIndex;
				holder.RowIndex = rowIndex;

				holder.TextTitle = convertView.FindViewById<TextView>(Resource.Id.ChangeLogObjectRow_Txt_Title);
				holder.TextContent = convertView.FindViewById<TextView>(Resource.Id.ChangeLogObjectRow_Txt_Content);

				convertView.Tag = holder;
			}
			else
			{
				// On reuse, only the indexes on the cached holder change; the text views are the
				// ones found at inflation.
				holder = (ChangeLogObjectDetailPageRowHolder)convertView.Tag;
				holder.Position = position;
				holder.SectionIndex = sectionIndex;
				holder.RowIndex = rowIndex;
			}

			// Unlike the key-value item, the title is read directly from the property.
			holder.TextTitle.Text = item.DisplayName;
			holder.TextContent.Text = item.DisplayValue;

			return convertView;
		}
	}
}
