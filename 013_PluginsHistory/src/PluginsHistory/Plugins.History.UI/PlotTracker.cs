using Android.Content;
using Android.Util;
using Android.Views;
using OxyPlot;

namespace VELSANIA.Plugins.History.UI
{
    /// <summary>
    /// The tracker over a plot: the point the user touches and its text, inside the plot area; hidden without one.
    /// </summary>
    public class PlotTracker : View
    {
        TrackerHitResult mTrackerHitResult;

        public PlotTracker(Context context, IAttributeSet attrs)
            : base(context)
        {
        }

        public OxyRect PlotArea { get; set; }

        public TrackerHitResult TrackerHitResult
        {
            get
            {
                return mTrackerHitResult;
            }
            set
            {
                mTrackerHitResult = value;
                Visibility = value == null ? ViewStates.Invisible : ViewStates.Visible;
                Invalidate();
            }
        }
    }
}
