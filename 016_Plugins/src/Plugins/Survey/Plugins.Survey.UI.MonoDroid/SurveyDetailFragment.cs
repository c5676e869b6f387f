/*
 * Shows survey data for a set of locations as swipeable pages, one page per visible row, and
 * carries the selected location, selected key value and list scroll position across recreation in
 * the fragment's Arguments bundle. OnCreate reads those values back and takes the shared cache
 * data from the Survey plugin. OnActivityCreated builds the pager adapter and wires the page
 * events. OnResume subscribes to the controller's detail events and requests data, and OnPause
 * unsubscribes, stops polling and cancels requests. HandleOnSurveyDetail rebuilds every page on
 * the UI thread from each result, starts polling after the first result, and raises
 * OnLocationsLoaded.
 */
namespace VELSANIA.Plugins.Survey.UI
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Android.Content;
	using Android.OS;
	using Android.Support.V4.Content;
	using Android.Support.V4.View;
	using Android.Views;
	using Android.Widget;
	using VELSANIA.Plugins.Alarm.Core.Controller;
	using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
	using VELSANIA.Plugins.Common.KeyValues.Core.Model;
	using VELSANIA.Plugins.Common.KeyValues.UI;
	using VELSANIA.Plugins.History.Core.Controller;
	using VELSANIA.Plugins.History.Core.Model;
	using VELSANIA.Plugins.History.UI;
	using VELSANIA.Plugins.Survey.Core.Controller;
	using VELSANIA.Plugins.Survey.Core.Model;
	using VELSANIA.Plugins.Survey.UI;
	using VELSANIA.UI;
	using Plugins.Survey.Core.Resources.Strings;
	using VELSANIA.UI.Common.Controls.ViewPagerIndicator;
	using VELSANIA.UI.Main;
	using android.slidingmenu.lib;

	public class SurveyDetailFragment : BaseFragment
	{
		/// <summary>
		/// Keys for values kept in Arguments: OnSaveInstanceState writes them and OnCreate reads
		/// them back.
		/// </summary>
		const string LOCATION_ID_FLAG = "LocationId";
		const string SELECTED_KEYVALUE_FLAG = "SelectedKeyValue";
		const string LIST_TOP_FLAG = "ListTop";
		const string LIST_INDEX_FLAG = "ListIndex";

		/// <summary>
		/// Static, so it is shared by all instances; InitializeStaticString sets it again on every
		/// OnCreate, and SetLastUpdatedText uses it as the label prefix.
		/// </summary>
		private static string STR_LAST_UPDATED;

		private SurveyController mSurveyController = null;
		
		private ViewPager mPager;
		private TitlePageIndicator mIndicator;
		private OnPageChangeEventDispatcher mPageChangeEvent;
		private ProgressBar mProgressBar;
		private TextView mTxtLastUpdated;

		private SurveyUIPlugin.SurveyCacheData mCacheData;

		private SurveyDetailPagerAdapter mPagerAdapter;

		private int mListTop;
		private int mListIndex;

		/// <summary>
		/// Reset to false on each resume, so the first data result after resuming starts polling
		/// once and later results skip StartDataPoll.
		/// </summary>
		private bool mDataPoolStarted = false;

		/// <summary>
		/// Set while an error dialog is open and cleared only by its OK handler, so repeated error
		/// results do not stack dialogs.
		/// </summary>
		private bool mIsMsgBoxShowed;

		public delegate void LocationsLoadedHandler(List<SurveyRowData> locations);
		public event LocationsLoadedHandler OnLocationsLoaded;

		public delegate void LocationsChangedHandler(int position);
		public event LocationsChangedHandler OnLocationsChanged;

		public delegate void SelectedKeyValueChangedHandler(int position);
		public event SelectedKeyValueChangedHandler OnSelectedKeyValueChanged;

		/// <summary>
		/// Cleared by ManualLoadSurveyDetailData, together with setting IsRefreshChart.
		/// </summary>
		public Dictionary<GraphData, GraphData> GraphDataCache { get; set; }
		public int SelectedKeyValuePosition { get; set; }
		public string CurrentLocationId { get; set; }
		public bool IsRefreshChart { get; set; }

		/// <summary>
		/// An empty id leaves Arguments null, so OnCreate restores nothing and OnSaveInstanceState
		/// stores nothing.
		/// </summary>
		public SurveyDetailFragment() : this(string.Empty)	{}
		public SurveyDetailFragment(string locationId) : base()
		{
			HasLeftMenu = false;
			HasRightMenu = true;
			HasTitle = true;
			IsContentFragment = true;
			
			// locationId must not be null, because its Length is read here.
			if (locationId.Length > 0)
			{
				Arguments = new Bundle();
				Arguments.PutString(LOCATION_ID_FLAG, locationId);
			} 
			// -1 means that no key value is selected; HandleOnSurveyDetail clamps larger values to
			// the cell count.
			SelectedKeyValuePosition = -1;
			GraphDataCache = new Dictionary<GraphData, GraphData>();
		}

		public override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			InitializeStaticString();

			// Reset before reading Arguments, so a fragment with no saved selection starts at -1.
			SelectedKeyValuePosition = -1;

			if (Arguments != null)
			{
				CurrentLocationId = Arguments.GetString(LOCATION_ID_FLAG);
				if (Arguments.ContainsKey(SELECTED_KEYVALUE_FLAG))
				{
					SelectedKeyValuePosition = Arguments.GetInt(SELECTED_KEYVALUE_FLAG);
				}
				if (Arguments.ContainsKey(LIST_TOP_FLAG))
				{
					mListTop = Arguments.GetInt(LIST_TOP_FLAG);
				}
				if (Arguments.ContainsKey(LIST_INDEX_FLAG))
				{
					mListIndex = Arguments.GetInt(LIST_INDEX_FLAG);
				}
			}
			mSurveyController = new SurveyController();
			// mCacheData is set only when a Survey plugin is registered, and OnResume and
			// LoadSurveyDetailData read it without checking.
			if (PluginsHost != null && PluginsHost.Plugins != null && PluginsHost.Plugins.ContainsKey("Survey"))
			{
				var plugin = (SurveyUIPlugin)PluginsHost.Plugins["Survey"];
				mCacheData = plugin.DetailCacheData;
			}
		}


		public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup viewGroup, Android.OS.Bundle bundle)
		{
			var view = this.CreateView(inflater, viewGroup, bundle, Resource.Layout.survey_detail_view);

			mProgressBar = (ProgressBar)view.FindViewById(Resource.Id.SurveyDetail_ProgressBar);
			mTxtLastUpdated = (TextView)view.FindViewById(Resource.Id.SurveyDetail_Lbl_LastUpdated);
			mIndicator = (TitlePageIndicator) view.FindViewById(Resource.Id.SurveyDetail_TitleIndicator);
			mPager = view.FindViewById<ViewPager>(Resource.Id.SurveyDetail_Pager);

			InitializeTitleBar();

			return view;
		}
				
		#region Activity Life Cycle

		public override void OnActivityCreated(Bundle p0)
		{
			base.OnActivityCreated(p0);

			// An adapter left over from an earlier activity creation has its pages destroyed
			// before it is replaced.
			if (mPagerAdapter != null)
				mPagerAdapter.DestroyAllItems();
			mPagerAdapter = new SurveyDetailPagerAdapter(Context, this);
			// The adapter reports list scroll offsets, which are kept so they can be applied to
			// other pages and saved with the state.
			mPagerAdapter.PageScrollPositionChanged += HandlePageScrollPositionChanged;
			mPager.Adapter = mPagerAdapter;
			mIndicator.SetViewPager(mPager);
			mIndicator.SetFooterColor(new Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.actionbarbackgroundcenter)));

			// Page selections reach HandlePageSelected through a dispatcher that is registered on
			// the indicator, not directly on the pager.
			mPageChangeEvent = new OnPageChangeEventDispatcher();
			mPageChangeEvent.PageSelected += HandlePageSelected;
			mIndicator.SetOnPageChangeListener(mPageChangeEvent);
		}

		#endregion
		#region Translations
		
		void InitializeStaticString()
		{
			STR_LAST_UPDATED = VELSANIA.Core.Resources.Strings.Strings.App_LastUpdated_Text;
			ContextCompat.GetColor(Context, Resource.Color.secondary_text_default_material_dark);
		}
		#endregion

		#region Fragment Life Cycle

		private void InitializeTitleBar()
		{
			TitleBarTitle = VELSANIA.Plugins.Survey.Core.Resources.Strings.SurveyStrings.Survey_Plugin_DisplayName;
			TitleBarIcon = Resource.Drawable.ic_menu_survey;
		}

        /// <summary>
        /// Each Open method switches the parent activity's content with the PUSH change type.
        /// </summary>
        public void OpenKeyValueListFragment()
        {
            ParentActivity.SwitchContent(new KeyInfoListFragment(KeyInfoListFragment.KeyInfoType.SURVEY, "Survey", null, null, null), BaseSlidingActivity.EChangeFragmentType.PUSH);
		}

        public void OpenKeyValueReorderFragment()
        {
            ParentActivity.SwitchContent(new KeyInfoReorderListFragment(KeyInfoListFragment.KeyInfoType.SURVEY, "Survey"), BaseSlidingActivity.EChangeFragmentType.PUSH);
		}

		public void OpenHistoryIntervalFragment()
		{
			ParentActivity.SwitchContent(new HistoryIntervalFragment(CurrentLocationId), BaseSlidingActivity.EChangeFragmentType.PUSH);
		}

		public override Android.Support.V4.App.Fragment GetRightMenuFragment() 
		{
			return new SurveyDetailRightMenuFragment(this);
		}

		public override void OnResume()
		{
			base.OnResume();

			// Handlers are added on every resume and removed in OnPause, so results reach this
			// fragment only while it is resumed.
			var ctrl = mSurveyController.Detail;
			ctrl.OnSurveyData += HandleOnSurveyDetail;
			ctrl.OnSurveyDataLoading += HandleOnSurveyDetailLoading;

			// Refresh on each resume
			if (!mCacheData.NeedRefreshFlag)
			{
				// An expired cache sets the flag. The flag then stays set until a successful,
				// uncancelled result clears it in HandleOnSurveyDetail.
				if (mCacheData.CacheManager.IsExpired)
				{
					mCacheData.NeedRefreshFlag = true;
				}
			}

			mDataPoolStarted = false;
			// Loading is posted to the UI thread and is skipped when the view has not been
			// created, which leaves mPager null.
			RunOnUiThread(() =>
			              {
							  if (mPager != null)
							  {
							  	LoadSurveyDetailData();
							  }
			              }
			);
													
		}

		public override void OnPause()
		{
			base.OnPause();

			var ctrl = mSurveyController.Detail;
			// Polling is stopped and pending requests are cancelled before unsubscribing; the
			// pages are destroyed here and rebuilt by the next result.
			ctrl.StopDataPoll();
			ctrl.CancelRequests();
			ctrl.OnSurveyData -= HandleOnSurveyDetail;
			ctrl.OnSurveyDataLoading -= HandleOnSurveyDetailLoading;

			if (mPagerAdapter != null)
				mPagerAdapter.DestroyAllItems();
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			// State is written into Arguments, not outState, so it is kept only when Arguments
			// exists.
			if (Arguments != null)
			{
				Arguments.PutString(LOCATION_ID_FLAG, CurrentLocationId);
				Arguments.PutInt(SELECTED_KEYVALUE_FLAG, SelectedKeyValuePosition);
				Arguments.PutInt(LIST_TOP_FLAG, mListTop);
				Arguments.PutInt(LIST_INDEX_FLAG, mListIndex);
			}
		}

		#endregion

		#region Event Handles

		void HandlePageSelected(int position)
		{
			// Updating CurrentLocationId makes the next data result select this same page again.
			SurveyRowData locData = mPagerAdapter.GetItem(position);
			CurrentLocationId = locData.LocationId;
			SetSubTitle(locData.LocationFullParentName);
			
			if (OnLocationsChanged != null)
			{
				OnLocationsChanged(position);
			}

			// The stored list top and index are applied to the newly selected page, so its list
			// opens at the same scroll offset.
			mPagerAdapter.SetScrollPosition(position, mListTop, mListIndex);
		}

		public void HandleOnSurveyDetailLoading(object obj)
		{
			ShowProgressBar();
		}

		void HandleOnSurveyDetail(object obj, SurveyEventArgs args)
		{
			// Only one error dialog is shown at a time, and its OK button pops the back stack. The
			// rest of the method still runs on an error.
			if(args.HasError && !mIsMsgBoxShowed)
			{
				mIsMsgBoxShowed = true;
				RunOnUiThread (() => {
					// show ok dialog.
					EventHandler<Android.Content.DialogClickEventArgs> okHandler = (ss, ee) => {
						if (ParentActivity != null) 
						{
							PopBackStack ();
						}
						mIsMsgBoxShowed = false;
					};
					ParentActivity.CreateAndShowAlert (
						VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Error_Title,
						SurveyStrings.Survey_UnableToConnect_Text,
						VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Ok,
						okHandler,
						null,
						null,
						null,
						null);
				}
				);
			}

			// Only a successful, uncancelled result clears a pending refresh and resets the
			// cache's last-refresh time.
			if (mCacheData != null && mCacheData.NeedRefreshFlag && !args.IsCancelled && !args.HasError)
			{
				mCacheData.CacheManager.ResetLastRefresh();
				mCacheData.NeedRefreshFlag = false;
			}

			// The first result after each resume starts polling, whether or not that result had an
			// error.
			if (!mDataPoolStarted)
			{
				mDataPoolStarted = true;
				if (mSurveyController != null)
				{
					mSurveyController.Detail.StartDataPoll();
				}	
			}

			RunOnUiThread(() =>
			              {
							  HideProgressBar();

							  int idx = 0;
							  // Every result rebuilds all pages from scratch.
							  mPagerAdapter.ClearAll();
							  if(args.SurveyTableData != null)
							  {
								int dataCount = args.SurveyTableData.RowCount;
								IKeyValuesRowData locData = args.SurveyTableData.VisibleRows.FirstOrDefault();
								// The selection is clamped to the first row's cell count. For
								// example, a selection of 7 with 5 cells becomes 4. With no rows,
								// the selection is left as it is.
								if (dataCount > 0)
								{
									int cellCount = args.SurveyTableData.VisibleRows.First().Cells.Count;									
									if (SelectedKeyValuePosition >= cellCount)
									{
										SelectedKeyValuePosition = cellCount - 1;
									}

								}
							  
								// The page of the current location is found by scanning the rows,
								// and the last matching row wins. When no row matches, idx stays 0
								// and the subtitle comes from the first row.
								string locationId = CurrentLocationId;
								for (int i = 0; i < dataCount; i++) {
									IKeyValuesRowData item = args.SurveyTableData.VisibleRow(i);
									mPagerAdapter.Add((SurveyRowData)item);
									if (item.LocationId == locationId) {
										idx = i;
										locData = item;
									}
								}
								// The adapter is assigned again so the pager picks up the rebuilt
								// pages, and the jump to idx is made without animation.
								mPager.Adapter = mPagerAdapter;
								mPager.SetCurrentItem(idx, false);

								if (locData != null) {
									SetSubTitle (locData.LocationParentName);
								}
							  }

							  // On page 0, which also covers a location that was not found, a
							  // one-pixel fake drag is run. Any exception from it is swallowed so
							  // the rest of the update continues.
							  if(idx == 0) {
								try {	
									if (mPager.BeginFakeDrag ()) {
									  mPager.FakeDragBy(1);
									  mPager.EndFakeDrag();
									}
								}catch(Exception){
								}
							  }

							  if (OnLocationsLoaded != null && args.SurveyTableData != null)
							  {
							  
								// Rows are cast to SurveyRowData, and a null VisibleRows gives
								// listeners an empty list.
								var locs =  args.SurveyTableData.VisibleRows != null ? args.SurveyTableData.VisibleRows.Select(r => (SurveyRowData)r).ToList() : new List<SurveyRowData>();
								OnLocationsLoaded(locs);
							  }	
							  SetLastUpdatedText(mSurveyController.Settings.LastUpdatedSurveyDetailTimestamp);
			              }
			);
		}
					                        
		/// <summary>
		/// Keeps the latest list scroll offsets for HandlePageSelected and OnSaveInstanceState.
		/// </summary>
		void HandlePageScrollPositionChanged(int listTop, int listIndex) 
		{
			mListTop = listTop;
			mListIndex = listIndex;
		}
		#endregion

		#region Methods
		private void LoadSurveyDetailData()
		{			
			var ctrl = mSurveyController.Detail;
			// On the first load with a pending refresh and an existing timestamp, two requests are
			// made: GetData(false) and then GetData(true). Clearing IsFirstLoad makes this happen
			// once per cache data object. With no timestamp yet, only the call below runs.
			if (mCacheData.NeedRefreshFlag && mCacheData.IsFirstLoad)
			{
        if(mSurveyController.Settings.LastUpdatedSurveyDetailTimestamp != DateTimeOffset.MinValue)
				{
					ctrl.GetData(false);
					mCacheData.IsFirstLoad = false;
				}
			}
			ctrl.GetData(mCacheData.NeedRefreshFlag);
		}

		public void ManualLoadSurveyDetailData()
		{
			// A manual reload flags the chart refresh, clears the graph cache, cancels pending
			// requests and then always requests with true.
			IsRefreshChart = true;
			GraphDataCache.Clear();

			var ctrl = mSurveyController.Detail;
			ctrl.CancelRequests();
			// Ignore throttling
			ctrl.GetData(true);
		}

		public void JumpToPage(int position)
		{
		
			mPager.SetCurrentItem(position, false);
		}

		public void SetSelectedKeyValuePosition(int position)
		{
			// The event is raised only when the position actually changes.
			if (SelectedKeyValuePosition != position)
			{
				SelectedKeyValuePosition = position;
				if (OnSelectedKeyValueChanged != null)
				{
					OnSelectedKeyValueChanged(position);
				}
			}
		}

		private void ShowProgressBar()
		{
			RunOnUiThread (() => {
				// Posted callbacks can run after a pause, so the IsResumed check skips the
				// visibility change then.
				if (IsResumed)
				{
					mProgressBar.Visibility = ViewStates.Visible;
				}
			}
			);
		}

		private void HideProgressBar()
		{
			RunOnUiThread (() => {
				if (IsResumed)
				{
					mProgressBar.Visibility = ViewStates.Gone;
				}
			}
			);
		}

		private void SetLastUpdatedText(DateTimeOffset lastUpdate)
		{
			mTxtLastUpdated.Visibility = ViewStates.Visible;
			// MinValue means no update yet and shows "-"; any other value uses the short "g" date
			// and time format.
			mTxtLastUpdated.Text = string.Format("{0} {1}", STR_LAST_UPDATED, 
			                                     lastUpdate == DateTimeOffset.MinValue ? "-" : lastUpdate.ToString("g"));
			// Text turns red when the data is more than 10 minutes old; for example, an update 12
			// minutes ago is red. MinValue is also red, because its age is huge.
			var color = DateTimeOffset.Now.Subtract(lastUpdate).TotalMinutes > 10 ? Android.Graphics.Color.Red : new Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.secondary_text_default_material_dark));
			mTxtLastUpdated.SetTextColor(color);
		}

		public void OpenRegistrationFragment(string guid, string displayName)
		{
			// The registration fragment is initialized with the guid and display name before it is
			// pushed.
			var keyValueRegistrationFragment = new KeyValueRegistrationListFragment();
			keyValueRegistrationFragment.Initialize(guid, displayName);
			ParentActivity.SwitchContent(keyValueRegistrationFragment, BaseSlidingActivity.EChangeFragmentType.PUSH);
		}
		#endregion
	}
}
