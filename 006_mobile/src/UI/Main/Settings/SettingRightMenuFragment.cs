/*
 * Builds the settings screen's right-side options menu, which has one section holding a single
 * Reset row, and passes taps on that row to the owning SettingFragment. InitializeOptionsMenu
 * wraps the rows produced by CreateOptionsMenu in one RightMenuItem, subscribes to its RowClicked
 * event, and replaces ListItems with a one-element list. UpdateRightMenuItems reruns that build.
 * The click handler ignores taps when no parent was supplied; otherwise it calls ResetSetting and
 * then ShowAbove on the current activity's right menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.UI.Main.RightMenu;


namespace VELSANIA.UI.Main.Settings
{
    public class SettingRightMenuFragment : BaseRightMenuFragment<RightMenuViewType>
    {
        private enum Options
        {
            Reset = 0
        }

        /// <summary>
        /// Stays null when the parameterless constructor is used, and in that case
        /// HandleOptionsClick returns before doing anything.
        /// </summary>
        private SettingFragment mParent;

        public SettingRightMenuFragment() : base()
        {
        }


        public SettingRightMenuFragment(SettingFragment parent)
        {
            mParent = parent;
        }


        protected override void InitializeOptionsMenu()
        {
            RightMenuItem<Options> item = new RightMenuItem<Options>()
            {
                Header = Strings.RightMenu_Header_Options,
                Items = CreateOptionsMenu().ToList()
            };

            item.RowClicked += new Action<object, Common.Controls.ListItemRowClickEventArgs<RightMenuRowInfo<Options>>>(HandleOptionsClick);

            // ListItems is replaced rather than appended to, so each call to UpdateRightMenuItems
            // leaves exactly one Options section instead of stacking copies.
            ListItems = new System.Collections.Generic.List<Common.Controls.IListItem> {
                item
            };
        }


        /// <summary>
        /// Yields rows lazily; ToList in InitializeOptionsMenu materializes them once per rebuild.
        /// </summary>
        private IEnumerable<RightMenuRowInfo<Options>> CreateOptionsMenu()
        {
            yield return new RightMenuRowInfo<Options>()
            {
                LeftIconResId = Resource.Drawable.ic_menu_reset,
                Text = Strings.RightMenu_Option_Reset,
                Value = Options.Reset
            };
        }


        void HandleOptionsClick(object sender, Common.Controls.ListItemRowClickEventArgs<RightMenuRowInfo<Options>> e)
        {
            if (mParent == null)
                return;

            Options option = e.RowData.Value;
            switch (option)
            {
                case Options.Reset:
                    {
                        mParent.ResetSetting();
                        break;
                    }
            }

            // Runs after the switch for any option value, but only when a parent exists, because
            // the null check above returns first.
            AppState.Instance.CurrentActivity.RightMenu.ShowAbove();
        }


        public void UpdateRightMenuItems()
        {
            InitializeOptionsMenu();
        }
    }
}
