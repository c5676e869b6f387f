using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using android.slidingmenu.lib;

using VELSANIA.Core;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Plugins.Climate.Core.Controller;
using VELSANIA.Plugins.Climate.Core.Controller.ClimateDetail;
using VELSANIA.Plugins.Climate.Core.Model;
using VELSANIA.Plugins.Climate.Core.Resources.Strings;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.UI;
using VELSANIA.Plugins.History.Core.Model;
using VELSANIA.Plugins.History.UI;
using VELSANIA.UI.Common.Controls.ViewPagerIndicator;
using VELSANIA.UI.Helpers;
using VELSANIA.UI.Main;

namespace VELSANIA.Plugins.Climate.UI
{
  /// <summary>
  /// Show multiple climate data page views which slideable by setting up the view pager
  /// </summary>
  public class ClimateDetailFragment : BaseFragment
  {
    #region Private Vars

    const string LOCATION_ID_FLAG = "LocationId";
    const string DISPLAY_GROUP_FLAG = "DisplayGroup";
    const string SELECTED_KEYVALUE_FLAG = "SelectedKeyValue";
    const string LIST_TOP_FLAG = "ListTop";
    const string LIST_INDEX_FLAG = "ListIndex";

    /// <summary>
    /// Object to query for data and hold temp data and status so we can resume data easier
    /// </summary>
    ClimateDetailController mController;

    /// <summary>
    /// Data pager
    /// </summary>
    Android.Support.V4.View.ViewPager mPager;

    /// <summary>
    /// Pager Indicator
    /// </summary>
    TitlePageIndicator mIndicator;

    /// <summary>
    /// Hold the event handle of the page indicator
    /// </summary>
    OnPageChangeEventDispatcher mPageChangeEvent;

    /// <summary>
    /// ProgressBar to indicate whether loading data or not
    /// </summary>
    ProgressBar mProgressBar;

    /// <summary>
    /// TextView to display last updated timestamp
    /// </summary>
    TextView mTxtLastUpdated;

    /// <summary>
    /// Cached data holding the refresh flag, first load flag and cache manager
    /// </summary>
    ClimateUIPlugin.ClimateCacheData mCacheData;

    /// <summary>
    /// Object for handling the Pager pages
    /// </summary>
    ClimateDetailPagerAdapter mPagerAdapter;

    /// <summary>
    /// Display group of the current pages data
    /// </summary>
    string mDisplayGroup;

    bool mDataPoolStarted;

    /// <summary>
    /// Handle the ClimateGrid "After Import Scrolling to Position" Order number 1
    /// </summary>
    int mListTop;

    /// <summary>
    /// Handle the ClimateGrid "After Import Scrolling to Position" Order number 2
    /// </summary>
    int mListIndex;

    bool mIsMsgBoxShowed;

    #endregion

    #region Public Event Definitions

    public delegate void LocationsLoadedHandler(List<ClimateRowData> locations);
    public event LocationsLoadedHandler OnLocationsLoaded;

    public delegate void LocationsChangedHandler(int position);
    public event LocationsChangedHandler OnLocationsChanged;

    public delegate void SelectedKeyValueChangedHandler(int position);
    public event SelectedKeyValueChangedHandler OnSelectedKeyValueChanged;

    #endregion

    #region Public Properties

    /// <summary>
    /// Cache the Pager Graph Data ref
    /// </summary>
    public Dictionary<GraphData, GraphData> GraphDataCache { get; set; }

    /// <summary>
    /// Current selected ClimateGrid column position, that we need to pass it to History Interval Fragment
    /// </summary>
    public int SelectedKeyValuePosition { get; set; }

    /// <summary>
    /// Current option for showing advaced ClimateGrid column 
    /// </summary>
    public bool IsShowAdvanced { get; set; }

    /// <summary>
    /// Current location ID, that we need to pass it to History Interval Fragment
    /// </summary>
    public string CurrentLocationId { get; set; }

    /// <summary>
    /// True, if the charts need to be refreshed
    /// </summary>
    public bool IsRefreshChart { get; set; }

