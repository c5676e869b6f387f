/*
 * Supplies one LayerRowData per page to the ViewPager and creates a LayerDetailPageView for each
 * page the pager instantiates, keeping the live views by position in mPages. Page titles for the
 * indicator are the rows' location names. Scroll events from each page view are passed on through
 * PageScrollPositionChanged, and SetScrollPosition pushes a stored position back into a live page.
 * Saving and restoring pager state does nothing.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Support.V4.View;
using VELSANIA.UI.Common.Controls.ViewPagerIndicator;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller.KeyValuesDetail;
using VELSANIA.Plugins.Layer.Core.Model;

namespace VELSANIA.Plugins.Layer.UI
{
	public class LayerDetailPagerAdapter : PagerAdapter, ITitleProvider
	{
		Context mContext;
		LayerDetailFragment mParent;

		List<LayerRowData> mPagesData;
		/// <summary>
		/// Holds only instantiated pages; DestroyItem removes entries and ClearAll empties it.
		/// </summary>
		Dictionary<int, LayerDetailPageView> mPages;

		internal event Action<int, int> PageScrollPositionChanged;

		public LayerDetailPagerAdapter(Context context, LayerDetailFragment parent)
		{
			mContext = context;
			mParent = parent;

			mPagesData = new List<LayerRowData>();
			mPages = new Dictionary<int, LayerDetailPageView>();
		}

		/// <summary>
		/// Returns the index of the new page, the position the pager will use for it.
		/// </summary>
		public int Add(LayerRowData pageData)
		{
			mPagesData.Add(pageData);

			NotifyDataSetChanged();

			return mPagesData.Count - 1;
		}

		public void ClearAll()
		{
			mPagesData.Clear();

			// Old views are unloaded and dropped from mPages, so GetItemPosition reports
			// PositionNone for them and the pager creates them again after the change notice.
			DestroyAllItems();
			mPages.Clear();

			NotifyDataSetChanged();
		}

		public LayerRowData GetItem(int position)
		{
			return mPagesData[position];
		}

		#region Overrides
		public override Java.Lang.Object InstantiateItem(Android.Views.ViewGroup pager, int position)
		{
			var v = new LayerDetailPageView(mContext, null);
			v.InitDetailData(mParent, mPagesData[position]);
			v.PageScrollPositionChanged += HandlePageScrollPositionChanged;

			pager.AddView(v);
			mPages[position] = v;

			return v;
		}

		public override void DestroyItem(Android.Views.ViewGroup collection, int position, Java.Lang.Object view)
		{
			((LayerDetailPageView)view).PageScrollPositionChanged -= HandlePageScrollPositionChanged;
			((LayerDetailPageView)view).Unload();
			collection.RemoveView((LayerDetailPageView)view);

			if (mPages.ContainsKey(position))
				mPages.Remove(position);
		}

		public void DestroyAllItems()
		{
			// Unloads every live view but leaves it in mPages and attached to the pager.
			foreach(var p in mPages.Values)
			{
				p.Unload();
			}
		}

		public override bool IsViewFromObject(Android.Views.View view, Java.Lang.Object obj)
		{
			return view == obj;
		}

		public override int GetItemPosition(Java.Lang.Object obj)
		{
			// A view no longer in mPages, for example after ClearAll, reports PositionNone, so the
			// pager destroys it and creates that page again.
			return mPages.ContainsValue(obj as LayerDetailPageView) ? PositionUnchanged : PositionNone;
		}

		public override int Count
		{
			get { return mPagesData.Count; }
		}

		public override void RestoreState(IParcelable p0, Java.Lang.ClassLoader p1)
		{
		}

		public override IParcelable SaveState()
		{
			return null;
		}

		public override void StartUpdate(Android.Views.ViewGroup container)
		{
		}

		public override void FinishUpdate(Android.Views.ViewGroup container)
		{
		}
		#endregion

		public string GetTitle(int position)
		{
			return mPagesData[position].LocationName;
		}

		void HandlePageScrollPositionChanged(int listTop, int listIndex)
		{
			if (PageScrollPositionChanged != null)
				PageScrollPositionChanged(listTop, listIndex);
		}

		public void SetScrollPosition(int position, int listTop, int listIndex)
		{
			// Does nothing when the page at that position is not instantiated.
			if (mPages.ContainsKey(position))
				mPages[position].SetScrollPosition(listTop, listIndex);
		}

	}

}
