/*
 * Builds the history screen's side menu with up to three sections: fixed option rows, an optional
 * pen toggle, and a location list with at most one row checked. Row taps are forwarded to the
 * parent HistoryFragment when one was given, and every handler ends by calling
 * RightMenu.ShowAbove. The ShowPen, Locations and CurrentLocationPosition setters store their
 * values and then update the row objects and refresh the list. InitializeOptionsMenu creates those
 * row objects. Until it runs, the setters only store values, and the rows read those values when
 * they are built.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Main.RightMenu;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.UI;
using VELSANIA.Plugins.History.Core.Controller;
using VELSANIA.Plugins.History.Core.Resources.Strings;
using VELSANIA.Plugins.History.Core.Model;

namespace VELSANIA.Plugins.History.UI
{
    public class HistoryRightMenuFragment : BaseRightMenuFragment<HistoryRightMenuViewType>
    {
        /// <summary>
        /// Raised only from the ShowPen setter when the value actually changes. This covers both a
        /// code assignment and a tap on the toggle row.
        /// </summary>
        public event System.Action<bool> RightMenuShowPenSwitchValueChanged;

        /// <summary>
        /// Stays null when the parameterless constructor is used, and the click handlers then skip
        /// the parent calls.
        /// </summary>
        private HistoryFragment mParent;

        #region Private Members

        enum Options
        {
            KeyValues,
            Refresh,
            HistoryInterval,
            ShowPen
        }

        public bool ShowPen
        {
            get
            {
                return mShowPen;
            }
            set
            {
                // The equality guard stops the event from firing twice. A tap on the toggle
                // already set the row's IsChecked, so writing the same value back to the row below
                // causes no second change.
                if (mShowPen != value)
                {

                    mShowPen = value;
                    // This is null until CreateOptionsMenu2 is enumerated, which happens only when
                    // the toggle section is built.
                    if (mShowPenRow != null)
                        mShowPenRow.IsChecked = mShowPen;
                    NotifyDataSetChanged();
                    if (RightMenuShowPenSwitchValueChanged != null)
                        RightMenuShowPenSwitchValueChanged(ShowPen);
                }
            }
        }

        public List<HistoryLocation> Locations
        {
            get
            {
                return mLocations;
            }
            set
            {
                // This is a reference comparison, so assigning the same list instance after
                // changing its contents does not rebuild the rows.
                if (mLocations != value)
                {
                    mLocations = value;
                    // UpdateLocations does nothing before the menu exists or when the new list is
                    // null. In that case CreateLocationMenu picks up the value later.
                    UpdateLocations();
                    NotifyDataSetChanged();
                }
            }
        }

        public int CurrentLocationPosition
        {
            get
            {
                return mCurrentLocationPosition;
            }
            set
            {
                if (mCurrentLocationPosition != value)
                {
                    // Unchecks the old row before the index moves, then checks the new one. For
                    // example, with 3 locations, going from 2 to 0 unchecks row 2 and checks row
                    // 0. A negative index leaves no row checked.
                    if (mLocationList != null && mCurrentLocationPosition >= 0 && mLocations.Count > mCurrentLocationPosition)
                        mLocationList.GetItem(mCurrentLocationPosition).IsChecked = false;
                    mCurrentLocationPosition = value;
                    if (mLocationList != null && mCurrentLocationPosition >= 0 && mLocations.Count > mCurrentLocationPosition)
                        mLocationList.GetItem(mCurrentLocationPosition).IsChecked = true;
                    NotifyDataSetChanged();
                }
            }
        }

        /// <summary>
        /// Kept so that the ShowPen setter can update the toggle row directly.
        /// </summary>
        RightMenuRowToggleInfo<Options> mShowPenRow;
        /// <summary>
        /// Kept so that the location rows can be rebuilt or re-checked after the menu has been
        /// created.
        /// </summary>
        HistoryRightMenuLocationRowItem mLocationList;

        bool mShowPen;
        List<HistoryLocation> mLocations;
        int mCurrentLocationPosition;

        #endregion

        #region Constructor/Destructor

        public HistoryRightMenuFragment() : base()
        {
            mLocations = new List<HistoryLocation>();
        }

        public HistoryRightMenuFragment(HistoryFragment parent) : base()
        {
            mParent = parent;
            mLocations = new List<HistoryLocation>();
        }

        #endregion

        #region Inherit Members

        public override void OnCreate(Bundle p0)
        {
            base.OnCreate(p0);
        }

        protected override void InitializeOptionsMenu()
        {
            List<IListItem> menu = new List<IListItem>();

            #region Normal Options
            HistoryRightMenuNormalRowItem optionsList = new HistoryRightMenuNormalRowItem();
            optionsList.Header = Strings.RightMenu_Header_Options;
            optionsList.Items = CreateOptionsMenu().ToList();
            optionsList.RowClicked += HandleRowClicked;
            menu.Add(optionsList);
            #endregion

            #region Toggle Options
            // The toggle section is added only for this app check. Otherwise mShowPenRow stays
            // null and the pen toggle never appears.
            if (VELSANIA.Core.CoreManager.Instance.IsVelraRixApp())
            {
                HistoryRightMenuToggleItem optionsList2 = new HistoryRightMenuToggleItem();
                optionsList2.Header = null;
                optionsList2.Items = CreateOptionsMenu2().ToList();
                optionsList2.RowCheckedChanged += HandleRowCheckedChanged;
                menu.Add(optionsList2);
            }
            #endregion

            #region Location List Menu
            {
                mLocationList = new HistoryRightMenuLocationRowItem();
                mLocationList.Header = Strings.RightMenu_Header_Locations;
                // Built from the current Locations and mCurrentLocationPosition, so values set
                // before initialization show up correctly.
                mLocationList.Items = CreateLocationMenu().ToList();
                mLocationList.RowClicked += HandleLocationRowClicked;
                menu.Add(mLocationList);
            }
            #endregion

            // Sections reach the list in this order: options, the optional toggle, then locations.
            ListItems = menu;
        }

        private IEnumerable<RightMenuRowInfo<Options>> CreateOptionsMenu()
        {
            yield return new RightMenuRowInfo<Options>(Resource.Drawable.ic_menu_keyvalues_select, Strings.RightMenu_KeyInfo_Option_SelectKV) { Value = Options.KeyValues };
            yield return new RightMenuRowInfo<Options>(Resource.Drawable.ic_menu_refresh, Strings.RightMenu_Option_Refresh) { Value = Options.Refresh };
            yield return new RightMenuRowInfo<Options>(Resource.Drawable.ic_action_history_interval, HistoryStrings.RightMenu_Option_SelectHistoryRange) { Value = Options.HistoryInterval };
        }

        private IEnumerable<RightMenuRowToggleInfo<Options>> CreateOptionsMenu2()
        {
            // The assignment inside the yield stores the row for the ShowPen setter. It only runs
            // when ToList enumerates the sequence.
            yield return mShowPenRow = new RightMenuRowToggleInfo<Options>(Resource.Drawable.ic_menu_showpen, Strings.RightMenu_Option_ShowPen, ShowPen) { Value = Options.ShowPen };
        }

        private IEnumerable<RightMenuRowToggleInfo<HistoryLocation>> CreateLocationMenu()
        {
            if (Locations != null)
            {
                for (int i = 0; i < Locations.Count; i++)
                {
                    var loc = Locations[i];

                    // Only the row whose index equals mCurrentLocationPosition starts checked.
                    bool checkedItem = (i == mCurrentLocationPosition);

                    yield return new RightMenuRowToggleInfo<HistoryLocation>()
                    {
                        LeftIconResId = VELSANIA.UI.Resource.Drawable.GetLocationResourceId(loc.LocationType),
                        Text = loc.LocationFullName,
                        IsChecked = checkedItem,
                        Value = loc
                    };
                }
            }
        }

        /// <summary>
        /// Replaces every location row with freshly built ones that reflect the current list and
        /// checked index.
        /// </summary>
        private void UpdateLocations()
        {
            if (mLocations != null && mLocationList != null)
            {
                mLocationList.Items.Clear();
                mLocationList.Items = CreateLocationMenu().ToList();
            }
        }

        #region Handler

        /// <summary>
        /// Only the ShowPen toggle is acted on, and it goes through the setter so that the event
        /// fires.
        /// </summary>
        private void HandleRowCheckedChanged(object sender, RowCheckedChangedEventArgs<Options> e)
        {
            var value = e.Data.Value;

            if (value == Options.ShowPen)
            {
                ShowPen = e.Data.IsChecked;
            }

            VELSANIA.UI.AppState.Instance.CurrentActivity.RightMenu.ShowAbove();
        }

        private void HandleRowClicked(object sender, ListItemRowClickEventArgs<RightMenuRowInfo<Options>> e)
        {
            // The switch runs only when a parent exists. ShowPen rows are handled by
            // HandleRowCheckedChanged instead.
            if (mParent != null)
            switch (e.RowData.Value)
            {
                case Options.KeyValues:
                    mParent.OpenKeyValueListFragment();
                    break;
                case Options.Refresh:
                    mParent.ManualLoadHistoryData();
                    break;
                case Options.HistoryInterval:
                    mParent.OpenHistoryIntervalFragment();
                    break;
            }

            VELSANIA.UI.AppState.Instance.CurrentActivity.RightMenu.ShowAbove();
        }

        private void HandleLocationRowClicked(object sender, ListItemRowClickEventArgs<RightMenuRowToggleInfo<HistoryLocation>> e)
        {
            // The row index is used as the page index, so location rows and parent pages must
            // share the same order.
            if (mParent != null)
                mParent.JumpToPage(e.RowIndex);

            VELSANIA.UI.AppState.Instance.CurrentActivity.RightMenu.ShowAbove();
        }

        #endregion

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        #region HistoryManageSensorAdapter.

        #region HistoryRightMenuToggleItem

        /// <summary>
        /// The nested item classes only choose which view type the adapter uses for headers and
        /// rows.
        /// </summary>
        class HistoryRightMenuToggleItem : RightMenuToggleItem<Options>
        {
            public override int GetHeaderViewType()
            {
                return HistoryRightMenuViewType.HistoryRightMenuNonSelectedHeader.ToInteger();
            }

            public override int GetItemViewType(int position)
            {
                return HistoryRightMenuViewType.RightMenuRowToggle.ToInteger();
            }
        }

        #endregion

        #region HistoryRightMenuNormalRowItem

        class HistoryRightMenuNormalRowItem : RightMenuItem<Options>
        {
            /// <summary>
            /// Returning -1 means this section is given no header view type.
            /// </summary>
            public override int GetHeaderViewType()
            {
                //Header View 항상 보이지 않도록...
                return -1;
            }

            public override int GetItemViewType(int position)
            {
                return HistoryRightMenuViewType.RightMenuRow.ToInteger();
            }
        }

        #endregion

        #region HistoryRightMenuLocationRowItem

        class HistoryRightMenuLocationRowItem : RightMenuToggleItem2<HistoryLocation>
        {
            public override int GetHeaderViewType()
            {
                return HistoryRightMenuViewType.HistoryRightMenuNonSelectedHeader.ToInteger();
            }

            public override int GetItemViewType(int position)
            {
                return HistoryRightMenuViewType.RightMenuLocationRowToggle.ToInteger();
            }
        }

        #endregion

        #endregion

        #endregion

        /// <summary>
        /// Binds legend colours: for an ImageView whose data is a JavaHolder, it converts the data
        /// to an OxyColor and paints an opaque background from its RGB. Returning false lets
        /// SimpleAdapter bind all other views itself.
        /// </summary>
        protected class LegendViewBinder : Java.Lang.Object, SimpleAdapter.IViewBinder
        {
            public bool SetViewValue(View view, Java.Lang.Object data, string textRepresentation)
            {
                if (view is ImageView && data is JavaHolder)
                {
                    var v = (ImageView)view;
                    var c = JavaTypeConverter.ToNetObject<OxyPlot.OxyColor>(data);
                    v.SetBackgroundColor(new Android.Graphics.Color(c.R, c.G, c.B));
                    return true;
                }
                return false;
            }
        }

    }
}