    #endregion

    #region Constructors

    /// <summary>
    /// Default constructor
    /// </summary>
    public ClimateDetailFragment() : this(string.Empty) { }

    /// <summary>
    /// One argument constructor
    /// </summary>
    /// <param name="displayGroup"></param>
    public ClimateDetailFragment(string displayGroup)
      : base()
    {
      HasLeftMenu = false;
      HasRightMenu = true;
      HasTitle = true;
      IsContentFragment = true;

      if (displayGroup.Length > 0)
      {
        Arguments = new Bundle();
        Arguments.PutString(DISPLAY_GROUP_FLAG, displayGroup);
      }

      this.SelectedKeyValuePosition = -1;
      this.GraphDataCache = new Dictionary<GraphData, GraphData>();
    }

    #endregion

    #region BaseFragment Members

    /// <summary>
    /// Set the parameters
    /// </summary>
    /// <param name="bundle"></param>
    public override void OnCreate(Bundle bundle)
    {
      base.OnCreate(bundle);

      this.SelectedKeyValuePosition = -1;

      if (this.Arguments != null)
      {
        this.mDisplayGroup = this.Arguments.GetString(DISPLAY_GROUP_FLAG);

        if (this.Arguments.ContainsKey(LOCATION_ID_FLAG))
        {
          this.CurrentLocationId = this.Arguments.GetString(LOCATION_ID_FLAG);
        }

        if (this.Arguments.ContainsKey(SELECTED_KEYVALUE_FLAG))
        {
          this.SelectedKeyValuePosition = this.Arguments.GetInt(SELECTED_KEYVALUE_FLAG);
        }

        if (this.Arguments.ContainsKey(LIST_TOP_FLAG))
        {
          this.mListTop = this.Arguments.GetInt(LIST_TOP_FLAG);
        }

        if (this.Arguments.ContainsKey(LIST_INDEX_FLAG))
        {
          this.mListIndex = this.Arguments.GetInt(LIST_INDEX_FLAG);
        }
      }

      // Controller
      this.mController = new ClimateDetailController(this.mDisplayGroup);

      // Cache
      if ((this.PluginsHost != null) && (this.PluginsHost.Plugins != null) && (this.PluginsHost.Plugins.ContainsKey("Climate")))
      {
        var plugin = PluginsHost.Plugins["Climate"] as ClimateUIPlugin;
        this.mCacheData = plugin.GetDetailCacheData(this.mDisplayGroup);
      }
    }

    /// <summary>
    /// Create base view with below UI objects:
    ///  - TitlePageIndicator
    ///  - ProgressBar
    ///  - ViewPager
    ///  - TextView for Last Updated timestamp
    /// </summary>
    /// <param name="inflater"></param>
    /// <param name="viewGroup"></param>
    /// <param name="bundle"></param>
    /// <returns></returns>
    public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
    {
      // Create fields view and get views references
      var rootView = CreateView(inflater, viewGroup, bundle, Resource.Layout.climate_detail_view);

      mProgressBar = (ProgressBar)rootView.FindViewById(Resource.Id.ClimateDetail_ProgressBar);
      mTxtLastUpdated = (TextView)rootView.FindViewById(Resource.Id.ClimateDetail_Lbl_LastUpdated);
      mIndicator = (TitlePageIndicator)rootView.FindViewById(Resource.Id.ClimateDetail_TitleIndicator);
      mPager = rootView.FindViewById<Android.Support.V4.View.ViewPager>(Resource.Id.ClimateDetail_Pager);

      InitializeTitleBar();

      return rootView;
    }

