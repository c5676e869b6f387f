/*
 * Builds the options panel for the alarm summary screen and forwards row taps to the owning
 * AlarmSummaryFragment. A Refresh row is always listed; a multi-acknowledge row is added only when
 * IsBDPigApp is true and the acknowledge feature allows ViewAndControl access. After a handled
 * tap, the right menu is told to ShowAbove.
 */
using System.Collections.Generic;
using VELSANIA.Core;
using VELSANIA.Plugins.Alarm.Core.FeatureVersionControl;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.UI;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Main.RightMenu;

namespace VELSANIA.Plugins.Alarm.UI
{
    public class AlarmSummaryRightMenuFragment : BaseRightMenuFragment<RightMenuViewType>
    {
        private enum Options
        {
            Refresh,
            MultiAcknowledge
        }

        private AlarmSummaryFragment mParent;

        /// <summary>
        /// Leaves mParent null, and then HandleRowClicked ignores every tap.
        /// </summary>
        public AlarmSummaryRightMenuFragment()
        {
        }

        public AlarmSummaryRightMenuFragment(AlarmSummaryFragment parent)
        {
            mParent = parent;
        }

        public override void OnCreate(Android.OS.Bundle p0)
        {
            base.OnCreate(p0);
        }

        protected override void InitializeOptionsMenu()
        {
            var rightMenuAlarm = new List<RightMenuRowInfo<Options>>();
            rightMenuAlarm.Add(new RightMenuRowInfo<Options>
                (Resource.Drawable.ic_menu_refresh, Strings.RightMenu_Option_Refresh)
            {
                Value = Options.Refresh
            });

            if (CoreManager.Instance.IsBDPigApp())
            {
                // pig app will have multi acknowledge feature
                var alarmAckFeature = new AlarmAcknowledgeFeature();
                // Both checks must pass for the row to appear; otherwise the menu holds Refresh
                // alone.
                if (alarmAckFeature.IsAllowedFeature(VELSANIA.Core.AccessTypes.ViewAndControl))
                {
                    rightMenuAlarm.Add(new RightMenuRowInfo<Options>
                    (Resource.Drawable.ic_menu_multi_ack, Strings.RightMenu_Option_Multi_Acknowledge)
                    {
                        Value = Options.MultiAcknowledge
                    });
                }
            }

            var item = new RightMenuItem<Options>(Strings.RightMenu_Header_Options, rightMenuAlarm);
            // A single RightMenuItem under the options header holds all rows, and its RowClicked
            // is the only route from a tap to the parent.
            item.RowClicked += HandleRowClicked;

            var hideListItems = new List<IListItem>();
            hideListItems.Add(item);

            ListItems = hideListItems;
        }

        /// <summary>
        /// Dispatches on the row's Options value; when a parent is set, ShowAbove runs after any
        /// tap, including an unmatched value.
        /// </summary>
        private void HandleRowClicked(object sender, ListItemRowClickEventArgs<RightMenuRowInfo<Options>> e)
        {
            if (mParent == null)
                return;

            switch (e.RowData.Value)
            {
                case Options.Refresh:
                    mParent.ManualLoadAlarmData();
                    break;
                case Options.MultiAcknowledge:
                    mParent.ShowMultiAcknowledgeAlarmData();
                    break;
                default:
                    break;
            }
            AppState.Instance.CurrentActivity.RightMenu.ShowAbove();
        }
    }
}
