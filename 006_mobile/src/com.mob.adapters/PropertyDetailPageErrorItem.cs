/*
 * Renders numbered error rows in a property detail list. The abstract list item holds
 * ErrorExtraData entries and pairs each row view with a holder that caches the row's single
 * TextView. GetItemView looks up the entry for rowIndex. On first use it inflates the error row
 * layout and stores a new holder in the view's Tag; for a recycled view it reads the holder back
 * from the Tag. It then writes the formatted message through the cached text view.
 */
namespace VELSANIA.UI.RichObject.PropertyDetail
{
    using System.Collections.Generic;
    using Android.Content;
    using Android.Views;
    using Android.Widget;
    using VELSANIA.Core.Error;
    using VELSANIA.Core.Resources.Strings;
    using Common.Controls;
    using VELSANIA.UI;

    /// <summary>
    /// PropertyDetailPageErrorItem.
    /// </summary>
    public abstract class PropertyDetailPageErrorItem : ListItem<ErrorExtraData, PropertyDetailPageErrorRowHolder>
    {
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="MOB.UI.RichObject.PropertyDetail.PropertyDetailPageErrorItem" />
        /// class.
        /// </summary>
        /// <param name="header">Header.</param>
        /// <param name="data">Data.</param>
        public PropertyDetailPageErrorItem(string header, List<ErrorExtraData> data)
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
            PropertyDetailPageErrorRowHolder holder;
            // The entry is looked up by rowIndex, the row's index within its section, and not by
            // the list-wide position.
            var item = GetItem(rowIndex);

            if (convertView == null)
            {
                // The view is inflated with a null parent, so it is not attached here; the caller
                // adds the returned view to the list.
                convertView = LayoutInflater.From(context).Inflate(Resource.Layout.property_detail_error_list_row, null);
                holder = new PropertyDetailPageErrorRowHolder();
                holder.Position = position;
                holder.SectionIndex = sectionIndex;
                holder.RowIndex = rowIndex;

                holder.TextTitle = convertView.FindViewById<TextView>(Resource.Id.PropertyErrorRow_Txt);
                convertView.Tag = holder;
            }
            else
            {
                // A recycled view is assumed to come from this method, since only that path puts a
                // PropertyDetailPageErrorRowHolder in Tag. The index fields are rewritten because
                // the holder may still describe the row it showed before.
                holder = (PropertyDetailPageErrorRowHolder)convertView.Tag;

                holder.Position = position;
                holder.SectionIndex = sectionIndex;
                holder.RowIndex = rowIndex;
            }

            // The row number passed to the format string is 1-based, followed by the entry's
            // message. For example, rowIndex 0 with message "Timeout" passes 1 and "Timeout".
            holder.TextTitle.Text = string.Format(Strings.PropertyDetail_ListErr_Message, rowIndex + 1, item.Message);

            return convertView;
        }
    }

    /// <summary>
    /// PropertyDetailPageErrorRowHolder.
    /// </summary>
    public class PropertyDetailPageErrorRowHolder : BaseAdapterItemHolder
    {
        /// <summary>
        /// The text title.
        /// </summary>
        public TextView TextTitle;
    }
}