    /// <summary>
    /// Set up the pager after all components are initialized (i.e., for getting titlebar initialized)
    /// </summary>
    /// <param name="p0"></param>
    public override void OnActivityCreated(Bundle p0)
    {
      base.OnActivityCreated(p0);

      // Create new Adapter for pager data
      // Clean up if the old data is exist
      if (mPagerAdapter != null)
      {
        mPagerAdapter.DestroyAllItems();
      }
      this.mPagerAdapter = new ClimateDetailPagerAdapter(this.Context, this);
      mPagerAdapter.PageScrollPositionChanged += HandlePageScrollPositionChanged;

      // set up the data pager
      this.mPager.Adapter = this.mPagerAdapter;

      // sets up the title indicator UI.
      this.mIndicator.SetViewPager(this.mPager);
      this.mIndicator.SetFooterColor(new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(Context, Resource.Color.actionbarbackgroundcenter)));

      // sets up the page change handler to change titles as the user scrolls the pager
      mPageChangeEvent = new OnPageChangeEventDispatcher();
      mPageChangeEvent.PageSelected += HandlePageSelected;
      this.mIndicator.SetOnPageChangeListener(mPageChangeEvent);
    }

    /// <summary>
    /// Set the plugin UI Logo, main title and sub title
    /// </summary>
    void InitializeTitleBar()
    {
      this.TitleBarTitle = this.mDisplayGroup;
      this.TitleBarIcon = Resource.Drawable.ic_menu_climate;
    }

    /// <summary>
    /// Open History Interval UI
    /// </summary>
    public void OpenHistoryIntervalFragment()
    {
      ParentActivity.SwitchContent(new HistoryIntervalFragment(CurrentLocationId), BaseSlidingActivity.EChangeFragmentType.InternalBackward);
    }

    /// <summary>
    /// Initialize right menu content
    /// </summary>
    /// <returns></returns>
    public override Android.Support.V4.App.Fragment GetRightMenuFragment()
    {
      var fragment = new ClimateDetailRightMenuFragment(this);

      fragment.ShowAdvanced = mController.Settings.ShowAdvancedKeyInfo;
      fragment.RightMenuShowAdvancedSwitchValueChanged += HandleRightMenuShowAdvancedSwitchValueChanged;

      return fragment;
    }

    /// <summary>
    /// Subscribe to the controller events, flag a refresh if the cache has expired
    /// and load the climate data
    /// </summary>
    public override void OnResume()
    {
      base.OnResume();
      mController.OnClimateData += HandleOnClimateData;
      mController.OnClimateDataLoading += HandleOnClimateDataLoading;

      if (!this.mCacheData.NeedRefreshFlag && this.mCacheData.CacheManager.IsExpired)
      {
        this.mCacheData.NeedRefreshFlag = true;
      }

      IsShowAdvanced = mController.Settings.ShowAdvancedKeyInfo;

      mDataPoolStarted = false;
      RunOnUiThread(() =>
      {
        if (mPager != null)
        {
          LoadClimateData(mController);
        }
      });
    }

    /// <summary>
    /// Stop the timer of refresh the data
    /// </summary>
    public override void OnPause()
    {
      base.OnPause();
      mController.StopDataPoll();
      mController.CancelRequests();

      mController.OnClimateData -= HandleOnClimateData;
      mController.OnClimateDataLoading -= HandleOnClimateDataLoading;

      if (mPagerAdapter != null)
      {
        mPagerAdapter.DestroyAllItems();
      }
    }

