/*
 * Builds the right-hand sliding menu for a survey detail screen. It has an options section whose
 * rows call into the parent detail fragment, and a locations section with one toggle row per
 * location, where the current location is checked. The parent pushes data in through its
 * OnLocationsLoaded and OnLocationsChanged events; the constructor that takes a parent subscribes
 * to them and OnDestroy unsubscribes. InitializeOptionsMenu must create the locations section
 * before Locations or CurrentLocationPosition can change its rows; until then they only store
 * values that CreateLocationMenu reads later.
 */
using VELSANIA.UI.Main.RightMenu;
using VELSANIA.UI;
using System.Collections.Generic;
using System.Linq;
using VELSANIA.UI.Common.Controls;
using VELSANIA.Plugins.Survey.Core.Model;

using VELSANIA.Core.Resources.Strings;

using VELSANIA.Plugins.History.Core.Resources.Strings;
using android.slidingmenu.lib;

namespace VELSANIA.Plugins.Survey.UI
{
	public class SurveyDetailRightMenuFragment
		: BaseRightMenuFragment<SurveyDetailRightMenuViewType>
	{
	    /// <summary>
	    /// Values carried by the option rows; HandleRowClicked switches on them to pick the parent
	    /// call.
	    /// </summary>
	    private enum Options
	    {
	        KeyValues,
	        Sorting,
	        Refresh,
	        SelectHistoryRange,
			ShowPen
	    }

	    private class SurveyDetailRightMenuNormalRowItem
	        : RightMenuItem<Options>
	    {
	        /// <summary>
	        /// Unlike the locations section, which uses SurveyDetailRightMenuViewType values, this
	        /// section reports -1 for its header and 1 for every row.
	        /// </summary>
	        public override int GetHeaderViewType()
	        {
	            return -1;
	        }

	        public override int GetItemViewType(int position)
	        {
	            return 1;
	        }
	    }

	    private class SurveyDetailRightMenuLocationRowItem
	        : RightMenuToggleItem2<SurveyRowData>
	    {
	        public override int GetHeaderViewType()
	        {
	            return (int) SurveyDetailRightMenuViewType.Header;
	        }

	        public override int GetItemViewType(int position)
	        {
	            return (int) SurveyDetailRightMenuViewType.LocationItem;
	        }
	    }

        /// <summary>
        /// Null when the parameterless constructor is used; clicks then reach no parent, but the
        /// menu is still shown above.
        /// </summary>
        private SurveyDetailFragment mParent;

        /// <summary>
        /// Assigned in InitializeOptionsMenu and null before it, so the Locations and
        /// CurrentLocationPosition setters skip row updates until then.
        /// </summary>
        private SurveyDetailRightMenuLocationRowItem mLocationList;
	    
	    public SurveyDetailRightMenuFragment()
	    {
	        
	    }

	    public SurveyDetailRightMenuFragment(SurveyDetailFragment parent)
	    {
	        mParent = parent;
	        mParent.OnLocationsLoaded += HandleOnLocationsLoaded;
	        mParent.OnLocationsChanged += HandleOnLocationsChanged;
	    }

	    private List<SurveyRowData> mLocations;
	    public List<SurveyRowData> Locations
	    {
	        get { return mLocations; }
	        set
	        {
	            // This is a reference comparison, so assigning the same list instance again, even
	            // after changing its contents, does not rebuild the rows.
	            if (mLocations != value)
	            {
	                mLocations = value;
	                UpdateLocations();
	                NotifyDataSetChanged();
	            }
	        }
	    }

	    private int mCurrentLocationPosition;
	    public int CurrentLocationPosition
	    {
	        get { return mCurrentLocationPosition; }
	        set
	        {
	            if (mCurrentLocationPosition != value)
	            {
	                // Unchecks the old row only if the old position indexes an existing location.
	                // For example, old position 3 with 2 locations is skipped.
	                if (mLocationList != null && mCurrentLocationPosition >= 0 && mLocations != null && mLocations.Count > mCurrentLocationPosition)
	                {
	                    mLocationList.GetItem(mCurrentLocationPosition).IsChecked = false;
	                }

	                mCurrentLocationPosition = value;

                    // The same range check applies to the new position, so a value such as -1
                    // leaves no row checked.
                    if (mLocationList != null && mCurrentLocationPosition >= 0 && mLocations != null && mLocations.Count > mCurrentLocationPosition)
                    {
                        mLocationList.GetItem(mCurrentLocationPosition).IsChecked = true;
                    }

	                NotifyDataSetChanged();
	            }
	        }
	    }

	    protected override void InitializeOptionsMenu()
		{
		    var options = new SurveyDetailRightMenuNormalRowItem
		    {
		        Header = Strings.RightMenu_Header_Options,
                Items = CreateOptionsMenu().ToList(),
		    };

		    options.RowClicked += HandleRowClicked;

		    // Rows come from whatever Locations holds now, so a list loaded before this call
		    // appears immediately.
		    mLocationList = new SurveyDetailRightMenuLocationRowItem
		    {
		        Header = Strings.RightMenu_Header_Locations,
				Items = CreateLocationMenu().ToList(),
		    };

            mLocationList.RowClicked += HandleLocationRowClicked;

		    var listItems = new List<IListItem>
		    {
		        options,
				mLocationList
		    };

		    ListItems = listItems;
        }

	    private IEnumerable<RightMenuRowInfo<Options>> CreateOptionsMenu()
	    {
	        yield return new RightMenuRowInfo<Options>
	        {
	            LeftIconResId = Resource.Drawable.ic_action_key_values,
                Text = Strings.RightMenu_KeyInfo_Option_SelectKV,
                Value = Options.KeyValues,
	        };
	        yield return new RightMenuRowInfo<Options>
	        {
	            LeftIconResId = Resource.Drawable.ic_action_reorder,
                Text = Strings.RightMenu_KeyInfo_Option_SortKV,
                Value = Options.Sorting,
	        };
	        yield return new RightMenuRowInfo<Options>
	        {
	            LeftIconResId = Resource.Drawable.ic_menu_refresh,
                Text = Strings.RightMenu_Option_Refresh,
                Value = Options.Refresh,
	        };
	        yield return new RightMenuRowInfo<Options>
	        {
	            LeftIconResId = Resource.Drawable.ic_action_history_interval,
                Text = HistoryStrings.RightMenu_Option_SelectHistoryRange,
                Value = Options.SelectHistoryRange,
	        };
	    }

	    private IEnumerable<RightMenuRowToggleInfo<SurveyRowData>> CreateLocationMenu()
	    {
	        if (Locations != null)
	        {
	            for (int i = 0; i < Locations.Count; i++)
	            {
	                var loc = Locations[i];
	                // mCurrentLocationPosition starts at 0, so the first location is checked until
	                // the parent reports another position.
	                var isChecked = i == mCurrentLocationPosition;
	                yield return new RightMenuRowToggleInfo<SurveyRowData>
	                {
	                    LeftIconResId = VELSANIA.UI.Resource.Drawable.GetLocationResourceId(loc.LocationType),
	                    Text = loc.LocationFullName,
	                    IsChecked = isChecked,
	                    Value = loc
	                };
	            }
	        }
	    }

	    private void UpdateLocations()
	    {
	        if (mLocations != null && mLocationList != null)
	        {
	            // Clears the old rows and then swaps in a fresh list built from mLocations and the
	            // current position.
	            mLocationList.Items.Clear();
	            mLocationList.Items = CreateLocationMenu().ToList();
	        }
	    }

	    private void HandleRowClicked(object sender, ListItemRowClickEventArgs<RightMenuRowInfo<Options>> e)
	    {
	        // The null check guards only the switch; ShowAbove below still runs without a parent.
	        if (mParent != null)
	        switch (e.RowData.Value)
	        {
                case Options.KeyValues:
	                mParent.OpenKeyValueListFragment();
	                break;
                case Options.Sorting:
	                mParent.OpenKeyValueReorderFragment();
	                break;
                case Options.Refresh:
                    mParent.ManualLoadSurveyDetailData();
	                break;
                case Options.SelectHistoryRange:
	                mParent.OpenHistoryIntervalFragment();
	                break;
	        }
            AppState.Instance.CurrentActivity.RightMenu.ShowAbove();
        }

	    private void HandleLocationRowClicked(object sender, ListItemRowClickEventArgs<RightMenuRowToggleInfo<SurveyRowData>> e)
	    {
	        if (mParent != null)
	            mParent.JumpToPage(e.RowIndex);
            AppState.Instance.CurrentActivity.RightMenu.ShowAbove();
	    }

	    private void HandleOnLocationsChanged(int position)
	    {
	        // Goes through the setter, which moves the check mark from the old row to the new one.
	        CurrentLocationPosition = position;
	    }

	    private void HandleOnLocationsLoaded(List<SurveyRowData> locations)
	    {
	        Locations = locations;
	    }

	    public override void OnDestroy()
	    {
            base.OnDestroy();
	        // There is nothing to unsubscribe when the fragment was made without a parent.
	        if (mParent != null)
	        {
	            mParent.OnLocationsLoaded -= HandleOnLocationsLoaded;
	            mParent.OnLocationsChanged -= HandleOnLocationsChanged;
	        }
	    }
    }
}
