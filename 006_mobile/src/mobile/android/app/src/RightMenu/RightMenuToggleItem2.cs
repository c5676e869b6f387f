/*
 * Generic right-menu section whose rows are toggle entries. Each row shows an optional left icon
 * and a checkable text built from a RightMenuRowToggleInfo. A click flips that entry's IsChecked
 * before the base click handling runs. Row views are reused through a holder stored in the view's
 * Tag.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.Main.RightMenu
{
    public abstract class RightMenuToggleItem2<TValue> : ListItem<RightMenuRowToggleInfo<TValue>, RightMenuRowToggle2Holder>
    {
        public RightMenuToggleItem2() : base()
        {

        }

        public RightMenuToggleItem2(string header, List<RightMenuRowToggleInfo<TValue>> items) : base(header, items)
        {

        }


        public override View GetItemView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent)
        {
            RightMenuRowToggle2Holder holder;
            RightMenuRowToggleInfo<TValue> item = GetItem(rowIndex);

            //if no row exists then create another
            if (convertView == null)
            {
                // New row: the layout is inflated and its icon and text views are stored in a
                // holder, so reused rows skip FindViewById.
                convertView = LayoutInflater.From(context).Inflate(Resource.Layout.right_menu_locations_list_row, null);
                holder = new RightMenuRowToggle2Holder();
                holder.Position = position;
                holder.SectionIndex = sectionIndex;
                holder.RowIndex = rowIndex;
                holder.Image1 = convertView.FindViewById<ImageView>(Resource.Id.RightMenuListRow_Img_Location);
                holder.Text1 = convertView.FindViewById<CheckedTextView>(Resource.Id.RightMenuListRow_Txt_Location);

                //setup the context
                convertView.Tag = holder;
            }
            else
            {
                // A recycled view may show another row now, so the indexes that OnRowClick reads
                // through Tag are updated.
                holder = (RightMenuRowToggle2Holder)convertView.Tag;
                holder.Position = position;
                holder.SectionIndex = sectionIndex;
                holder.RowIndex = rowIndex;
            }
            // A LeftIconResId of -1 means no icon. The image view is hidden and cleared so a
            // recycled row does not keep an earlier icon.
            if(item.LeftIconResId == -1)
            {
                holder.Image1.Visibility = ViewStates.Gone;
                holder.Image1.SetImageDrawable(null);
            }
            else
            {
                holder.Image1.Visibility = ViewStates.Visible;
                holder.Image1.SetImageResource(item.LeftIconResId);
            }
            // Text and checked state are set on every call because recycled views keep the
            // previous row's values.
            holder.Text1.Text = item.GetText(context);
            holder.Text1.Checked = item.IsChecked;

            return convertView;
        }

        /// <summary>
        /// IsChecked is flipped before the base call, so handlers there see the new state. The
        /// checkmark on screen changes only when GetItemView draws the row again.
        /// </summary>
        public override void OnRowClick(View sender, int position, int sectionIndex, int rowIndex)
        {
            RightMenuRowToggle2Holder holder = sender.Tag as RightMenuRowToggle2Holder;
            RightMenuRowToggleInfo<TValue> item = GetItem(holder.RowIndex);
            item.IsChecked = !item.IsChecked;

            base.OnRowClick(sender, position, sectionIndex, rowIndex);
        }
    }

    /// <summary>
    /// Caches the icon and checkable text views of one toggle row, along with the position fields
    /// it inherits.
    /// </summary>
    public class RightMenuRowToggle2Holder : BaseAdapterItemHolder
    {
        public ImageView Image1;
        public CheckedTextView Text1;

        public RightMenuRowToggle2Holder() : base()
        {

        }
    }
}
