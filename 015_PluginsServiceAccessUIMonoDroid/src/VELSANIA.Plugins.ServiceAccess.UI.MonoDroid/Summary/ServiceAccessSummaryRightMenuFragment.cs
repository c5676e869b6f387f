/*
 * Builds the summary screen's right-side menu: one options section holding a single Refresh row.
 * InitializeOptionsMenu wraps the rows from CreateOptionsMenu in a section item, hooks its row
 * clicks and assigns it as the menu's list. A Refresh click calls the owning summary fragment's
 * manual reload, then calls ShowAbove on the current activity's right menu. A menu built with the
 * parameterless constructor has no parent, so its clicks do nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Main.RightMenu;

namespace VELSANIA.Plugins.ServiceAccess.UI
{
    public class ServiceAccessSummaryRightMenuFragment : BaseRightMenuFragment<ServiceAccessSummaryRightMenuViewType>
    {
        #region members
        /// <summary>
        /// summary fragment that owns this menu
        /// </summary>
        private ServiceAccessSummaryFragment mParent;
        /// <summary>
        /// type of option
        /// </summary>
        private enum Options { Refresh }
        #endregion

        public ServiceAccessSummaryRightMenuFragment()
        {}

        public ServiceAccessSummaryRightMenuFragment(ServiceAccessSummaryFragment parent)
        {
            mParent = parent;
        }

        #region Life cycle

        public override void OnCreate(Bundle p0)
        {
            base.OnCreate(p0);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }
        #endregion

        #region abstract methods

        protected override void InitializeOptionsMenu()
        {
            // this tab's options
            var optionsMenuRowInfoList = new List<RightMenuRowToggleInfo<ServiceAccessSummaryRightMenuFragment.Options>>();
            var options = new ServiceAccessRightMenuNormalRowItem()
            {
                Header = VELSANIA.Core.Resources.Strings.Strings.RightMenu_Header_Options,
                Items = CreateOptionsMenu().ToList()
            };
            // Clicks on any row of the section arrive here with that row's Options value.
            options.RowClicked += HandleRowClicked;
            var listItems = new List<IListItem>
            {
                options
            };
            ListItems = listItems;
        }

        private IEnumerable<VELSANIA.UI.Main.RightMenu.RightMenuRowInfo<ServiceAccessSummaryRightMenuFragment.Options>> CreateOptionsMenu()
        {
            return new[]
                {
                    new RightMenuRowInfo<ServiceAccessSummaryRightMenuFragment.Options>()
                    {
                        LeftIconResId = Resource.Drawable.ic_menu_refresh,
                        Text = VELSANIA.Core.Resources.Strings.Strings.RightMenu_Option_Refresh,
                        Value = Options.Refresh,
                    }
                };
        }

        private void HandleRowClicked(object sender, ListItemRowClickEventArgs<RightMenuRowInfo<ServiceAccessSummaryRightMenuFragment.Options>> e)
        {
            // Without a parent there is nothing to reload, and the menu is also left as it is.
            if (mParent == null)
                return;

            var rowData = e.RowData.Value;
            if (rowData == ServiceAccessSummaryRightMenuFragment.Options.Refresh)
            {
                mParent.ManualLoadServiceAccessSummaryData();
            }
            // This runs after any option once a parent exists, not only after Refresh.
            VELSANIA.UI.AppState.Instance.CurrentActivity.RightMenu.ShowAbove();
        }
        #endregion
        /// <summary>
        /// For adding header to right Menu
        /// </summary>
        private class ServiceAccessRightMenuNormalRowItem : RightMenuItem<ServiceAccessSummaryRightMenuFragment.Options>
        {
            /// <summary>
            /// The header reports view type 0 and rows report type 1, so the list can tell the two
            /// layouts apart.
            /// </summary>
            public override int GetHeaderViewType()
            {
                return 0;
            }
            public override int GetItemViewType(int position)
            {
                return 1;
            }
        }
    }
}
