namespace VELSANIA.UI.RichObject.PropertySelection
{
    using System.Linq;
    using Android.Content;
    using Android.Graphics.Drawables;
    using Android.Support.V4.Content;
    using Android.Views;
    using Android.Widget;
    using Java.Lang;
    using VELSANIA.Core.ResourcesData.Controller;
    using VELSANIA.Core.ResourcesData.Model;
    using System.Collections.Generic;
    using global::Common.Util;

    /// <summary>
    /// PropertySelectionAdapter.
    /// </summary>
    public class PropertySelectionAdapter : BaseAdapter
    {
        /// <summary>
        /// The context.
        /// </summary>
        private Context mContext;

        /// <summary>
        /// The full items.
        /// </summary>
        private List<PropertySelectionData> mFullItems;

        /// <summary>
        /// The items.
        /// </summary>
        private List<PropertySelectionData> mItems;

        /// <summary>
        /// Both check drawables are loaded once in the constructor and shared by every row, rather
        /// than fetched on each GetView.
        /// </summary>
        private Drawable mCheckOnDrawable;

        private Drawable mCheckOffDrawable;
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="MOB.UI.RichObject.PropertySelection.PropertySelectionAdapter" /> class.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="items">Items.</param>
        public PropertySelectionAdapter(Context context, IEnumerable<PropertySelectionData> items)
        {
            mContext = context;
            // The input is copied so later changes to the caller's sequence do not affect the
            // adapter. mFullItems keeps every entry, and mItems holds what is displayed.
            mFullItems = new List<PropertySelectionData>(items);
            // mItems must exist before HandleItemListChanged runs, because that method clears it
            // and then refills it.
            mItems = new List<PropertySelectionData>();
            // At this point the displayed list is the full list.
            HandleItemListChanged(mFullItems.AsEnumerable());
            mCheckOnDrawable = ContextCompat.GetDrawable(mContext, Resource.Drawable.btn_check_on);
            mCheckOffDrawable = ContextCompat.GetDrawable(mContext, Resource.Drawable.btn_check_off);
        }

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <returns>The item.</returns>
        /// <param name="position">Position.</param>
        public override Object GetItem(int position)
        {
            // An out-of-range position yields null instead of throwing. Rows are wrapped for Java
            // because BaseAdapter.GetItem returns a Java object.
            return position < 0 || position >= mItems.Count ? null : JavaTypeConverter.ToJavaObject(mItems[position]);
        }

        /// <summary>
        /// Gets the item identifier.
        /// </summary>
        /// <returns>The item identifier.</returns>
        /// <param name="position">Position.</param>
        public override long GetItemId(int position)
        {
            // The id is just the position, so it does not stay attached to an entry if the list
            // changes.
            return position;
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public override int Count
        {
            get
            {
                return mItems.Count;
            }
        }

        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <returns>The view.</returns>
        /// <param name="position">Position.</param>
        /// <param name="convertView">Convert view.</param>
        /// <param name="parent">Parent.</param>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = GetItem(position);
            // The row data is unwrapped from the Java wrapper that GetItem produced.
            var itemdata = item.ToNetObject<PropertySelectionData>();

            PropertySelectionViewHolder holder;
            var view = convertView;

            // The holder in Tag avoids repeating the FindViewById lookups when a view is recycled.
            if (view == null)
            {
                view = LayoutInflater.From(mContext).Inflate(Resource.Layout.property_selection_list_row, null);
                holder = new PropertySelectionViewHolder()
                {
                    Label = view.FindViewById<TextView>(Resource.Id.label),
                    Description = view.FindViewById<TextView>(Resource.Id.description),
                    More = view.FindViewById<ImageView>(Resource.Id.more),
                    Check = view.FindViewById<ImageView>(Resource.Id.chk)
                };

                view.Tag = holder;
            }
            else
            {
                holder = (PropertySelectionViewHolder)view.Tag;
            }

            // Label, check image and description are reassigned on every call because the view may
            // still show another row's data.
            holder.Label.Text = itemdata.Text;
            holder.Check.SetImageDrawable(itemdata.IsSelected ? mCheckOnDrawable : mCheckOffDrawable);
            holder.Description.Text = itemdata.Description;

            // Node rows show only the check mark. List rows hide it and show the More indicator
            // and the description instead.
            if (itemdata.NodeType == TreeNodeType.Node)
            {
                holder.More.Visibility = ViewStates.Gone;
                holder.Check.Visibility = ViewStates.Visible;
                holder.Description.Visibility = ViewStates.Gone;
            }
            else if (itemdata.NodeType == TreeNodeType.List)
            {
                holder.More.Visibility = ViewStates.Visible;
                holder.Check.Visibility = ViewStates.Gone;
                holder.Description.Visibility = ViewStates.Visible;
            }
            else
            {
                // Any other node type is logged and then laid out like a List row.
                D.LogW("Unsupported node type");
                holder.More.Visibility = ViewStates.Visible;
                holder.Check.Visibility = ViewStates.Gone;
                holder.Description.Visibility = ViewStates.Visible;
            }

            return view;
        }

        /// <summary>
        /// Handles the item list changed.
        /// </summary>
        /// <param name="items">Items.</param>
        private void HandleItemListChanged(IEnumerable<PropertySelectionData> items)
        {
            // Clearing before adding replaces the displayed entries instead of appending to them.
            // NotifyDataSetChanged makes the list re-read Count and redraw.
            mItems.Clear();
            mItems.AddRange(items);
            NotifyDataSetChanged();
        }

        /// <summary>
        /// PropertySelectionViewHolder.
        /// </summary>
        private class PropertySelectionViewHolder : Object
        {
            /// <summary>
            /// Gets or sets the label.
            /// </summary>
            /// <value>The label.</value>
            public TextView Label { get; set; }

            /// <summary>
            /// Gets or sets the description.
            /// </summary>
            /// <value>The description.</value>
            public TextView Description { get; set; }

            /// <summary>
            /// Gets or sets the more.
            /// </summary>
            /// <value>The more.</value>
            public ImageView More { get; set; }

            /// <summary>
            /// Gets or sets the check.
            /// </summary>
            /// <value>The check.</value>
            public ImageView Check { get; set; }
        }
    }
}
