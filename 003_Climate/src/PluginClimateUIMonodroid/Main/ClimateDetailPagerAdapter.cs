using System;
using System.Collections.Generic;

using Android.Content;
using Android.Views;
using Android.OS;
using Java.Lang;

using VELSANIA.Plugins.Climate.Core.Model;
using VELSANIA.UI.Common.Controls.ViewPagerIndicator;

namespace VELSANIA.Plugins.Climate.UI
{
  /// <summary>
  /// Page/Data Providers for the Pager UI
  /// </summary>
  /// See            : http://developer.android.com/reference/android/support/v4/view/PagerAdapter.html
  /// See            : http://developer.android.com/training/animation/screen-slide.html
  public class ClimateDetailPagerAdapter : Android.Support.V4.View.PagerAdapter, ITitleProvider
  {
    #region Private Vars

    /// <summary>
    /// Context
    /// </summary>
    Context mContext;

    /// <summary>
    /// Parent Fragment
    /// </summary>
    ClimateDetailFragment mParent;

    /// <summary>
    /// All of the pages data
    /// </summary>
    List<ClimateRowData> mPagesData;

    /// <summary>
    /// Page View index with the position
    /// </summary>
    Dictionary<int, ClimateDetailPageView> mPages;

    #endregion

    #region Public Events

    /// <summary>
    /// Forwards (listTop, listIndex) from whichever page view scrolled.
    /// </summary>
    internal event Action<int, int> PageScrollPositionChanged;

    #endregion

    #region Constructors

    /// <summary>
    /// A constructor 
    /// </summary>
    /// <param name="context">Context of this UI</param>
    /// <param name="parent">Parent fragment of the page view</param>
    public ClimateDetailPagerAdapter(Context context, ClimateDetailFragment parent)
    {
      mContext = context;
      mParent = parent;
      mPagesData = new List<ClimateRowData>();
      mPages = new Dictionary<int, ClimateDetailPageView>();
    }

    #endregion

    #region Common Methods

    /// <summary>
    /// Add a page
    /// </summary>
    /// <param name="pageData">Page data</param>
    /// <returns>position of the page</returns>
    public int Add(ClimateRowData pageData)
    {
      // Each Add notifies the pager and returns the new page's index, e.g. the third Add returns
      // 2.
      this.mPagesData.Add(pageData);
      NotifyDataSetChanged();
      return this.mPagesData.Count - 1;
    }
    
    /// <summary>
    /// Remove all items after clearing the pagesData
    /// </summary>
    public void ClearAll()
    {
      // Order matters: data is cleared, live pages unload, then the map is emptied. The notify
      // then finds no tracked views, so GetItemPosition returns PositionNone and the pager
      // destroys them all.
      this.mPagesData.Clear();
      this.DestroyAllItems();
      this.mPages.Clear();

      NotifyDataSetChanged();
    }

    /// <summary>
    /// Get the page view data
    /// </summary>
    /// <param name="position">page position as within array</param>
    /// <returns>page data if found otherwise throws an error</returns>
    public ClimateRowData GetItem(int position)
    {
      // Throws ArgumentOutOfRangeException for a position outside 0..Count-1.
      return this.mPagesData[position];
    }

    #endregion

    #region PagerAdapter Overritten Methods

    /// <summary>
    /// Create a new view for a datum since a holder does not already exist
    /// </summary>
    /// <param name="pager">Pager object that this view will go into</param>
    /// <param name="position">location of the datum within the adapter's data in the pager array</param>
    /// <returns>a view that holds our data</returns>
    public override Java.Lang.Object InstantiateItem(ViewGroup pager, int position)
    {
      // Every call builds a new page view. Views are not reused.
      var pageView = new ClimateDetailPageView(mContext, null);
      pageView.InitDetailData(this.mParent, this.mPagesData[position]);

      // Listener to update scroll position
      pageView.PageScrollPositionChanged += HandlePageScrollPositionChanged;

      pager.AddView(pageView);

      // Save the page view ref to Dictionary
      mPages[position] = pageView;

      return pageView;
    }

    /// <summary>
    /// Destroy a page
    /// </summary>
    /// <param name="collection">the "adapter view" that is holding our data (pager)</param>
    /// <param name="position">the position of the data within the adapter</param>
    /// <param name="view">the view that we are removing (we declared it as an object)</param>
    public override void DestroyItem(ViewGroup collection, int position, Java.Lang.Object view)
    {
      ((ClimateDetailPageView)view).PageScrollPositionChanged -= HandlePageScrollPositionChanged;

      // Let page unload its Chart stream and Footer
      ((ClimateDetailPageView)view).Unload();

      // Remove view
      collection.RemoveView((View)view);

      // The key may already be gone after ClearAll emptied the map.
      if (mPages.ContainsKey(position))
      {
        // Remove page view ref from Dictionary
        mPages.Remove(position);
      }
    }

    /// <summary>
    /// Let every page view unload its content
    /// </summary>
    public void DestroyAllItems()
    {
      // Only unloads content. Views stay attached and listeners stay subscribed until DestroyItem.
      foreach (var p in mPages.Values)
      {
        // Let page unload its Chart stream and Footer
        p.Unload();
      }
    }

    /// <summary>
    /// Required for PagerAdapter
    /// </summary>
    /// <param name="view"></param>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override bool IsViewFromObject(View view, Java.Lang.Object obj)
    {
      // InstantiateItem returns the page view itself as the key object.
      return view == obj;
    }

    /// <summary>
    /// Pages no longer tracked in the page map are rebuilt by the pager
    /// </summary>
    public override int GetItemPosition(Java.Lang.Object obj)
    {
      // A non-page object casts to null and is not in the map, so it also gets PositionNone.
      return mPages.ContainsValue(obj as ClimateDetailPageView) ? PositionUnchanged : PositionNone;
    }

    /// <summary>
    /// Number of pages in the data pager
    /// </summary>
    public override int Count
    {
      get { return this.mPagesData.Count; }
    }

    /// <summary>
    /// Required for state restore
    /// </summary>
    /// <param name="p0"></param>
    /// <param name="p1"></param>
    public override void RestoreState(IParcelable p0, ClassLoader p1)
    {
    }

    /// <summary>
    /// Required for state save
    /// </summary>
    /// <returns></returns>
    public override IParcelable SaveState()
    {
      // Null means no adapter state is saved. Pages come back from fresh data instead.
      return null;
    }

    #endregion

    #region ITitleProvider Overrits

    /// <summary>
    /// Required for the pager indicator (returning the location name as the title)
    /// </summary>
    /// <param name="position">the position of the datum</param>
    /// <returns></returns>
    public string GetTitle(int position)
    {
      // Throws for a position outside the page data.
      return this.mPagesData[position].LocationName;
    }

    #endregion

    #region Events

    /// <summary>
    /// Event Handler for Page Scroll Position Change
    /// </summary>
    void HandlePageScrollPositionChanged(int listTop, int listIndex)
    {
      if (PageScrollPositionChanged != null)
      {
        PageScrollPositionChanged(listTop, listIndex);
      }
    }

    #endregion

    #region Public Method

    public void SetScrollPosition(int position, int listTop, int listIndex)
    {
      // Only instantiated pages are scrolled. Pages created later start at their own default
      // position.
      if (mPages.ContainsKey(position))
      {
        mPages[position].SetScrollPosition(listTop, listIndex);
      }
    }

    #endregion
  }
}
