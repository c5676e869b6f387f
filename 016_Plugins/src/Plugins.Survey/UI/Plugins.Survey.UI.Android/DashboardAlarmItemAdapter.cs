/*
 * Feeds a RecyclerView with one flat list that mixes group header rows and alarm rows, and
 * supplies the icon names those rows show. The adapter inflates one card layout per row and styles
 * it as a header or an alarm. It then passes the row data and the owning fragment to
 * DashboardAlarmItemHolder, which handles taps. DashboardSurveyAlarmHelper turns an alarm's type
 * and acknowledged/ceased flags into a drawable name and rewrites category icon paths into
 * drawable names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Support.V7.Widget;
using Android.Views;
using Android.App;
using Android.Widget;
using Android.Support.V7.App;
using Android.Util;
using VELSANIA.Plugins.Alarm.Core.Model;

namespace VELSANIA.Plugins.Survey.UI
{
    public class DashboardAlarmItemAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Holds the caller's list reference; ItemCount, GetItem and binding all read this same
        /// list.
        /// </summary>
        List<DashboardAlarmDetailView> mItems;
        DashboardSurveyDetailFragment mParent;
        string mLocationId;

        public DashboardAlarmItemAdapter()
        {

        }

        public DashboardAlarmItemAdapter(List<DashboardAlarmDetailView> alarmList, string locationId, DashboardSurveyDetailFragment parent)
        {
            mItems = alarmList;
            mLocationId = locationId;
            mParent = parent;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            LayoutInflater inflater = LayoutInflater.From(parent.Context);
            // Passing the RecyclerView as parent with attachToRoot false gives the card the right
            // layout params but leaves attaching it to the RecyclerView.
            View row = inflater.Inflate(Resource.Layout.survey_detail_alarm_card, parent, false);

            return new DashboardAlarmItemHolder(row);
        }

        public DashboardAlarmDetailView GetItem(int position)
        {
            // A position at or past the end returns null instead of throwing, e.g. GetItem(5) on a
            // five-item list returns null.
            if (mItems.Count <= position)
            {
                return null;
            }
            return mItems[position];
        }

        public override int ItemCount
        {
            get { return mItems.Count; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            if (mItems == null || mItems.Count() == 0)
            {
                return;
            }

            DashboardAlarmItemHolder holder = viewHolder as DashboardAlarmItemHolder;
            var alarm = mItems[position];
            // Both branches set every styled property because holders are reused: a holder last
            // bound to a header must get its icon and zero padding back when it shows an alarm.
            // Headers get 18sp text, a 70 px left indent and no icon.
            if (alarm.IsHeader)
            {
                holder.AlarmName.SetTextSize(ComplexUnitType.Sp, 18);
                holder.AlarmName.SetBackgroundResource(Android.Resource.Color.Transparent);
                holder.AlarmName.SetPadding(70, 0, 0, 0);
                holder.AlarmImage.Visibility = ViewStates.Gone;
            }
            else
            {
                holder.AlarmName.SetTextSize(ComplexUnitType.Sp, 14);
                holder.AlarmName.SetBackgroundResource(Android.Resource.Color.Transparent);
                holder.AlarmName.SetPadding(0, 0, 0, 0);
                holder.AlarmImage.Visibility = ViewStates.Visible;
            }

            holder.InitHolder(mParent, alarm);

            holder.AlarmName.Text = alarm.DisplayName;
            // AlarmIcon holds a drawable name, such as one returned by GetAlarmIcon, and it is
            // resolved to a resource id only at bind time.
            holder.AlarmImage.SetImageResource(VELSANIA.UI.Resource.Drawable.GetResourceId(alarm.AlarmIcon));
        }

    }

    public static class DashboardSurveyAlarmHelper
    {
        /// <summary>
        /// A warning always gets the warning icon whatever its flags. For other types, acknowledged
        /// is checked before ceased, so an alarm that is both shows the acknowledged icon.
        /// </summary>
        public static string GetAlarmIcon(string type, bool isAcknowledged, bool isCeased)
        {
            if (type == "Warning")
            {
                return "ic_warning_active";
            }
            else
            {
                if (isAcknowledged)
                {
                    return "ic_alarms_acknowledged";
                }
                else if (isCeased)
                {
                    return "ic_alarms_inactive";
                }
                else
                {
                    return "ic_alarms_active";
                }
            }
        }

        public static string GetCategoryIcon(string iconName)
        {
            // Only names containing "icons2/" are rewritten, e.g. "icons2/Pump" becomes
            // "ic_server_pump". Anything else, including null, comes back unchanged and keeps its
            // case.
            if (!string.IsNullOrEmpty(iconName) && iconName.Contains("icons2/"))
            {
                iconName = iconName.Replace("icons2/", "ic_server_");
                iconName = iconName.ToLower();
            }
            return iconName;
        }

        public static void FixResourcePath(AlarmDetailView alarm)
        {
            // Overwrites both icon fields in place on the alarm that is passed in.
            alarm.AlarmIcon = GetAlarmIcon(alarm.Type, alarm.IsAcknowledged, alarm.IsCeased);
            alarm.CategoryIcon = GetCategoryIcon(alarm.CategoryIcon);
        }
    }
}
