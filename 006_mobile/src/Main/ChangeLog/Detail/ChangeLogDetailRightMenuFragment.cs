/*
 * Builds the options side menu for a change record's detail screen and turns row clicks into
 * ChangeLogRemoveClicked or ChangeLogEditClicked events. The menu is a single header item whose
 * rows come from CreateOptionsMenu. Remove is always listed, while Edit appears only when the
 * record's plugin is registered with SupportedState SUPPORT and the status is Failed or Pending.
 * UpdateRightMenuItems stores the plugin type and status that this check reads, and by default it
 * rebuilds the menu right away.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.OS;
using Android.App;
using Android.Views;
using Android.Runtime;
using Android.Widget;
using Android.Content;
using Android.Support.V4.App;

using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Main.RightMenu;
using VELSANIA.Core.Main.ChangeLog;
using Common.Plugins;
using VELSANIA.Core;

namespace VELSANIA.UI.Main.ChangeLog.Detail
{
    public class ChangeLogDetailRightMenuFragment : BaseRightMenuFragment<VELSANIA.UI.Main.RightMenu.RightMenuViewType>
    {
        public event Action ChangeLogRemoveClicked;
        public event Action ChangeLogEditClicked;

        /// <summary>
        /// A null plugin type keeps Edit hidden until UpdateRightMenuItems supplies a real one.
        /// </summary>
        string mPluginType = null;
        ChangesStatus mChangeStatus = ChangesStatus.Queued;

        public ChangeLogDetailRightMenuFragment()
        {
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        protected override void InitializeOptionsMenu()
        {
            RightMenuItem<ChangeLogDetailRightMenuFragment.Options> menuItem = new RightMenuItem<ChangeLogDetailRightMenuFragment.Options>
            {
                Header = Core.Resources.Strings.Strings.RightMenu_Header_Options,
                Items = CreateOptionsMenu().ToList()
            };
            menuItem.RowClicked += HandleRowClicked;
            

            List<IListItem> temp = new List<IListItem>();
            temp.Add(menuItem);
            ListItems = temp;
        }

        private IEnumerable<RightMenuRowInfo<ChangeLogDetailRightMenuFragment.Options>> CreateOptionsMenu()
        {
            yield return new RightMenuRowInfo<Options>
            {
                LeftIconResId = Resource.Drawable.ic_menu_remove,
                Text = Core.Resources.Strings.Strings.RightMenu_Option_Remove,
                Value = Options.Remove
            };
            
            if (IsSupportedPluginAndCorrectStatus(mPluginType, mChangeStatus))
            {
                yield return new RightMenuRowInfo<Options>
                {
                    LeftIconResId = Resource.Drawable.ic_menu_edit,
                    Text = Core.Resources.Strings.Strings.RightMenu_Option_Edit,
                    Value = Options.Edit
                };
            }
        }

        /**
         * Called to update this menu based on a pending or failed change record
         * so that the options are updated to allow removing and editing
         */
        public void UpdateRightMenuItems(string pluginType, ChangesStatus changeStatus, bool forceRefresh = true)
        {
            // With forceRefresh false the values are only stored; the visible rows change at the
            // next InitializeOptionsMenu call.
            mPluginType = pluginType;
            mChangeStatus = changeStatus;
            if (forceRefresh)
            {
                InitializeOptionsMenu();
            }
        }

        /// <summary>
        /// Example: a registered plugin with SUPPORT and status Pending gives true, while the same
        /// plugin with status Queued, or any key missing from Plugins, gives false.
        /// </summary>
        private bool IsSupportedPluginAndCorrectStatus(string pluginType, ChangesStatus changeStatus)
        {
            bool supported = false;
            if (!string.IsNullOrEmpty(pluginType))
            {
                if (CoreManager.Instance.PluginHost.Plugins.ContainsKey(pluginType))
                {
                    IPlugin plugin = CoreManager.Instance.PluginHost.Plugins[pluginType];
                    if (plugin != null)
                    {
                        supported = plugin.SupportedState == PluginSupportedState.SUPPORT;
                    }
                }
            }
            if (supported && (changeStatus == VELSANIA.Core.Main.ChangeLog.ChangesStatus.Failed || changeStatus == ChangesStatus.Pending))
            {
                return true;
            }
            return false;
        }

        private void HandleRowClicked(object sender, Common.Controls.ListItemRowClickEventArgs<RightMenuRowInfo<ChangeLogDetailRightMenuFragment.Options>> e)
        {
            switch (e.RowData.Value)
            {
                case VELSANIA.UI.Main.ChangeLog.Detail.ChangeLogDetailRightMenuFragment.Options.Remove:
                    OnChangeLogRemoveClicked();
                    break;
                case VELSANIA.UI.Main.ChangeLog.Detail.ChangeLogDetailRightMenuFragment.Options.Edit:
                    OnChangeLogEditClicked();
                    break;
            }
            // Runs after either option, and also for a row value that matches neither case.
            VELSANIA.UI.AppState.Instance.CurrentActivity.RightMenu.ShowAbove();
        }

        protected void OnChangeLogRemoveClicked()
        {
            // Checked because no handler may be subscribed; in that case the click does nothing
            // beyond the ShowAbove call.
            if (ChangeLogRemoveClicked != null)
            {
                ChangeLogRemoveClicked();
            }
        }

        protected void OnChangeLogEditClicked()
        {
            if (ChangeLogEditClicked != null)
            {
                ChangeLogEditClicked();
            }
        }

        private enum Options
        {
            Remove,
            Edit
        }
    }
}
