/*
 * Holds one row's icon, name text and expand arrow, and forwards taps on the whole row and on the
 * arrow to the two callbacks supplied by the adapter. Each callback gets AdapterPosition read at
 * tap time rather than at bind time, so it follows rows that have moved since binding.
 */
using System;

using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace VELSANIA.UI.Main.Location
{
    internal class LocationTreeSelectionAdapterViewHolder
        : RecyclerView.ViewHolder
    {
        /// <summary>
        /// Control mapping
        /// </summary>
        public ImageView LeftImage { get; set; }
        public TextView LocationNameText { get; set; }
        public ImageView RightImage { get; set; }

        public LocationTreeSelectionAdapterViewHolder(View itemView, Action<int> rowClickEvent, Action<int> rightImageClickEvent) : base(itemView)
        {
            // pull control mappings
            LeftImage = itemView.FindViewById<ImageView>(Resource.Id.location_tree_selection_row_img_location);
            LocationNameText = itemView.FindViewById<TextView>(Resource.Id.location_tree_selection_row_txt_location);
            RightImage = itemView.FindViewById<ImageView>(Resource.Id.location_tree_selection_row_img_expand);

            itemView.Click += (object sender, EventArgs e) => rowClickEvent(AdapterPosition);
            // Attaching a click handler makes the arrow clickable, so a tap on it is handled here
            // rather than by the row's handler.
            RightImage.Click += (object sender, EventArgs e) => rightImageClickEvent(AdapterPosition);
        }
    }
}
