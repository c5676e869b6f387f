/*
 * Right slide-out menu for the dashboard survey detail screen, with an Options section holding a
 * header on/off toggle and a second section holding a Refresh row. Toggle changes go through
 * ShowHeaderOnOff, which redraws the list and raises RightMenuShowHeaderOnOffSwitchValueChanged,
 * while Refresh calls the parent detail fragment's manual refresh. Both handlers end by calling
 * ShowAbove on the current activity's right menu. The parent fragment and the initial header state
 * come from the two-argument constructor.
 */
using Android.OS;
using Android.Views;
using android.slidingmenu.lib;
using VELSANIA.UI;
using VELSANIA.UI.Main;
using VELSANIA.UI.Main.RightMenu;
using System.Collections.Generic;
using System;
using System.Linq;
using VELSANIA.UI.Common.Controls;
using System.Collections;
using VELSANIA.Plugins.Survey.Core.Resources.Strings;
using CoreStrings = VELSANIA.Core.Resources.Strings.Strings;

namespace VELSANIA.Plugins.Survey.UI
{
    public class DashboardSurveyDetailRightFragment : BaseRightMenuFragment<DashboardSurveyDetailRightMenuViewType>
    {
        DashboardSurveyDetailFragment mParent;
        RightMenuRowToggleInfo<Options> mShowHeaderOnOffRow;
        bool mShowHeaderOnOff;

        public event Action<bool> RightMenuShowHeaderOnOffSwitchValueChanged;

        /// <summary>
        /// The setter does nothing when the value is unchanged, so setting the same value neither
        /// redraws the list nor raises the event.
        /// </summary>
        public bool ShowHeaderOnOff
        {
            get
            {
                return mShowHeaderOnOff;
            }
            set
            {
                if (mShowHeaderOnOff != value)
                {
                    mShowHeaderOnOff = value;
                    NotifyDataSetChanged();

                    // Notify that switch value changed
                    if (RightMenuShowHeaderOnOffSwitchValueChanged != null)
                    {
                        RightMenuShowHeaderOnOffSwitchValueChanged(mShowHeaderOnOff);
                    }
                }
            }
        }

        /// <summary>
        /// Reads and writes the toggle row directly, without raising
        /// RightMenuShowHeaderOnOffSwitchValueChanged; before InitializeOptionsMenu has created the
        /// row it returns false and ignores writes.
        /// </summary>
        public bool DisplayHeaderOnOff
        {
            get
            {
                if (mShowHeaderOnOffRow != null)
                {
                    return mShowHeaderOnOffRow.IsChecked;
                }
                else
                {
                    return false;
                }
            }

            set
            {
                if (mShowHeaderOnOffRow != null)
                {
                    if (mShowHeaderOnOffRow.IsChecked != value)
                    {
                        mShowHeaderOnOffRow.IsChecked = value;
                        NotifyDataSetChanged();
                    }

                }
            }
        }

        public DashboardSurveyDetailRightFragment() : base()
        {
        }

        public DashboardSurveyDetailRightFragment(DashboardSurveyDetailFragment parent, bool isShowHeaderOnOff)
        {
            mParent = parent;
            mShowHeaderOnOff = isShowHeaderOnOff;
        }

        #region Fragment overrides

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, 
            Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        #endregion

        #region BaseRightMenuFragment overrides

        /// <summary>
        /// The toggle row starts from ShowHeaderOnOff; each row's Value holds an Options member,
        /// which the row handlers switch on to decide the action.
        /// </summary>
        protected override void InitializeOptionsMenu()
        {
            var toggleItems = new List<RightMenuRowToggleInfo<Options>>();

            mShowHeaderOnOffRow = new RightMenuRowToggleInfo<Options>(Resource.Drawable.ic_menu_operation,
                SurveyStrings.DashboardSurveyDetail_HeaderOnOff_Text, ShowHeaderOnOff)
            {
                Value = Options.HeaderOnOff,
            };
            toggleItems.Add(mShowHeaderOnOffRow);

            var toggleItem = new DashboardSurveyDetailRightMenuToggleItem()
            {
                Header = CoreStrings.RightMenu_Header_Options,
                Items = toggleItems,
            };
            toggleItem.RowCheckedChanged += HandleRowCheckedChanged;

            var tagRowItem = new DashboardSurveyDetailRightMenuNormalRowItem()
            {
                Items = CreateOptionsMenu().ToList()
            };
            tagRowItem.RowClicked += HandleRowClicked;

            // set items in right menu
            var items = new List<IListItem>();
            items.Add(toggleItem);
            items.Add(tagRowItem);
            ListItems = items;
        }
        #endregion

        #region HandleToggleMenuEvent
        /// <summary>
        /// Turning the header toggle on or off is passed to ShowHeaderOnOff, which redraws the menu
        /// and notifies subscribers; other option values only reach the ShowAbove call.
        /// </summary>
        void HandleRowCheckedChanged(object sender, RowCheckedChangedEventArgs<Options> e)
        {
            var option = e.Data.Value;

            switch (option)
            {
                case Options.HeaderOnOff:
                    {
                        ShowHeaderOnOff = e.Data.IsChecked;
                        break;
                    }
            }

            AppState.Instance.CurrentActivity.RightMenu.ShowAbove();
        }
        #endregion

        #region HandleNormalMenu
        /// <summary>
        /// Produces the rows of the second section, which currently holds only the Refresh row.
        /// </summary>
        IEnumerable<RightMenuRowInfo<Options>> CreateOptionsMenu()
        {
            // Refresh
            yield return new RightMenuRowInfo<Options>()
            {
                LeftIconResId = Resource.Drawable.ic_menu_refresh,
                Text = CoreStrings.RightMenu_Option_Refresh,
                Value = Options.Refresh,
            };
        }

        void HandleRowClicked(object sender, ListItemRowClickEventArgs<RightMenuRowInfo<Options>> e)
        {
            var option = e.RowData.Value;

            switch (option)
            {
                case Options.Refresh:
                    {
                        mParent.ManualRefreshDashboardSurveyDetailScreen();
                        break;
                    }
            }

            // Hide after click a row
            AppState.Instance.CurrentActivity.RightMenu.ShowAbove();
        }
        #endregion

        #region Private class
        /// <summary>
        /// Toggle section: header view type 0, row view type 2.
        /// </summary>
        class DashboardSurveyDetailRightMenuToggleItem : RightMenuToggleItem<Options>
        {
            public override int GetHeaderViewType() => 0;

            public override int GetItemViewType(int position) => 2;
        }

        /// <summary>
        /// Row section: header view type -1, row view type 1.
        /// </summary>
        class DashboardSurveyDetailRightMenuNormalRowItem : RightMenuItem<Options>
        {
            public override int GetHeaderViewType() => -1;

            public override int GetItemViewType(int position) => 1;
        }
        #endregion

        /// <summary>
        /// Tags each menu row so the handlers can tell which row raised the event.
        /// </summary>
        enum Options
        {
            // Toggle Rows
            HeaderOnOff = 0,

            // Normal Rows
            Refresh = 1,
        }
    }
}
