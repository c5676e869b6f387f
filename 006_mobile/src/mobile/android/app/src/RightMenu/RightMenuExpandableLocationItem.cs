/*
 * Builds a right-menu section of locations. Top-level locations are listed in order, and the
 * ExpandedLocations children are inserted right after the top-level location whose Guid equals
 * ExpandedLocationId. Setting TopLevelLocations, ExpandedLocations or ExpandedLocationId rebuilds
 * Items and the Guid lookup dictionaries. GetItemView uses those dictionaries to pick each row's
 * right icon. Row views are reused through a holder kept in each view's Tag. "Farm" rows ignore
 * clicks unless IsAllowFullLocationClicked is set, and right-icon clicks are raised through
 * RowIconClick with the row's location.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.Main.RightMenu
{
    public abstract class RightMenuExpandableLocationItem : ListItem<LocationsCacheTable, RightMenuExpandableLocationItemHolder>
    {
        /// <summary>
        /// Event the is raised when the right icon is clicked
        /// </summary>
        public event System.Action<object, LocationsCacheTable> RowIconClick;

        /// <summary>
        /// Guid-keyed copy of TopLevelLocations, used by GetItemView to tell top-level rows from
        /// child rows.
        /// </summary>
        private Dictionary<string, LocationsCacheTable> mTopLevelLocationsTables;
        private List<LocationsCacheTable> mTopLevelLocations;
        public List<LocationsCacheTable> TopLevelLocations {
            get { return mTopLevelLocations; }
            set {
                // This is a reference comparison. Assigning the same list instance again skips the
                // rebuild, even if its contents changed.
                if (mTopLevelLocations != value)
                {
                    mTopLevelLocations = value;
                    mTopLevelLocationsTables.Clear();
                    // A replacing list must be non-null, and its Guids must be unique, because
                    // Dictionary.Add throws on a duplicate key.
                    foreach (LocationsCacheTable item in mTopLevelLocations)
                    {
                        mTopLevelLocationsTables.Add(item.Guid, item);
                    }
                    UpdateLocationList();
                }
            }
        }

        /// <summary>
        /// Guid-keyed copy of ExpandedLocations, rebuilt whenever a different list instance is
        /// assigned.
        /// </summary>
        private Dictionary<string, LocationsCacheTable> mExpandedLocationsTable;
        private List<LocationsCacheTable> mExpandedLocations;
        public List<LocationsCacheTable> ExpandedLocations {
            get { return mExpandedLocations; }
            set {
                if (mExpandedLocations != value)
                {
                    mExpandedLocations = value;
                    mExpandedLocationsTable.Clear();
                    // The same rule applies here: a non-null list with unique Guids, or Add
                    // throws.
                    foreach (LocationsCacheTable item in mExpandedLocations)
                    {
                        mExpandedLocationsTable.Add(item.Guid, item);
                    }
                    UpdateLocationList();
                }
            }
        }

        private string mSelectedLocationId;
        /// <summary>
        /// Unlike the other setters, this one does not rebuild Items. A new selection is reflected
        /// in backgrounds when rows are redrawn, and in expansion only after the next rebuild.
        /// </summary>
        public string SelectedLocationId {
            get { return mSelectedLocationId; }
            set
            {
                if (mSelectedLocationId != value)
                {
                    mSelectedLocationId = value;
                }
            }
        }

        private string mExpandedLocationId;
        public string ExpandedLocationId {
            get { return mExpandedLocationId; }
            set
            {
                if (mExpandedLocationId != value)
                {
                    mExpandedLocationId = value;
                    // Rebuilds so the children move under the newly expanded top-level location,
                    // or disappear if no Guid matches.
                    UpdateLocationList();
                }
            }
        }

        /// <summary>
        /// Clears and refills Items from the current lists. Expansion happens only when
        /// SelectedLocationId and ExpandedLocations are non-null. Example: with top-level A, B, C,
        /// ExpandedLocationId equal to B's Guid, and children x, y, the list becomes A, B, x, y, C.
        /// </summary>
        private void UpdateLocationList()
        {
            Items.Clear();
            if (TopLevelLocations != null)
            {
                foreach (var itemTopLevel in TopLevelLocations)
                {
                    Items.Add(itemTopLevel);
                    if (SelectedLocationId != null && ExpandedLocations != null && itemTopLevel.Guid == ExpandedLocationId)
                    {
                        foreach (var item in ExpandedLocations)
                        {
                            Items.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts with no header and an empty list; the location lists are supplied later through
        /// Initialize or the setters.
        /// </summary>
        public RightMenuExpandableLocationItem() : this(null, new List<LocationsCacheTable>())
        {
        }

        public RightMenuExpandableLocationItem(string header, List<LocationsCacheTable> items) : base(header, items)
        {
            // Created before any setter can run, because the list setters call Clear on them.
            mTopLevelLocationsTables = new Dictionary<string, LocationsCacheTable>();
            mExpandedLocationsTable = new Dictionary<string, LocationsCacheTable>();
        }


        /// <summary>
        /// Each setter may rebuild Items on its own. SelectedLocationId is set before
        /// ExpandedLocationId so that setter's rebuild already sees the selection. The final call
        /// covers the case where only SelectedLocationId changed and no setter rebuilt.
        /// </summary>
        public void Initialize(
            List<LocationsCacheTable> topLevelLocations, 
            List<LocationsCacheTable> expandedLevelLocations, 
            string selectedLocationId,
            string expandedLocationId)
        {
            TopLevelLocations = topLevelLocations;
            ExpandedLocations = expandedLevelLocations;
            SelectedLocationId = selectedLocationId;
            ExpandedLocationId = expandedLocationId;
            UpdateLocationList();
        }

        public override View GetItemView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent)
        {
            RightMenuExpandableLocationItemHolder holder;
            // rowIndex is the row's index within this section's Items.
            LocationsCacheTable item = GetItem(rowIndex);

            //if no row exists then create another
            if (convertView == null)
            {
                // New row: the layout is inflated and its four views are looked up once and kept
                // in a holder, so recycled rows skip FindViewById.
                convertView = LayoutInflater.From(context).Inflate(Resource.Layout.right_menu_locations_list_expandable_row, null);
                holder = new RightMenuExpandableLocationItemHolder();
                holder.Position = position;
                holder.SectionIndex = sectionIndex;
                holder.RowIndex = rowIndex;
                holder.Container = convertView.FindViewById(Resource.Id.RightMenuListRow_Lyt);
                holder.LeftIcon = convertView.FindViewById<ImageView>(Resource.Id.RightMenuListRow_Img_Location);
                holder.Text = convertView.FindViewById<TextView>(Resource.Id.RightMenuListRow_Txt_Location);
                holder.RightIcon = convertView.FindViewById<ImageView>(Resource.Id.RightMenuListRow_Img_Expand);

                //if it has a right icon, then handle its click
                holder.RightIcon.Click += HandleRowIconClick;

                //setup the context
                convertView.Tag = holder;
                // The icon also carries the holder, so HandleRowIconClick can find the row from
                // the clicked icon alone. The click handler is attached only when a view is
                // inflated, not on each reuse.
                holder.RightIcon.Tag = holder;
            }
            else
            {
                // A recycled view may now show a different row, so the indexes that click handlers
                // read through Tag are refreshed.
                holder = (RightMenuExpandableLocationItemHolder)convertView.Tag;
                holder.Position = position;
                holder.SectionIndex = sectionIndex;
                holder.RowIndex = rowIndex;
            }

            // Update selected settings
            if (SelectedLocationId == item.Guid)
            {
                // The themed selector marks the selected location. Every other row is reset to the
                // plain selector, because a recycled view keeps its last background.
                holder.Container.SetBackgroundResource(Resource.Drawable.app_list_selector_theme);
            }
            else
            {
                holder.Container.SetBackgroundResource(Resource.Drawable.app_list_selector);
            }

            // The left icon is chosen from the location's Type.
            holder.LeftIcon.SetImageResource(Resource.Drawable.GetLocationResourceId(item.Type));

            holder.Text.Text = item.DisplayName;

            if (TopLevelLocations != null)
            {
                // Top-level rows other than "Farm" get an arrow showing whether they are expanded.
                // Child rows and all other rows get no right icon.
                if(mTopLevelLocationsTables.ContainsKey(item.Guid) && item.Type != "Farm")
                {
                    if (ExpandedLocationId == item.Guid)
                    {
                        holder.RightIcon.SetImageResource(Resource.Drawable.ic_menu_expanded);
                    }
                    else 
                    {
                        holder.RightIcon.SetImageResource(Resource.Drawable.ic_menu_expandable);
                    }
                }
                else if(mExpandedLocationsTable.ContainsKey(item.Guid))
                {
                    holder.RightIcon.SetImageDrawable(null);
                }
                else
                {
                    holder.RightIcon.SetImageDrawable(null);
                }
            }

            return convertView;
        }

        /// <summary>
        /// Indicates a Location is clicked regardless
        /// either it is a top-level location or not
        /// </summary>
        private bool mIsAllowFullLocationClicked = false;
        /// <summary>
        /// When true, every row click is passed to the base handler, Farm rows included. The
        /// default is false.
        /// </summary>
        public bool IsAllowFullLocationClicked {
            get { return mIsAllowFullLocationClicked; }
            set
            {
                if (mIsAllowFullLocationClicked != value)
                {
                    mIsAllowFullLocationClicked = value;
                }
            }
        }

        /// <summary>
        /// sender must be a row view built by GetItemView, since its Tag holder supplies the
        /// RowIndex used to find the location.
        /// </summary>
        public override void OnRowClick(View sender, int position, int sectionIndex, int rowIndex)
        {
            if (IsAllowFullLocationClicked)
            {
                base.OnRowClick(sender, position, sectionIndex, rowIndex);
            }
            else
            {
                RightMenuExpandableLocationItemHolder holder = sender.Tag as RightMenuExpandableLocationItemHolder;

                LocationsCacheTable item = GetItem(holder.RowIndex);

                //a farm row cannot be clicked
                if (item.Type != "Farm")
                {
                    base.OnRowClick(sender, position, sectionIndex, rowIndex);
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// sender is the right icon, whose Tag holds the row holder set in GetItemView.
        /// RowIconClick receives the icon view and that row's location; with no subscribers,
        /// nothing happens.
        /// </summary>
        protected virtual void HandleRowIconClick(object sender, System.EventArgs e)
        {
            RightMenuExpandableLocationItemHolder holder = (sender as View).Tag as RightMenuExpandableLocationItemHolder;

            LocationsCacheTable item = GetItem(holder.RowIndex);

            if (RowIconClick != null)
            {
                RowIconClick.Invoke(sender, item);
            }
        }
    }

    /// <summary>
    /// Caches the views of one inflated location row. The position fields it inherits are refreshed
    /// by GetItemView on every reuse.
    /// </summary>
    public class RightMenuExpandableLocationItemHolder : BaseAdapterItemHolder
    {
        public View Container;
        public ImageView LeftIcon;
        public TextView Text;
        public ImageView RightIcon;

        public RightMenuExpandableLocationItemHolder() : base() { }
    }
}
