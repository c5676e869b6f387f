/*
 * Builds the climate detail screen's sliding right menu as three row groups: an options toggle for
 * advanced key values, plain rows for refresh and history range, and a location list with one
 * checked row. The parent fragment's load and change events feed Locations and
 * CurrentLocationPosition, whose setters rebuild or re-check location rows and refresh the
 * adapter. Row handlers route choices back to the parent, then call RightMenu.ShowAbove.
 * Subscriptions are added in the parent-taking constructor and removed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using android.slidingmenu.lib;
using VELSANIA.Plugins.Climate.Core;
using VELSANIA.Plugins.Climate.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core;
using VELSANIA.Plugins.Common.KeyValues.Core.Resources.Strings;
using VELSANIA.Plugins.History.Core.Resources.Strings;
using VELSANIA.Plugins.History.UI;
using VELSANIA.UI;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Main.RightMenu;
using Android.Support.V4.App;
using VELSANIA.UI.Common;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.Plugins.Climate.UI
{
    /// <summary>
    /// 右侧菜单，列表形式展现
    /// </summary>
    class ClimateDetailRightMenuFragment:BaseRightMenuFragment<ClimateDetailRightMenuViewType>
    {
        /// <summary>
        /// Header view type shared by the options group and the location group, both of which set a
        /// Header text.
        /// </summary>
        const int HeaderViewType = (int)ClimateDetailRightMenuViewType.Header;
        /// <summary>
        /// Returned by the refresh/history group, whose Header is null.
        /// </summary>
        const int HeaderViewTypeNone = -1;

        /// <summary>
        /// Null when built with the parameterless constructor, so parent-dependent actions are
        /// skipped.
        /// </summary>
        private ClimateDetailFragment mParent;

		public event Action<bool> RightMenuShowAdvancedSwitchValueChanged;

		/// <summary>
		/// Captured as a side effect when CreateOptionsMenu is enumerated, so it stays null until
		/// InitializeOptionsMenu has run.
		/// </summary>
		private RightMenuRowToggleInfo<Options> mShowAdvanceRow;

        private ClimateDetailRightMenuLocationRowItem mLocationList;

        private bool mShowAdvanced;

        private List<ClimateRowData> mLocations;

        /// <summary>
        /// Defaults to 0, so before any change event the first location is the checked row.
        /// </summary>
        private int mCurrentLocationPosition;

        public bool ShowAdvanced
        {
			get { return mShowAdvanced; }
			set
			{
				// The equality check makes repeated assignments, such as a toggle echoing the
				// current value, do nothing and raise no event.
				if (mShowAdvanced != value)
				{
					mShowAdvanced = value;
					// 更新Advance列表项选中状态 (历史上曾尝试过把KeyValue列表拆分为可有可没的数据模型，关闭高级选项时只需要删一条，但是所有显示项更新这条数据的操作都很难看，问题很严重，所以采取现在这样效果同样也可以接受的修改方式)
					if (mShowAdvanceRow != null)
					{
						// Keeps the toggle row in step when the value is set from outside the
						// menu.
						mShowAdvanceRow.IsChecked = mShowAdvanced;
					}
					NotifyDataSetChanged();
					// 通知继续往上传
					if (RightMenuShowAdvancedSwitchValueChanged != null)
					{
						RightMenuShowAdvancedSwitchValueChanged (mShowAdvanced);
					}
				}
			}
        }

        public List<ClimateRowData> Locations
        {
            get { return mLocations; }
            set
            {
                // Reference comparison: mutating the same list and reassigning it does not rebuild
                // the rows.
                if (mLocations != value)
                {
                    mLocations = value;
                    // Runs before NotifyDataSetChanged so the adapter sees the new rows.
                    UpdateLocations();
                    NotifyDataSetChanged();
                }
            }
        }

        public int CurrentLocationPosition
        {
            get { return mCurrentLocationPosition; }
            set
            {
                if (mCurrentLocationPosition != value)
                {
                    // 原来somewhere的位置行不选中
                    if (mLocationList != null && mCurrentLocationPosition >= 0 && mLocations != null && mLocations.Count > mCurrentLocationPosition)
                    {
                        // Assumes mLocationList.Items matches mLocations index for index, which
                        // holds because UpdateLocations builds one row per location in order.
                        mLocationList.GetItem(mCurrentLocationPosition).IsChecked = false;
                    }
                    // 设置当前indext位置 
                    mCurrentLocationPosition = value;
                    // 当前currexntlocation位置行选中
                    if (mLocationList != null && mCurrentLocationPosition >= 0 && mLocations != null && mLocations.Count > mCurrentLocationPosition)
                    {
                        mLocationList.GetItem(mCurrentLocationPosition).IsChecked = true;
                    }
                    NotifyDataSetChanged();
                }
            }
        }

        public ClimateDetailRightMenuFragment()
            : base()
        {}

        /// <summary>
        /// Subscribes to the parent's events; these handlers are the only path by which locations
        /// and position reach this menu.
        /// </summary>
        public ClimateDetailRightMenuFragment(ClimateDetailFragment parent)
            : base()
        {
            
            mParent = parent;
            mParent.OnLocationsLoaded += HandleOnLocationsLoaded;
            mParent.OnLocationsChanged += HandleOnLocationsChanged;
        }

        /// <summary>
        /// Runs the generators with ToList, which also assigns mShowAdvanceRow. Location rows
        /// reflect whatever Locations and position are set at this moment.
        /// </summary>
        protected override void InitializeOptionsMenu()
        {
            // 提取option里面的选项
            var advanceItem = new ClimateDetailRightMenuShowAdvancedItem()
            {
                Header = Strings.RightMenu_Header_Options,
                Items = CreateOptionsMenu().ToList(),
            };
            // Only the options group reports check changes; the other two groups report clicks.
            advanceItem.RowCheckedChanged += HandleRowCheckedChanged;

            var otherItem = new ClimateDetailRightMenuNormalRowItem()
            {
                Header = null,
                Items = CreateOptionsMenu2().ToList(),
            };
            otherItem.RowClicked += HandleRowClicked;

            mLocationList = new ClimateDetailRightMenuLocationRowItem()
            {
                Header = Strings.RightMenu_Header_Locations,
                Items = CreateLocationMenu().ToList(),
            };
            mLocationList.RowClicked += HandleLocationRowClicked;

            // 加入
            ListItems = new List<IListItem>
            {
                advanceItem,
                otherItem,
                mLocationList
            };
        }

        private IEnumerable<RightMenuRowToggleInfo<Options>> CreateOptionsMenu()
        {
			// The toggle starts from the current ShowAdvanced value, so a value set before the
			// menu is built is preserved.
			yield return mShowAdvanceRow = new RightMenuRowToggleInfo<Options>()
            {
                Text = KeyValuesStrings.RightMenu_Option_AdvancedKeyValues,
                IsChecked = ShowAdvanced,
                Value = Options.AdvancedKeyValues
            };
        }    
        private enum Options
        {
            AdvancedKeyValues,
            Refresh,
            SelectHistoryRange
        }

        private IEnumerable<RightMenuRowInfo<Options>> CreateOptionsMenu2()
        {
            yield return new RightMenuRowInfo<Options>(Resource.Drawable.ic_menu_refresh, Strings.RightMenu_Option_Refresh)
            {
                Value = Options.Refresh
            };
            yield return new RightMenuRowInfo<Options>(Resource.Drawable.ic_action_history_interval, HistoryStrings.RightMenu_Option_SelectHistoryRange)
            {
                Value = Options.SelectHistoryRange
            };
        }

        private IEnumerable<RightMenuRowToggleInfo<ClimateRowData>> CreateLocationMenu()
        {
            if (Locations != null)
            {
                for (int i = 0; i < Locations.Count; i++)
                {
                    var location = Locations[i];
                    // Marks exactly the row at the current position as checked, or none if the
                    // position is out of range.
                    var isChecked = i == mCurrentLocationPosition;
                    yield return new RightMenuRowToggleInfo<ClimateRowData>()
                    {
                        LeftIconResId = VELSANIA.UI.Resource.Drawable.GetLocationResourceId(location.LocationType),
                        Text = location.LocationFullName,
                        IsChecked = isChecked,
                        Value = location
                    };
                }
            }
        }

        private void UpdateLocations()
        {
            // Does nothing before InitializeOptionsMenu has created mLocationList; that method
            // then builds the rows from the stored Locations itself.
            if (mLocations != null && mLocationList != null)
            {
                mLocationList.Items.Clear();
                mLocationList.Items = CreateLocationMenu().ToList();
            }
        }

        private void HandleRowCheckedChanged(object sender, RowCheckedChangedEventArgs<Options> e)
        {
            // Only AdvancedKeyValues is handled here; any other value just falls through to
            // closing the menu.
            var option = e.Data.Value;
            switch (option)
            {
                case Options.AdvancedKeyValues:
                    ShowAdvanced = e.Data.IsChecked;
                    break;
                default:
                    break;
            }
			// Every handler ends by calling ShowAbove.
			AppState.Instance.CurrentActivity.RightMenu.ShowAbove();
        }

        private void HandleRowClicked(object sender, ListItemRowClickEventArgs<RightMenuRowInfo<Options>> e)
        {
            // Without a parent this returns before ShowAbove, unlike the other two handlers.
            if (mParent == null)
                return;

            var option = e.RowData.Value;
            switch (option)
            {
                case Options.Refresh:
                    // Refresh and history range are delegated entirely to the parent.
                    mParent.ManualLoadClimateData();
                    break;
                case Options.SelectHistoryRange:
                    mParent.OpenHistoryIntervalFragment();
                    break;
                default:
                    break;
            }
			AppState.Instance.CurrentActivity.RightMenu.ShowAbove();
        }

        private void HandleLocationRowClicked(object sender, ListItemRowClickEventArgs<RightMenuRowToggleInfo<ClimateRowData>> e)
        {
            if (mParent != null)
                mParent.JumpToPage(e.RowIndex);
			AppState.Instance.CurrentActivity.RightMenu.ShowAbove();
        }

        private void HandleOnLocationsChanged(int position)
        {
            // Goes through the property so the checked row and adapter are updated.
            CurrentLocationPosition = position;
        }

        private void HandleOnLocationsLoaded(List<ClimateRowData> locations)
        {
            Locations = locations;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // Detaches from the parent's events when the fragment is destroyed.
            if (mParent != null)
            {
			    mParent.OnLocationsLoaded -= HandleOnLocationsLoaded;
			    mParent.OnLocationsChanged -= HandleOnLocationsChanged;
            }
        }

        /// <summary>
        /// pm25的toggle项
        /// </summary>
        class ClimateDetailRightMenuShowAdvancedItem : RightMenuToggleItem<Options>
        {
            /// <summary>
            /// Options group: has a header and uses the switch row layout.
            /// </summary>
            public override int GetHeaderViewType()
            {
                return HeaderViewType;
            }
            public override int GetItemViewType(int position)
            {
                // The same view type is returned for every position.
                return (int)ClimateDetailRightMenuViewType.PM25SwitchLotItem;
            }
        }

        class ClimateDetailRightMenuNormalRowItem : RightMenuItem<Options>
        {
            public override int GetHeaderViewType()
            {
                // Refresh/history group: no header, normal row layout for every position.
                return HeaderViewTypeNone;
            }
            public override int GetItemViewType(int position)
            {
                return (int)ClimateDetailRightMenuViewType.PM25NormalLotItem;
            }
        }

        /// <summary>
        /// Location group: has a header and uses the location row layout; public, unlike the other
        /// two nested groups.
        /// </summary>
        public class ClimateDetailRightMenuLocationRowItem : RightMenuToggleItem2<ClimateRowData>
        {
            public override int GetHeaderViewType()
            {
                return HeaderViewType;
            }
            public override int GetItemViewType(int position)
            {
                return (int)ClimateDetailRightMenuViewType.PM25LocationLotItem;
            }
        }
    }
}
