namespace VELSANIA.UI.RichObject.PropertyDetail
{
    using System.Collections.Generic;
    using System.Linq;
    using Android.Content;
    using Android.Support.V4.Widget;
    using Android.Views;
    using Android.Widget;
    using VELSANIA.Core;
    using VELSANIA.Core.ResourcesData.Controller;
    using VELSANIA.Core.ResourcesData.Model;
    using VELSANIA.UI.Common.Controls;
    using Resource = VELSANIA.UI.Resource;

    /// <summary>
    /// PropertyDetailPageItem.
    /// </summary>
    public class PropertyDetailPageItem<TObj> : ListItem<ObjRowData<TObj>, PropertyDetailPageRowHolder>, IEditablePageAdapter
    {
        /// <summary>
        /// Gets or sets a value indicating whether the required row should
        /// be shown
        /// </summary>
        public bool ShowIsRequiredIndicator { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the rows can be edited.
        /// </summary>
        public bool CanEdit { get; set; }

        /// <summary>
        /// Gets the item count.
        /// </summary>
        /// <value>The item count.</value>
        public override int ItemCount
        {
            get
            {
                // Only visible rows are counted, so ItemCount matches the range GetItem accepts.
                return StrongTypeItems.Where((i) => i.Visible).Count();
            }
        }

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <returns>The item.</returns>
        /// <param name="position">Position.</param>
        public override ObjRowData<TObj> GetItem(int position)
        {
            // position indexes the visible rows only, not StrongTypeItems. For example, with three
            // stored rows and the second hidden, position 1 returns the third stored row. A
            // position at or beyond ItemCount throws from ElementAt. The list is re-filtered on
            // every call.
            return StrongTypeItems.Where((i) => i.Visible).ElementAt(position);
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="MOB.UI.RichObject.PropertyDetail.PropertyDetailPageItem{TObj}" /> class.
        /// </summary>
        /// <param name="header">Header.</param>
        /// <param name="data">Data.</param>
        public PropertyDetailPageItem(string header, List<ObjRowData<TObj>> data)
            : base(header, data)
        {
        }

        /// <summary>
        /// Gets the item view.
        /// </summary>
        /// <returns>The item view.</returns>
        /// <param name="context">Context.</param>
        /// <param name="position">Position.</param>
        /// <param name="sectionIndex">Section index.</param>
        /// <param name="rowIndex">Row index.</param>
        /// <param name="convertView">Convert view.</param>
        /// <param name="parent">Parent.</param>
        public override View GetItemView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent)
        {
            PropertyDetailPageRowHolder holder;
            // rowIndex goes through the visible-only GetItem, so hidden rows never get a view.
            var item = GetItem(rowIndex);

            if (convertView == null)
            {
                // Inflation and the FindViewById lookups happen once per view. Later binds reuse
                // the holder stored in Tag.
                convertView = LayoutInflater.From(context).Inflate(Resource.Layout.property_detail_list_row, null);
                holder = new PropertyDetailPageRowHolder();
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
                // A recycled view keeps the indices of its previous row, so they are reset before
                // binding.
                holder = (PropertyDetailPageRowHolder)convertView.Tag;

                holder.Position = position;
                holder.SectionIndex = sectionIndex;
                holder.RowIndex = rowIndex;
            }

            // Every branch sets the background and both text appearances. A recycled view
            // therefore never keeps the styling of its previous row's status.
            switch (item.Status)
            {
                case ObjRowStatus.Offline:
                    convertView.SetBackgroundResource(Resource.Drawable.app_list_selector_offline);
                    TextViewCompat.SetTextAppearance(holder.TextTitle, Resource.Style.TextAppearance_Medium_Offline);
                    TextViewCompat.SetTextAppearance(holder.TextContent, Resource.Style.TextAppearance_Small_Offline);
                    break;

                case ObjRowStatus.Failed:
                    convertView.SetBackgroundResource(Resource.Drawable.app_list_selector_failed);
                    TextViewCompat.SetTextAppearance(holder.TextTitle, Resource.Style.TextAppearance_Medium_Failed);
                    TextViewCompat.SetTextAppearance(holder.TextContent, Resource.Style.TextAppearance_Small_Failed);
                    break;

                default:
                    convertView.SetBackgroundResource(Resource.Drawable.app_list_selector);
                    TextViewCompat.SetTextAppearance(holder.TextTitle, global::Android.Resource.Style.TextAppearanceDeviceDefaultMedium);
                    TextViewCompat.SetTextAppearance(holder.TextContent, global::Android.Resource.Style.TextAppearanceDeviceDefaultSmall);
                    break;
            }

            // The marker appears only on required, editable rows, and only when
            // ShowIsRequiredIndicator is set. It shows the done colour only when the value is
            // non-empty and passes CheckMinMax.
            if (ShowIsRequiredIndicator && item.Metadata.Required && !item.Metadata.ReadOnly)
            {
                holder.ImageRequired.SetImageResource(!item.Property.IsEmptyValue() && item.Property.CheckMinMax() ? Resource.Color.property_edit_row_required_done_background : Resource.Color.property_edit_row_required_notdone_background);
            }
            else
            {
                // Setting transparent clears a marker colour left behind by a recycled row.
                holder.ImageRequired.SetImageResource(Resource.Color.transparent);
            }

            // An empty or null value hides the content line, so the row shows only its title.
            if (string.IsNullOrEmpty(item.Value))
            {
                holder.TextContent.Visibility = ViewStates.Gone;
            }
            else
            {
                holder.TextContent.Visibility = ViewStates.Visible;
            }

            holder.TextTitle.Text = item.Caption;
            holder.TextContent.Text = item.Value;

            // Do not allow us to edit read-only values, or values of a read-only Object
            holder.ImageIcon.Visibility = CoreManager.Instance.ServerSettings.ReadOnly || item.Metadata.ReadOnly || !CanEdit ? ViewStates.Gone : ViewStates.Visible;
            holder.ImageIcon.SetImageResource(Resource.Drawable.ic_menu_more);

            return convertView;
        }

        /// <summary>
        /// Gets the type of the header view.
        /// </summary>
        /// <returns>The header view type.</returns>
        public override int GetHeaderViewType()
        {
            // Headers and items report different view types. Recycling stays within one type, so
            // GetItemView is never handed a header view whose Tag would fail the holder cast.
            return 0;
        }

        /// <summary>
        /// Gets the type of the item view.
        /// </summary>
        /// <returns>The item view type.</returns>
        /// <param name="position">Position.</param>
        public override int GetItemViewType(int position)
        {
            // All item rows share one layout and one holder type, so a single item view type is
            // enough.
            return 1;
        }
    }

    /// <summary>
    /// PropertyDetailPageRowHolder.
    /// </summary>
    public class PropertyDetailPageRowHolder : BaseAdapterItemHolder
    {
        /// <summary>
        /// The image required.
        /// </summary>
        public ImageView ImageRequired;

        /// <summary>
        /// The text title.
        /// </summary>
        public TextView TextTitle;

        /// <summary>
        /// The text content.
        /// </summary>
        public TextView TextContent;

        /// <summary>
        /// The image icon.
        /// </summary>
        public ImageView ImageIcon;
    }
}
