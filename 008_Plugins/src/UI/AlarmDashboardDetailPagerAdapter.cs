/*
 * Holds the alarm list for the detail pager and creates one AlarmDetailPageView per instantiated
 * position. Each live view is kept in mFragmentList by position, so the fragment can push a scroll
 * offset into it through SetScrollPosition. The adapter also forwards each view's events: an
 * acknowledgement replaces the stored alarm at that position, and scroll changes are raised again
 * as PageScrollPositionChanged. DestroyItem removes the subscriptions and drops the map entry.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Android.OS;
using VELSANIA.Plugins.Alarm.Core.Model;

namespace VELSANIA.Plugins.Alarm.UI
{
    public class AlarmDashboardDetailPagerAdapter : PagerAdapter
    {
        Context mContext;
        AlarmDashboardDetailFragment mParent;
        List<AlarmDetailView> mPagesData;
        /// <summary>
        /// Live page views keyed by pager position; an entry exists only between InstantiateItem
        /// and DestroyItem for that position.
        /// </summary>
        Dictionary<int, AlarmDetailPageView> mFragmentList;

        internal event Action<int, int, int> PageScrollPositionChanged;

        public AlarmDashboardDetailPagerAdapter(Context context, AlarmDashboardDetailFragment parent)
        {
            mContext = context;
            mParent = parent;
            mPagesData = new List<AlarmDetailView>();
            mFragmentList = new Dictionary<int, AlarmDetailPageView>();
        }

        /// <summary>
        /// Returns the index of the added alarm, which equals the Count before the add.
        /// </summary>
        public int Add(AlarmDetailView pageData)
        {
            mPagesData.Add(pageData);
            NotifyDataSetChanged();
            return (mPagesData.Count - 1);
        }

        public void ClearAll()
        {
            mPagesData.Clear();
            NotifyDataSetChanged();
        }

        public AlarmDetailView GetItem(int position)
        {
            return  mPagesData[position];
        }

        /// <summary>
        /// The view itself is the key object, which matches IsViewFromObject; a stale map entry for
        /// the same position is replaced.
        /// </summary>
        public override Java.Lang.Object InstantiateItem(ViewGroup pager, int position)
        {
            var detailView = new AlarmDetailPageView(mContext, null);

            detailView.Position = position;
            detailView.Alarm = mPagesData[position];
            detailView.AlarmAcknowledged += HandleAlarmAcknowledged;
            detailView.PageScrollPositionChanged += HandlePageScrollPositionChanged;

            pager.AddView(detailView);
            if(mFragmentList.ContainsKey(position))
            {
                mFragmentList.Remove(position);
            }
            mFragmentList.Add(position, detailView);

            return detailView;
        }

        /// <summary>
        /// Stores the acknowledged alarm at the page's position so a page built later shows the new
        /// state; the count check skips positions that no longer exist after ClearAll.
        /// </summary>
        void HandleAlarmAcknowledged(object sender, AcknowledgeAlarmEventArgs e)
        {
            var pos = (sender as AlarmDetailPageView).Position;

            if (mPagesData.Count > pos)
            {
                mPagesData[pos] = e.Alarm;
            }
        }

        private void HandlePageScrollPositionChanged(int position, int x, int y)
        {
            if (PageScrollPositionChanged != null)
            {
                PageScrollPositionChanged(position, x, y);
            }
        }

        /// <summary>
        /// Unsubscribing before Unload keeps a discarded view from raising events into the adapter.
        /// </summary>
        public override void DestroyItem(ViewGroup collection, int position, Java.Lang.Object view)
        {
            ((AlarmDetailPageView)view).AlarmAcknowledged -= HandleAlarmAcknowledged;
            ((AlarmDetailPageView)view).PageScrollPositionChanged -= HandlePageScrollPositionChanged;

            ((AlarmDetailPageView)view).Unload();
            collection.RemoveView((AlarmDetailPageView)view);
            if(mFragmentList.ContainsKey(position))
            {
                mFragmentList.Remove(position);
            }
        }

        public override bool IsViewFromObject(Android.Views.View view, Java.Lang.Object obj)
        {
            return (view == obj);
        }

        public override int Count
        {
            get { return mPagesData.Count; }
        }

        public override void RestoreState(IParcelable p0, Java.Lang.ClassLoader p1)
        {

        }

        /// <summary>
        /// Returning null saves no adapter state; the pages are rebuilt from the data the fragment
        /// reloads.
        /// </summary>
        public override IParcelable SaveState()
        {
            return null;
        }

        /// <summary>
        /// Does nothing when no live view exists for the position.
        /// </summary>
        public void SetScrollPosition(int position, int x, int y)
        {
            if (mFragmentList.ContainsKey(position))
            {
                mFragmentList[position].SetScrollPosition(x, y);
            }
        }
    }
}
