/*
 * Renders one multi-edit page as a single list item that holds all of its rows. The header uses
 * view type ITEM and each row uses ROW. GetItemView reuses row views through a tagged holder and
 * binds each row's title, value, dirty marker and trailing icon. The holder class keeps the
 * looked-up child views so that a reused row skips FindViewById.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using VELSANIA.Core.ResourcesData.Model.MultiEdit;
using VELSANIA.UI.Common.Controls;
using Android.Views;

namespace VELSANIA.UI.RichObject.PropertyMultiEdit
{
    public class PropertyMultiEditPageItem<TObj> : ListItem<MultiEditRowData<TObj>, MultiEditObjectDetailPageRowHolder>
    {
        /// <summary>
        /// Passes null as the header data; only the rows list carries content.
        /// </summary>
        public PropertyMultiEditPageItem(List<MultiEditRowData<TObj>> datas)
            : base(null, datas)
        {
        }
        public override int GetHeaderViewType()
        {
            return (int)MultiEditDetailPageViewType.ITEM;
        }
        public override int GetItemViewType(int position)
        {
            return (int)MultiEditDetailPageViewType.ROW;
        }
        public override View GetItemView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent)
        {
            MultiEditRowData<TObj> mrd = this.GetItem(rowIndex);
            MultiEditObjectDetailPageRowHolder holder;

            // A new view looks up its children once and stores them in the holder through Tag. A
            // recycled view only updates the holder's position fields, since those change with
            // every reuse.
            if (convertView == null)
            {
                convertView = LayoutInflater.From(context).Inflate(Resource.Layout.property_detail_list_row, null);

                holder = new MultiEditObjectDetailPageRowHolder();
                holder.Position = position;
                holder.SectionIndex = sectionIndex;
                holder.RowIndex = rowIndex;

                holder.ImageRequired = convertView.FindViewById<ImageView>(Resource.Id.PropertyDetailRow_Icon_Required);
                holder.TextTitle = convertView.FindViewById<TextView>(Resource.Id.PropertyRow_Txt_Title);
                holder.TextContent = convertView.FindViewById<TextView>(Resource.Id.PropertyRow_Txt_Content);
                holder.ImageIcon = convertView.FindViewById<ImageView>(Resource.Id.PropertyDetailRow_Icon);

                convertView.Tag = holder;
            }
            else
            {
                holder = (MultiEditObjectDetailPageRowHolder)convertView.Tag;
                holder.Position = position;
                holder.SectionIndex = sectionIndex;
                holder.RowIndex = rowIndex;
            }
            convertView.SetBackgroundResource(Resource.Drawable.app_list_selector);

            // Both branches set the image, so a recycled view never keeps the dirty marker from a
            // different row. A dirty row shows the done colour, and any other row shows
            // transparent.
            if (mrd.IsDirty)
            {
                holder.ImageRequired.SetImageResource(Resource.Color.property_edit_row_required_done_background);
            }
            else
            {
                holder.ImageRequired.SetImageResource(Resource.Color.transparent);
            }
            holder.TextTitle.Text = mrd.DisplayText;
            holder.TextContent.Text = mrd.DisplayValue;
            holder.ImageIcon.Visibility = ViewStates.Visible;
            holder.ImageIcon.SetImageResource(Resource.Drawable.ic_menu_more);
            return convertView;
        }
    }
    public class MultiEditObjectDetailPageRowHolder : BaseAdapterItemHolder
    {
        public ImageView ImageRequired;
        public TextView TextTitle;
        public TextView TextContent;
        public ImageView ImageIcon;
    }
}
