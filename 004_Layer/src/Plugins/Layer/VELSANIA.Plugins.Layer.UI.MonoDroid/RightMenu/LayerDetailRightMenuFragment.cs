/*
 * Builds the right-hand sliding menu for a layer detail screen, with three sections: an options
 * toggle for advanced key values, refresh and history-range actions, and a list of locations with
 * one checked row. The fragment subscribes to its parent LayerDetailFragment's location events in
 * the constructor and unsubscribes in OnDestroy. Loaded locations rebuild the location rows, and
 * position changes move the check mark. Row clicks are forwarded to the parent, and each handler
 * ends by calling ShowAbove on the current activity's right menu.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using android.slidingmenu.lib;
using VELSANIA.Plugins.Common.KeyValues.Core.Resources.Strings;
using VELSANIA.Plugins.History.Core.Resources.Strings;
using VELSANIA.Plugins.Layer.Core.Model;
using VELSANIA.UI;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Main.RightMenu;
using Strings = VELSANIA.Core.Resources.Strings.Strings;

namespace VELSANIA.Plugins.Layer.UI
{
    internal class LayerDetailRightMenuFragment : BaseRightMenuFragment<LayerDetailRightMenuViewType>
    {

        #region Variables
        #region Parent
        /// <summary>
        /// Stays null when the parameterless constructor is used, which is why the click handlers
        /// and OnDestroy check it before use.
        /// </summary>
        private LayerDetailFragment mParent;
        #endregion

        #region Items
        /// <summary>
        /// Kept so the ShowAdvanced setter can update the toggle row's state; it is assigned only
        /// when CreateOptionsMenu is enumerated.
        /// </summary>
        private RightMenuRowToggleInfo<Options> mShowAdvanceRow;
        /// <summary>
        /// Null until InitializeOptionsMenu runs; UpdateLocations and CurrentLocationPosition skip
        /// row updates while it is null.
        /// </summary>
        private LayerDetailRightMenuLocationRowItem mLocationList;
        #endregion

        #region Properties
        private bool mShowAdvanced;
        private List<LayerRowData> mLocations;
        /// <summary>
        /// Starts at 0, so the first location row is checked before any position change arrives.
        /// </summary>
        private int mCurrentLocationPosition;
        #endregion

        #region Events
        /// <summary>
        /// Raised with the new value, and only when ShowAdvanced actually changes.
        /// </summary>
        public event System.Action<bool> RightMenuShowAdvancedSwitchValueChanged;
        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// With no parent, the menu still builds, but action rows do nothing and location clicks
        /// only call ShowAbove.
        /// </summary>
        public LayerDetailRightMenuFragment()
        { }

        /// <summary>
        /// OnDestroy removes both subscriptions, so the parent stops calling into this fragment
        /// after it is destroyed.
        /// </summary>
        public LayerDetailRightMenuFragment(LayerDetailFragment parent)
        {
            mParent = parent;
            mParent.OnLocationsLoaded += HandleOnLocationsLoaded;
            mParent.OnLocationsChanged += HandleOnLocationsChanged;
        }
        #endregion        

        #region Common Functions
        private enum Options
        {
            AdvancedKeyValues,
            Refresh,
            SelectHistoryRange
        }

        /// <summary>
        /// The order of sections in ListItems is the order in which they are displayed.
        /// </summary>
        protected override void InitializeOptionsMenu()
        {
            #region Options
            LayerDetailRightMenuShowAdvancedItem options = new LayerDetailRightMenuShowAdvancedItem
            {
                Header = Strings.RightMenu_Header_Options,
                Items = CreateOptionsMenu().ToList()
            };
            options.RowCheckedChanged += HandleRowCheckedChanged;
            #endregion

            #region Refresh
            // The header for this section comes from
            // LayerDetailRightMenuNormalRowItem.GetHeaderViewType, which returns -1 rather than a
            // LayerDetailRightMenuViewType value.
            var refresh2 = new LayerDetailRightMenuNormalRowItem
            {
                Header = null,
                Items = CreateOptionsMenu2().ToList()
            };
            refresh2.RowClicked += HandleRowClicked;
            #endregion

            #region Locations          
            // Rows are built from whatever Locations holds now; if locations arrive later,
            // UpdateLocations replaces them.
            this.mLocationList = new LayerDetailRightMenuLocationRowItem
            {
                Header = Strings.RightMenu_Header_Locations,
                Items = CreateLocationMenu().ToList()
            };
            this.mLocationList.RowClicked += HandleLocationRowClicked;
            #endregion

            base.ListItems = new List<IListItem>() { options, refresh2, mLocationList };
        }

        #region Create Options
        private IEnumerable<RightMenuRowToggleInfo<Options>> CreateOptionsMenu()
        {
            // Because this is an iterator, the field is only assigned when ToList in
            // InitializeOptionsMenu enumerates it. IsChecked copies the current ShowAdvanced
            // value.
            yield return mShowAdvanceRow = new RightMenuRowToggleInfo<Options>
            {
                Text = KeyValuesStrings.RightMenu_Option_AdvancedKeyValues,
                IsChecked = this.ShowAdvanced,
                Value = Options.AdvancedKeyValues
            };
        }

        private IEnumerable<RightMenuRowInfo<Options>> CreateOptionsMenu2()
        {
            yield return new RightMenuRowInfo<Options>(Resource.Drawable.ic_menu_refresh, Strings.RightMenu_Option_Refresh) { Value = Options.Refresh };
            yield return new RightMenuRowInfo<Options>(Resource.Drawable.ic_action_history_interval, HistoryStrings.RightMenu_Option_SelectHistoryRange) { Value = Options.SelectHistoryRange };
        }

        /// <summary>
        /// Yields nothing when Locations is null. Row i is checked only when i equals
        /// mCurrentLocationPosition: with three locations and position 1, only the second row is
        /// checked, and a position outside 0..Count-1 leaves every row unchecked.
        /// </summary>
        private IEnumerable<RightMenuRowToggleInfo<LayerRowData>> CreateLocationMenu()
        {
            if (Locations != null)
            {
                for (int i = 0; i < Locations.Count; i++)
                {
                    var location = Locations[i];
                    bool isChecked = (i == this.mCurrentLocationPosition);
                    yield return new RightMenuRowToggleInfo<LayerRowData>
                    {
                        LeftIconResId = VELSANIA.UI.Resource.Drawable.GetLocationResourceId(location.LocationType),
                        Text = location.LocationFullName,
                        IsChecked = isChecked,
                        Value = location
                    };
                }
            }
        }
        #endregion

        #region Update 
        /// <summary>
        /// Runs only when both the locations and the location section exist; otherwise
        /// InitializeOptionsMenu builds the rows from Locations later.
        /// </summary>
        private void UpdateLocations()
        {
            if (this.mLocations != null && this.mLocationList != null)
            {
                this.mLocationList.Items.Clear();
                this.mLocationList.Items = CreateLocationMenu().ToList();
            }
        }
        #endregion
        #endregion        

        #region Event Handlers
        /// <summary>
        /// Assigns through the ShowAdvanced property rather than the field, so the list refresh and
        /// RightMenuShowAdvancedSwitchValueChanged both fire.
        /// </summary>
        void HandleRowCheckedChanged(object sender, RowCheckedChangedEventArgs<Options> e)
        {
            switch (e.Data.Value)
            {
                case Options.AdvancedKeyValues:
                    ShowAdvanced = e.Data.IsChecked;
                    break;
            }
            AppState.Instance.CurrentActivity.RightMenu.ShowAbove();
        }

        /// <summary>
        /// Returns before ShowAbove when there is no parent. The AdvancedKeyValues case is never
        /// produced by CreateOptionsMenu2's rows.
        /// </summary>
        void HandleRowClicked(object sender, ListItemRowClickEventArgs<RightMenuRowInfo<Options>> e)
        {
            if (mParent == null)
                return;

            switch (e.RowData.Value)
            {
                case Options.Refresh:
                    mParent.ManualLoadLayerData();
                    break;
                case Options.SelectHistoryRange:
                    mParent.OpenHistoryIntervalFragment();
                    break;
                case Options.AdvancedKeyValues:
                    //Do nothing
                    break;
            }
            AppState.Instance.CurrentActivity.RightMenu.ShowAbove();
        }

        /// <summary>
        /// Uses the clicked row's index as the page index, since rows are created in Locations
        /// order. The check mark is not moved here; it moves only through CurrentLocationPosition,
        /// which HandleOnLocationsChanged sets.
        /// </summary>
        void HandleLocationRowClicked(object sender, ListItemRowClickEventArgs<RightMenuRowToggleInfo<LayerRowData>> e)
        {
            if (mParent != null)
                mParent.JumpToPage(e.RowIndex);
            AppState.Instance.CurrentActivity.RightMenu.ShowAbove();
        }

        void HandleOnLocationsChanged(int position)
        {
            CurrentLocationPosition = position;
        }

        void HandleOnLocationsLoaded(List<LayerRowData> locations)
        {
            Locations = locations;
        }
        #endregion        

        /// <summary>
        /// The setter does nothing when the value is unchanged, so setting the same value raises no
        /// event.
        /// </summary>
        public bool ShowAdvanced
        {
            get { return this.mShowAdvanced; }
            set
            {
                if (this.mShowAdvanced != value)
                {
                    this.mShowAdvanced = value;

                    if (this.mShowAdvanceRow != null)
                    {
                        this.mShowAdvanceRow.IsChecked = this.mShowAdvanced;
                    }
                    NotifyDataSetChanged();
                    if (this.RightMenuShowAdvancedSwitchValueChanged != null)
                    {
                        this.RightMenuShowAdvancedSwitchValueChanged(this.mShowAdvanced);
                    }
                }
            }
        }

        /// <summary>
        /// The comparison is by reference, so replacing the list with the same instance after
        /// changing its contents does not rebuild the rows.
        /// </summary>
        public List<LayerRowData> Locations
        {
            get { return this.mLocations; }
            set
            {
                if (this.mLocations != value)
                {
                    this.mLocations = value;

                    UpdateLocations();
                    NotifyDataSetChanged();
                }
            }
        }

        /// <summary>
        /// Unchecks the old row and checks the new one, each only when the index lies within
        /// 0..Count-1 of mLocations. The new position is stored either way: with three locations,
        /// moving from 2 to 5 unchecks row 2 and checks none. This relies on the rows matching
        /// mLocations, which UpdateLocations maintains.
        /// </summary>
        public int CurrentLocationPosition
        {
            get { return this.mCurrentLocationPosition; }
            set
            {
                if (this.mCurrentLocationPosition != value)
                {
                    if (this.mLocationList != null && this.mCurrentLocationPosition >= 0 && this.mLocations != null && this.mLocations.Count > this.mCurrentLocationPosition)
                    {
                        this.mLocationList.GetItem(this.mCurrentLocationPosition).IsChecked = false;
                    }

                    this.mCurrentLocationPosition = value;
                    if (this.mLocationList != null && this.mCurrentLocationPosition >= 0 && this.mLocations != null && this.mLocations.Count > this.mCurrentLocationPosition)
                    {
                        this.mLocationList.GetItem(this.mCurrentLocationPosition).IsChecked = true;
                    }
                    NotifyDataSetChanged();
                }
            }
        }

        #region Overrides
        /// <summary>
        /// Detaches from the parent's location events after the base teardown.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            if (mParent != null)
            {
                mParent.OnLocationsLoaded -= HandleOnLocationsLoaded;
                mParent.OnLocationsChanged -= HandleOnLocationsChanged;
            }
        }
        #endregion

        #region Class(es)
        /// <summary>
        /// Options section: rendered with an EmptyRow header and Toggle rows.
        /// </summary>
        private class LayerDetailRightMenuShowAdvancedItem : RightMenuToggleItem<Options>
        {
            public override int GetHeaderViewType()
            {
                return (int)LayerDetailRightMenuViewType.EmptyRow;
            }

            public override int GetItemViewType(int position)
            {
                return (int)LayerDetailRightMenuViewType.Toggle;
            }
        }

        /// <summary>
        /// Action section: every row is rendered as Normal.
        /// </summary>
        private class LayerDetailRightMenuNormalRowItem : RightMenuItem<Options>
        {
            public override int GetHeaderViewType()
            {
                return -1;
            }

            public override int GetItemViewType(int position)
            {
                return (int)LayerDetailRightMenuViewType.Normal;
            }
        }

        /// <summary>
        /// Location section: rendered with an EmptyRow header and Toggle2 rows.
        /// </summary>
        public class LayerDetailRightMenuLocationRowItem : RightMenuToggleItem2<LayerRowData>
        {
            public override int GetHeaderViewType()
            {
                return (int)LayerDetailRightMenuViewType.EmptyRow;
            }

            public override int GetItemViewType(int position)
            {
                return (int)LayerDetailRightMenuViewType.Toggle2;
            }
        }
        #endregion
    }
}
