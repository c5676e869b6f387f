/*
 * Holds the views of one alarm card and opens the alarm detail screen when a non-header card is
 * tapped. The adapter calls InitHolder on every bind, which records the row and the fragment that
 * the click handler reads later.
 */
using Android.Graphics.Drawables;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using VELSANIA.Plugins.Alarm.Core.Model;
using android.slidingmenu.lib;
using VELSANIA.UI;
using VELSANIA.Plugins.Alarm.UI;

namespace VELSANIA.Plugins.Survey.UI
{
    public class DashboardAlarmItemHolder : RecyclerView.ViewHolder
    {
        public ImageView AlarmImage { get; set; }
        public TextView AlarmName { get; set; }
        public RelativeLayout AlarmLayout { get; set; }

        DashboardAlarmDetailView mAlarm;
        DashboardSurveyDetailFragment mParent;

        public DashboardAlarmItemHolder(View itemView)
            : base(itemView)
        {
            AlarmImage = itemView.FindViewById<ImageView>(Resource.Id.survey_detail_alarm_img_type);
            AlarmName = itemView.FindViewById<TextView>(Resource.Id.survey_detail_alarm_txt_name);
            AlarmLayout = itemView.FindViewById<RelativeLayout>(Resource.Id.survey_detail_card_layout);
        }

        /// <summary>
        /// This check matters even though InitHolder skips headers. A reused holder keeps the
        /// handler from an earlier alarm row, so after it is rebound to a header a tap still lands
        /// here and must do nothing.
        /// </summary>
        void HandleAlarmOnClick(object sender, System.EventArgs e)
        {
            if (mAlarm.IsHeader)
            {
                return;
            }

            // Position is the alarm's index in its location's list. The parent activity must be a
            // BaseSlidingActivity for the cast and content switch to work.
            var fragment = new AlarmDashboardDetailFragment(mAlarm.Position, mAlarm.LocationId);
            var parent = (BaseSlidingActivity)mParent.ParentActivity;
            parent.SwitchContent(fragment, BaseSlidingActivity.EChangeFragmentType.RightToLeft);
        }

        #region Init View

        public void InitHolder(DashboardSurveyDetailFragment parent, DashboardAlarmDetailView alarm)
        {
            mAlarm = alarm;
            mParent = parent;

            if (!mAlarm.IsHeader)
            {
                // Removing before adding keeps exactly one subscription when the same holder is
                // bound again and again.
                AlarmLayout.Click -= HandleAlarmOnClick;
                AlarmLayout.Click += HandleAlarmOnClick;
            }
        }

        #endregion
    }
}
