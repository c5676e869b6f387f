/*
 * Builds the dashboard's extra widget cards: DashboardWidgetExtraLayoutView shows one
 * DashboardWidgetExtraItem row per key value of a group and reveals a close button once the card
 * has been held for 1.5 seconds. A System.Threading.Timer, started on touch down and stopped on up
 * or cancel, drives the reveal. Its callback runs off the UI thread, so visibility changes go
 * through the parent fragment's RunOnUiThread. Tapping close asks the parent to drop the group's
 * local key info and remove the card, and each item row shows the cached key info's display name
 * next to its value.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using VELSANIA.Plugins.Survey.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using System.Linq;
using VELSANIA.Core;
using System;
using System.Threading;

namespace VELSANIA.Plugins.Survey.UI
{
    public class DashboardWidgetExtraLayoutView : LinearLayout, View.IOnTouchListener
    {
        Context mContext;
        View mView;
        LinearLayout mWidgetExtraGroupLayout;
        LinearLayout mWidgetExtraCloseLayout;
        ImageView mWidgetImageClose;
        DashboardSurveyDetailFragment mParent;
        List<KeyValueDataSet> mKeyValueDateSet;
        string mKeyValueGroupId;
        /// <summary>
        /// Created stopped in InitView and left null when there are no key values, so the ?. calls
        /// on it then do nothing.
        /// </summary>
        Timer mManipulationTimer;
        public bool IsActivateWidgetClose { get; set; }

        public DashboardWidgetExtraLayoutView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        /// <summary>
        /// The layout is inflated into this view, and the close section starts hidden until a long
        /// press reveals it.
        /// </summary>
        void Initialize(Context context)
        {
            this.mContext = context;
            this.mView = LayoutInflater.From(context).Inflate(Resource.Layout.survey_detail_widget_extra_view, this, true);
            this.mWidgetExtraGroupLayout = mView.FindViewById<LinearLayout>(Resource.Id.survey_widget_extra_group_layout);
            this.mWidgetExtraCloseLayout = mView.FindViewById<LinearLayout>(Resource.Id.survey_widget_extra_group_close_layout);

            // Init to invisible
            mWidgetExtraCloseLayout.Visibility = ViewStates.Gone;

            this.mWidgetImageClose = mView.FindViewById<ImageView>(Resource.Id.survey_widget_close_button);

            this.mWidgetImageClose.Click += HandleOnWidgetClose;
            this.mView.SetOnTouchListener(this);
        }

        /// <summary>
        /// Removes the group's local key info by its group id, then asks the parent to remove this
        /// card's inflated view.
        /// </summary>
        void HandleOnWidgetClose(object sender, EventArgs e)
        {
            this.mParent.RemoveLocalKeyInfo(this.mKeyValueGroupId);
            this.mParent.RemoveExtraWidgetView(this.mView);
        }

        /// <summary>
        /// A null key value list leaves the card without rows and without a timer, so holding it
        /// never shows the close button.
        /// </summary>
        public void InitView(DashboardSurveyDetailFragment parent, List<KeyValueDataSet> keyValues, 
            string keyValueGroupId)
        {
            this.mParent = parent;
            this.mKeyValueDateSet = keyValues;
            this.mKeyValueGroupId = keyValueGroupId;

            if (keyValues == null)
            {
                return;
            }

            // Add manipulation timer to show/hide close button
            mManipulationTimer = new Timer(OnHold, null, Timeout.Infinite, Timeout.Infinite);

            mParent.RunOnUiThread(() =>
            {
                foreach (var item in keyValues)
                {
                    var itemView = new DashboardWidgetExtraItem(mContext, null);
                    this.mWidgetExtraGroupLayout.AddView(itemView);
                    itemView.InitView(this.mParent, item);
                }

            }, null);
        }

        /// <summary>
        /// The view's own OnTouchEvent runs first; only when it does not consume the event does the
        /// long-press logic run, and its result is returned to Android.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            var state = this.OnTouchEvent(e);

            if (state == false)
            {
                switch (e.Action)
                {
                    case MotionEventActions.Down:

                        // Fires OnHold once after 1500 ms; a period of -1 equals Timeout.Infinite,
                        // so it does not repeat, and a new Down restarts the countdown.
                        this.mManipulationTimer?.Change(1500, -1); 

                        break;
                    case MotionEventActions.Up:
                    case MotionEventActions.Cancel:

                        this.OnHideCloseButton(); 

                        break;
                    default:
                        break;
                }
            }            

            return state;
        }

        /// <summary>
        /// Stops the countdown first so a pending OnHold cannot show the button again, then hides
        /// the close section.
        /// </summary>
        public void OnHideCloseButton()
        {
            this.mManipulationTimer?.Change(-1, -1);

            mParent.RunOnUiThread(() =>
            {
                this.mWidgetExtraCloseLayout.Visibility = ViewStates.Gone;
            }, null);
        }

        /// <summary>
        /// Runs on a thread-pool thread when the 1500 ms hold elapses; it registers the card with
        /// the parent before showing the close section.
        /// </summary>
        public void OnHold(Object state)
        {
            this.mParent.AddOpeningCloseView(mView);
            mParent.RunOnUiThread(() =>
            {
                this.mWidgetExtraCloseLayout.Visibility = ViewStates.Visible;
            }, null);
        }
    }

    /// <summary>
    /// One row of an extra widget card, showing a key value's display name and value.
    /// </summary>
    public class DashboardWidgetExtraItem : LinearLayout
    {
        Context mContext;
        View mView;
        TextView mExtraKeyvalueDisplayName;
        TextView mExtraKeyvalueValue;
        DashboardSurveyDetailFragment mParent;
        KeyValueDataSet mKeyValueDateSet;
        public DashboardWidgetExtraItem(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        void Initialize(Context context)
        {
            this.mContext = context;
            this.mView = LayoutInflater.From(context).Inflate(Resource.Layout.survey_detail_widget_extra_card, this, true);
            this.mExtraKeyvalueDisplayName = mView.FindViewById<TextView>(Resource.Id.survey_widget_extra_keyvalue);
            this.mExtraKeyvalueValue = mView.FindViewById<TextView>(Resource.Id.survey_widget_extra_value);
        }

        /// <summary>
        /// The display name comes from the first cached key info whose category and name match the
        /// key value; when none matches, the name text is set to null and shows empty.
        /// </summary>
        public void InitView(DashboardSurveyDetailFragment parent, KeyValueDataSet keyValue)
        {
            this.mParent = parent;
            this.mKeyValueDateSet = keyValue;

            var keyInfo = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<KeyInfosCacheTable>()
                .FirstOrDefault(k => k.Category == keyValue.KeyInfoCategory && k.Name == keyValue.KeyInfoName);

            if (keyValue == null)
            {
                return;
            }

            mParent.RunOnUiThread(() =>
            {
                this.mExtraKeyvalueDisplayName.Text = keyInfo?.DisplayName;
                this.mExtraKeyvalueValue.Text = keyValue.Value;

            }, null);
        }
    }  
}
