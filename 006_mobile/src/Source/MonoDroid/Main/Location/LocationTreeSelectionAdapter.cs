/*
 * Feeds a flat list of location rows to a RecyclerView and draws each row's type icon, name,
 * expand arrow and selected background. The view holder reports row taps and arrow taps by
 * position to Row_Click and Expanded_Click. Those methods change flags on the row objects in the
 * list and raise RowClicked or ExpandClicked for the owning fragment to act on. The list is held
 * by reference, so anyone else holding the same list sees these flag changes.
 */
using System;
using System.Collections.Generic;

using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Resources.Strings;
using Android.Widget;

namespace VELSANIA.UI.Main.Location
{
	internal class LocationTreeSelectionAdapter
        : RecyclerView.Adapter
	{
        private List<ExpandableLocationTable> mLocations = null;
        public List<ExpandableLocationTable> Locations
        {
            get
            {
                return mLocations;
            }
            set
            {
				// The comparison is by reference, so assigning the same list instance after
				// changing its contents does not refresh the view; callers must notify in that
				// case.
				if (mLocations != value)
				{
					mLocations = value;
					NotifyDataSetChanged();
				}
            }
        }

		public event Action<ExpandableLocationTable> ExpandClicked;
		public event Action<ExpandableLocationTable> RowClicked;

		public override int ItemCount
		{
			get
			{
				// Assumes a non-null list; a null list throws here.
				return mLocations.Count;
			}
		}

		public LocationTreeSelectionAdapter(List<ExpandableLocationTable> locations)
		{
			mLocations = locations;
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // pull
            ExpandableLocationTable data = mLocations[position];
			// The "as" cast gives null for any other holder type; OnCreateViewHolder only creates
			// this type.
			LocationTreeSelectionAdapterViewHolder vh = holder as LocationTreeSelectionAdapterViewHolder;

            // set selector right image
			vh.LeftImage.SetImageResource(Resource.Drawable.GetLocationResourceId(data.Type));
			vh.LocationNameText.Text = data.DisplayName;
			// Non-expandable rows clear the arrow explicitly, because a recycled view may still
			// show the arrow of the row it last displayed.
			if (data.IsExpandable)
			{
                vh.RightImage.SetImageResource(data.IsExpanded ? Resource.Drawable.ic_menu_expanded : Resource.Drawable.ic_menu_expandable);
            }
			else
			{
				vh.RightImage.SetImageDrawable(null);
			}
                

            // bind events
			vh.ItemView.Clickable = data.IsSelectable;
			// The highlight needs both flags, so a row marked selected but not selectable is drawn
			// with the plain selector.
			vh.ItemView.Selected = data.IsSelectable && data.IsSelected;
			vh.ItemView.SetBackgroundResource((data.IsSelectable && data.IsSelected) ? Resource.Drawable.app_list_selector_theme : Resource.Drawable.app_list_selector);
		}

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Inflating with a null parent means the row root's layout attributes are not applied
            // against the RecyclerView.
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.location_tree_selection_row, null);
			var vh = new LocationTreeSelectionAdapterViewHolder(itemView, Row_Click, Expanded_Click);

            return vh;
        }

		/// <summary>
		/// Taps on non-expandable rows are ignored. Otherwise IsExpanded is flipped on the shared
		/// row object. This row is not redrawn here; inserting or removing child rows is left to
		/// the ExpandClicked handler.
		/// </summary>
		private void Expanded_Click(int position)
		{
			// validation
			if (mLocations[position].IsExpandable == false)
			{
				return;
			}

            // flip flag
				mLocations[position].IsExpanded = !mLocations[position].IsExpanded;

            // expand/collapse list
				ExpandClicked?.Invoke(mLocations[position]);
		}

		/// <summary>
		/// Keeps a single selection. Every selected row is cleared and redrawn, then the tapped row
		/// is marked. For example, with row 1 selected, a tap on row 3 clears and redraws row 1,
		/// sets and redraws row 3, and raises RowClicked with row 3. A tap on an unselectable row
		/// changes nothing.
		/// </summary>
		private void Row_Click(int position)
		{
            // validation
			if (mLocations[position].IsSelectable == false)
			{
                return;
            }

            // select list
			for (int index = 0; index < mLocations.Count; index++)
			{
                // for the selected one
				if (mLocations[index].IsSelected)
				{
					mLocations[index].IsSelected = false;
					NotifyItemChanged(index);
                }
            }

            // set new selected
			mLocations[position].IsSelected = true;
			NotifyItemChanged(position);

            // notify
			RowClicked?.Invoke(mLocations[position]);
        }
	}
}