    public override void OnSaveInstanceState(Bundle outState)
    {
      base.OnSaveInstanceState(outState);

      if (this.Arguments == null)
        return;

      this.Arguments.PutString(DISPLAY_GROUP_FLAG, mDisplayGroup);
      this.Arguments.PutString(LOCATION_ID_FLAG, this.CurrentLocationId);
      this.Arguments.PutInt(SELECTED_KEYVALUE_FLAG, this.SelectedKeyValuePosition);
      this.Arguments.PutInt(LIST_TOP_FLAG, this.mListTop);
      this.Arguments.PutInt(LIST_INDEX_FLAG, this.mListIndex);
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Event Handler of RightMenu Fragment ShowAdvanced Switch Value Changed Event
    /// </summary>
    /// <param name="obj"></param>
    void HandleRightMenuShowAdvancedSwitchValueChanged(bool obj)
    {
      this.SetShowAdvanced(obj);
    }

    /// <summary>
    /// Listen the page change event for changing page's sub title for not missing update location info
    /// </summary>
    /// <param name="position"></param>
    void HandlePageSelected(int position)
    {
      ClimateRowData tmp = mPagerAdapter.GetItem(position);

      this.CurrentLocationId = tmp.LocationId;
      this.SetSubTitle(tmp.LocationFullParentName);

      if (OnLocationsChanged != null)
      {
        OnLocationsChanged(position);
      }

      // Scrolling to last position
      mPagerAdapter.SetScrollPosition(position, mListTop, mListIndex);
    }

    /// <summary>
    /// Show the progress bar back
    /// </summary>
    /// <param name="obj"></param>
    public void HandleOnClimateDataLoading(object obj)
    {
      ShowProgressBar();
    }

    /// <summary>
    /// Set the pager data if data is coming
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="args"></param>
    void HandleOnClimateData(object obj, ClimateEventArgs args)
    {
      // Show error dialog, if in error
      if (args.HasError)
      {
        if (!this.mIsMsgBoxShowed)
        {
          mIsMsgBoxShowed = true;
          RunOnUiThread(() =>
          {
            EventHandler<DialogClickEventArgs> alertClickHandler = (ss, ee) =>
            {
              if (ParentActivity != null)
              {
                this.PopBackStack();
              }
              mIsMsgBoxShowed = false;
            };
            this.ParentActivity.CreateAndShowAlert(Strings.App_Dialog_Error_Title, ClimateStrings.Climate_UnableToConnect_Text, Strings.App_Dialog_Ok, alertClickHandler);
          });
        }
      }

      // Data Stuff
      if (mCacheData.NeedRefreshFlag && !args.IsCancelled && !args.HasError)
      {
        mCacheData.CacheManager.ResetLastRefresh();
        mCacheData.NeedRefreshFlag = false;
      }
      if (!mDataPoolStarted)
      {
        mDataPoolStarted = true;
        mController.StartDataPoll();
      }

      int defaultPagePos = 0;
      int count = 0;
      ClimateDataSet pagerLocations = new ClimateDataSet();

      // Get the Pager data
      if (args.ClimateTableData != null)
      {
        count = args.ClimateTableData.RowCount;
        pagerLocations = args.ClimateTableData;
      }

      // Get the default location
      IKeyValuesRowData defaultLocation = pagerLocations.VisibleRows.FirstOrDefault<IKeyValuesRowData>();
      if (string.IsNullOrEmpty(CurrentLocationId) && defaultLocation != null)
      {
        CurrentLocationId = defaultLocation.LocationId;
      }

      // Selected Index Correction
      if (count > 0)
      {
        int cellCount = args.ClimateTableData.VisibleRows.First<IKeyValuesRowData>().Cells.Count;

        if (this.SelectedKeyValuePosition >= cellCount)
        {
          this.SelectedKeyValuePosition = cellCount - 1;
        }
      }

      // Add the rows LocationIds to Pager Adapter
      RunOnUiThread(() =>
      {
        HideProgressBar();

        // Prevent the left over fragment issue now
        mPagerAdapter.ClearAll();

        for (int i = 0; i < count; i++)
        {
          ClimateRowData tmp = (ClimateRowData)args.ClimateTableData.VisibleRow(i);

          mPagerAdapter.Add(tmp);

          if (tmp.LocationId == CurrentLocationId)
          {
            defaultPagePos = i;
            defaultLocation = tmp;
          }
        }

        // Update pager adapter, and update locations data to break out our data poll code
        // set up our UI stuff
        mPager.Adapter = mPagerAdapter;
        mPager.SetCurrentItem(defaultPagePos, false);

        if (defaultLocation != null)
        {
          this.SetSubTitle(defaultLocation.LocationFullParentName);
        }

        // Nudge the pager so the first page lays out its content
        if (defaultPagePos == 0)
        {
          try
          {
            if (mPager.BeginFakeDrag())
            {
              // from experimentation these values seem to work
              mPager.FakeDragBy(1.0f);
              mPager.EndFakeDrag();
            }
          }
          catch (Exception)
          {
            // ignore
          }
        }

        // Notify listeners of the loaded locations
        if (OnLocationsLoaded != null)
        {
          List<ClimateRowData> locations = new List<ClimateRowData>();
          if (args.ClimateTableData != null)
          {
            locations = args.ClimateTableData.VisibleRows.Select((r) => (ClimateRowData)r).ToList<ClimateRowData>();
          }

          OnLocationsLoaded(locations);
        }

        this.SetLastUpdatedText(mController.GetLastUpdatedTimestamp());
      });
    }

    #endregion

    #region Private Methods

    void HandlePageScrollPositionChanged(int listTop, int listIndex)
    {
      mListTop = listTop;
      mListIndex = listIndex;
    }

    /// <summary>
    /// Determine whether updating the climate data or not automatically
    /// </summary>
    /// <param name="sc"></param>
    void LoadClimateData(ClimateDetailController sc)
    {
      if (this.mCacheData.NeedRefreshFlag && this.mCacheData.IsFirstLoad &&
          mController.GetLastUpdatedTimestamp() != DateTimeOffset.MinValue)
      {
        // Load from cache and should NOT reset reset the refresh flag
        sc.GetData(false);
        this.mCacheData.IsFirstLoad = false;
      }

      KeyInfoLevel info = this.IsShowAdvanced ? KeyInfoLevel.Advanced : KeyInfoLevel.Basic;
      sc.KeyInfoLevel = info;

      sc.GetData(this.mCacheData.NeedRefreshFlag);
    }

    /// <summary>
    /// Function for mannually update climate data
    /// </summary>
    public void ManualLoadClimateData()
    {
      IsRefreshChart = true;
      this.GraphDataCache.Clear();
      mController.CancelRequests();
      mController.GetData(true);
    }

    /// <summary>
    /// Go to the position number of climate list
    /// </summary>
    /// <param name="position"></param>
    public void JumpToPage(int position)
    {
      mPager.SetCurrentItem(position, false);
    }

    /// <summary>
    /// Passing the parameter of the selecting position
    /// </summary>
    /// <param name="position"></param>
    public void SetSelectedKeyValuePosition(int position)
    {
      if (this.SelectedKeyValuePosition != position)
      {
        this.SelectedKeyValuePosition = position;
        if (OnSelectedKeyValueChanged != null)
        {
          OnSelectedKeyValueChanged(position);
        }
      }
    }

    /// <summary>
    /// Event Handler for Show Advanced Switch in Right Menu
    /// </summary>
    /// <param name="isShowAdvanced"></param>
    public void SetShowAdvanced(bool isShowAdvanced)
    {
      if (IsShowAdvanced != isShowAdvanced)
      {
        mController.Settings.ShowAdvancedKeyInfo = IsShowAdvanced = isShowAdvanced;
        mController.Settings.Update();
        // Remove our data since we just want a new set
        mCacheData.NeedRefreshFlag = true;
        LoadClimateData(mController);
      }    
    }

    void ShowProgressBar()
    {
      RunOnUiThread(() =>
      {
        if (IsResumed)
        {
          mProgressBar.Visibility = ViewStates.Visible;
        }
      });
    }

    void HideProgressBar()
    {
      RunOnUiThread(() =>
      {
        if (IsResumed)
        {
          mProgressBar.Visibility = ViewStates.Gone;
        }
      });
    }

    void SetLastUpdatedText(DateTimeOffset lastUpdate)
    {
      mTxtLastUpdated.Visibility = ViewStates.Visible;
      LastUpdateTimestampHelper.SetText(Context, mTxtLastUpdated, lastUpdate);
    }

    #endregion

    public void OpenRegistrationFragment(string guid, string displayName)
    {
      var fragment = new KeyValueRegistrationListFragment();
      fragment.Initialize(guid, displayName);
      ParentActivity.SwitchContent(fragment, BaseSlidingActivity.EChangeFragmentType.InternalBackward);
    }
  }
}
