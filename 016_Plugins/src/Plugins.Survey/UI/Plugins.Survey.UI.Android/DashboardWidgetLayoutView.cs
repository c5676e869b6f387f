/*
 * Shows one key value on the survey dashboard as a tile with an icon, the current value and an up
 * or down arrow comparing it to the previous value. The constructor inflates the tile with a "- -"
 * placeholder and both arrows hidden. InitView, given the owning fragment and a KeyValueDataSet,
 * then picks the icon by key name, writes the value and sets the arrows. The view handles its own
 * touches: every press, release or cancel asks the fragment to close extra widgets, and a release
 * on a value with registrations opens the registration summary screen.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using System;
using Android.Util;
using VELSANIA.Plugins.Survey.Core.Model;
using Android.Graphics;
using System.Globalization;
using android.slidingmenu.lib;
using VELSANIA.Plugins.Common.KeyValues.UI;

namespace VELSANIA.Plugins.Survey.UI
{
    public class DashboardWidgetLayoutView : RelativeLayout, View.IOnTouchListener
    {
        Context mContext;
        View mView;
        RelativeLayout mWidgetMainLayout;
        RelativeLayout mWidgetIconLayout;
        ImageView mWidgetImageIcon;
        RelativeLayout mWidgetUpLayout;
        ImageView mWidgetImageUp;
        RelativeLayout mWidgetValueLayout;
        TextView mWidgetTextValue;
        RelativeLayout mWidgetDownLayout;
        ImageView mWidgetImageDown;

        DashboardSurveyDetailFragment mParent;
        /// <summary>
        /// Stored even when null, so OnTouch can tell there is nothing to open.
        /// </summary>
        KeyValueDataSet mKeyValueDateSet;

        public DashboardWidgetLayoutView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize(context);
        }

        void Initialize(Context context)
        {
            mContext = context;
            mView = LayoutInflater.From(context).Inflate(Resource.Layout.survey_detail_widget, this, true);
            mWidgetMainLayout = mView.FindViewById<RelativeLayout>(Resource.Id.survey_widget_layout);
            mWidgetIconLayout = mView.FindViewById<RelativeLayout>(Resource.Id.survey_widget_icon_layout);
            mWidgetImageIcon = mView.FindViewById<ImageView>(Resource.Id.survey_widget_icon);
            mWidgetUpLayout = mView.FindViewById<RelativeLayout>(Resource.Id.survey_widget_up_layout);
            mWidgetImageUp = mView.FindViewById<ImageView>(Resource.Id.survey_widget_up);
            mWidgetImageUp.Visibility = ViewStates.Gone;

            mWidgetValueLayout = mView.FindViewById<RelativeLayout>(Resource.Id.survey_widget_value_layout);
            mWidgetTextValue = mView.FindViewById<TextView>(Resource.Id.survey_widget_value);
            // This placeholder stays when InitView receives a null data set.
            mWidgetTextValue.Text = "- -";
            mWidgetTextValue.SetTextColor(Color.DarkGray);

            mWidgetDownLayout = mView.FindViewById<RelativeLayout>(Resource.Id.survey_widget_down_layout);
            mWidgetImageDown = mView.FindViewById<ImageView>(Resource.Id.survey_widget_down);
            mWidgetImageDown.Visibility = ViewStates.Gone;
            // The tile is its own touch listener; see OnTouch.
            mView.SetOnTouchListener(this);
        }

        public void InitView(DashboardSurveyDetailFragment parent, KeyValueDataSet keyValue)
        {
            mParent = parent;
            mKeyValueDateSet = keyValue;

            // mParent and mKeyValueDateSet are stored before this check, so an empty tile still
            // forwards touches to the fragment.
            if (keyValue == null)
            {
                return;
            }

            mParent.RunOnUiThread(() =>
            {
                // init widget icon
                string keyInfoName = keyValue.KeyInfoName;
                // Key names with no matching icon map to resource id 0.
                mWidgetImageIcon.SetImageResource(GetImageResourceId(keyInfoName));

                // init widget value
                mWidgetTextValue.Text = keyValue.Value;

            });

            // set Up/Down icon visibility
            SetValueUpDown(keyValue);
        }

        #region widget attribute set

        /// <summary>
        /// Tints the icon black. The inactive counterpart tints it gray and also resets the value
        /// color.
        /// </summary>
        void SetWidgetActive()
        {
            mParent.RunOnUiThread(() =>
            {
                mWidgetImageIcon.SetColorFilter(Color.ParseColor("#000000"));
            });
        }

        void SetWidgetInActive()
        {
            mParent.RunOnUiThread(() =>
            {
                mWidgetImageIcon.SetColorFilter(Color.ParseColor("#a9a9a9"));
                mWidgetTextValue.SetTextColor(Color.DarkGray);
            });
        }

        void SetValueUpDown(KeyValueDataSet keyValue)
        {
            double currValue, preValue;
            // Both values parse with the invariant culture, so "12.5" reads the same under any
            // device locale. A failed parse leaves 0 in the out value.
            bool b1 = Double.TryParse(keyValue.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out currValue);
            bool b2 = Double.TryParse(keyValue.PreviousValue, NumberStyles.Any, CultureInfo.InvariantCulture, out preValue);

            mParent.RunOnUiThread(() =>
            {
                // Trace: Value "12.5" and PreviousValue "10" give 12.5 > 10 and show the up arrow,
                // while an empty previous value or equal numbers hide both. Since a failed parse
                // yields 0, a non-numeric value compared with a positive previous one shows the
                // down arrow.
                if (string.IsNullOrEmpty(keyValue.PreviousValue) || currValue == preValue)
                {
                    mWidgetImageUp.Visibility = ViewStates.Gone;
                    mWidgetImageDown.Visibility = ViewStates.Gone;
                }
                else
                {
                    if (currValue > preValue)
                    {
                        mWidgetImageUp.Visibility = ViewStates.Visible;
                        mWidgetImageDown.Visibility = ViewStates.Gone;
                    }
                    else if (currValue < preValue)
                    {
                        mWidgetImageUp.Visibility = ViewStates.Gone;
                        mWidgetImageDown.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        // Reached when neither comparison holds, e.g. both strings are "NaN",
                        // which parses to NaN and is not equal to itself.
                        mWidgetImageUp.Visibility = ViewStates.Gone;
                        mWidgetImageDown.Visibility = ViewStates.Gone;
                    }
                }

            });
        }

        int GetImageResourceId(string keyvalue)
        {
            // Every case overwrites this starting value, so callers get either a drawable id or 0.
            int resource = -1;
            switch (keyvalue)
            {
                case "BroilerGroupWeightAsHatched":
                    resource = Resource.Drawable.broiler_weight_widget;
                    break;
                case "Humidity":
                    resource = Resource.Drawable.climate_humidity;
                    break;
                case "Temperature":
                    resource = Resource.Drawable.climate_temperature;
                    break;
                case "FeedTotalPerDay":
                    resource = Resource.Drawable.broiler_feed;
                    break;
                case "WaterPerAnimalYesterday":
                    resource = Resource.Drawable.broiler_water;
                    break;
                case "BroilerGroupMortalityAsHatched":
                    resource = Resource.Drawable.broiler_mortality;
                    break;

                default:
                    resource = 0;
                    break;
            }
            return resource;
        }

        #endregion

        #region Widget

        public bool OnTouch(View v, MotionEvent e)
        {
            switch (e.Action)
            {
                // Down, Up and Cancel all ask the fragment to close extra widgets, and this
                // happens before any navigation below.
                case MotionEventActions.Down:
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    this.mParent.ExtraWidgetClosing();
                    break;
            }
            // A tap on a value with registrations shows them (the dashboard's registration summary)
            if (e.Action == MotionEventActions.Up && mKeyValueDateSet != null && mKeyValueDateSet.HasRegistrations)
            {
                // The summary is initialized with the value's Guid, display name and current value
                // before the parent activity switches to it right to left.
                var fragment = new DashboardKvRegSummaryFragment();
                fragment.Initialize(mKeyValueDateSet.Guid, mKeyValueDateSet.DisplayName, mKeyValueDateSet.Value);
                mParent.ParentActivity.SwitchContent(fragment, BaseSlidingActivity.EChangeFragmentType.RightToLeft);
            }
            // Returning true marks every event as handled, so this view keeps receiving the rest
            // of each gesture, including the Up that opens the summary.
            return true;
        }
        #endregion
    }

}
