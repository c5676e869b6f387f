using System.Collections.Generic;
using Android.Content;
using Android.Support.V4.View;
using Android.Views;
using OxyPlot.Xamarin.Android;
using VELSANIA.Plugins.History.Core.Model;
using VELSANIA.UI.Common.Controls.ViewPagerIndicator;

namespace VELSANIA.Plugins.History.UI
{
    /// <summary>
    /// The pages of the history screen: a graph page per location, titled with the location's name.
    /// </summary>
    public class HistoryPagerAdapter : PagerAdapter, ITitleProvider
    {
        private Context mContext;
        private Dictionary<int, View> mPages = new Dictionary<int, View>();

        public HistoryPagerAdapter(Context context, List<HistoryLocation> locations)
        {
            mContext = context;
            Locations = locations;
        }

        public List<HistoryLocation> Locations { get; private set; }

        public View GetPage(int position)
        {
            View page;
            return mPages.TryGetValue(position, out page) ? page : null;
        }

        public override int Count
        {
            get { return Locations.Count; }
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup pager, int position)
        {
            var page = LayoutInflater.From(mContext).Inflate(Resource.Layout.history_flip_page, pager, false);
            var plotView = page.FindViewById<PlotView>(Resource.Id.HistoryPage_PlotView);
            var tracker = page.FindViewById<PlotTracker>(Resource.Id.HistoryPage_PlotTracker);
            plotView.Controller = new MOBPlotController();
            plotView.OnShowTracker += (sender, result) =>
            {
                tracker.PlotArea = plotView.Model.PlotArea;
                tracker.TrackerHitResult = result;
            };
            plotView.OnHideTracker += () => tracker.TrackerHitResult = null;
            pager.AddView(page);
            mPages[position] = page;
            return page;
        }

        public override void DestroyItem(ViewGroup pager, int position, Java.Lang.Object page)
        {
            pager.RemoveView((View)page);
            mPages.Remove(position);
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object page)
        {
            return view == page;
        }

        public string GetTitle(int position)
        {
            return Locations[position].LocationFullName;
        }
    }
}
