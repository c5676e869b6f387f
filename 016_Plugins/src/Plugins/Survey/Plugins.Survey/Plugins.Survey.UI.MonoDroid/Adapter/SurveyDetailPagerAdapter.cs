// System
using System.Collections.Generic;

// Android
using Android.Content;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;

// Project - Plugins
using VELSANIA.Plugins.Survey.Core.Model;

// Project - UI
using VELSANIA.UI.Common.Controls.ViewPagerIndicator;

namespace VELSANIA.Plugins.Survey.UI
{
    /// <summary>
    /// Pager adapter that creates one SurveyDetailPageView per SurveyRowData. It keeps the page
    /// views the pager currently holds, indexed by position, so that scroll positions can be pushed
    /// into them and their scroll events passed on to the owner.
    /// </summary>
    public class SurveyDetailPagerAdapter : PagerAdapter, ITitleProvider
    {
        Context mContext;
        SurveyDetailFragment mParent;

        List<SurveyRowData> mPagesData;
        /// <summary>
        /// Holds only the pages the pager has instantiated and not yet destroyed. DestroyItem
        /// removes entries, so a lookup for a page that is off screen finds nothing.
        /// </summary>
        Dictionary<int, SurveyDetailPageView> mPages;

        /// <summary>
        /// Raised with (listTop, listIndex) whenever any live page reports that its list scroll
        /// position changed.
        /// </summary>
        internal event System.Action<int, int> PageScrollPositionChanged;

        public SurveyDetailPagerAdapter(Context context, SurveyDetailFragment parent)
        {
            mContext = context;
            mParent = parent;
            mPagesData = new List<SurveyRowData>();
            mPages = new Dictionary<int, SurveyDetailPageView>();
        }

        /// <summary>
        /// Add data to be displayed
        /// </summary>
        /// <param name="pageData">Data to be displayed</param>
        /// <returns>Position of the pages created</returns>
        public int Add(SurveyRowData pageData)
        {
            mPagesData.Add(pageData);
            NotifyDataSetChanged();
            // Returns the index of the appended item; for example, the third call on an empty
            // adapter returns 2.
            return (mPagesData.Count - 1);
        }

        public void ClearAll()
        {
            // Only the data list is emptied. Entries in mPages are removed as the pager calls
            // DestroyItem after the change notification.
            mPagesData.Clear();
            NotifyDataSetChanged();
        }

        public SurveyRowData GetItem(int position)
        {
            return mPagesData[position];
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup pager, int position)
        {
            var page = new SurveyDetailPageView(mContext, null);
            page.InitDetailData(mParent, mPagesData[position]);
            // The handler attached here is detached in DestroyItem, so a page forwards scroll
            // events only while the pager holds it.
            page.PageScrollPositionChanged += HandlePageScrollPositionChanged;
            pager.AddView(page);
            // Indexer assignment replaces any view stored earlier for this position.
            mPages[position] = page;
            return page;
        }

        public override void DestroyItem(ViewGroup collection, int position, Java.Lang.Object view)
        {
            var page = (SurveyDetailPageView)view;
            page.PageScrollPositionChanged -= HandlePageScrollPositionChanged;
            // The page is unloaded before it is removed from the pager's view group.
            page.Unload();
            collection.RemoveView((SurveyDetailPageView) view);
            if (mPages.ContainsKey(position))
            {
                mPages.Remove(position);
            }
        }

        public void DestroyAllItems()
        {
            // Unloads every live page but neither removes it from the pager nor from mPages.
            foreach (var item in mPages.Values)
            {
                item.Unload();
            }
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object obj)
        {
            // InstantiateItem returns the page view itself as the key object, so a reference
            // comparison identifies it.
            return view == obj;
        }

        public override int Count { get { return mPagesData.Count; } }

        public override void RestoreState(IParcelable p0, Java.Lang.ClassLoader p1)
        {
        }

        public override IParcelable SaveState()
        {
            // No adapter state is saved, and RestoreState ignores what it is given.
            return null;
        }

        public string GetTitle(int position)
        {
            // The pager indicator shows the row's location name as the page title.
            return mPagesData[position].LocationName;
        }

        void HandlePageScrollPositionChanged(int listTop, int listIndex)
        {
            if (PageScrollPositionChanged != null)
                PageScrollPositionChanged(listTop, listIndex);
        }

        public void SetScrollPosition(int position, int listTop, int listIndex)
        {
            // Applied only if the page at that position is currently instantiated; otherwise the
            // call is ignored.
            if (mPages.ContainsKey(position))
            {
                mPages[position].SetScrollPosition(listTop, listIndex);
            }
        }
    }
}
