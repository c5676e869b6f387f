/*
 * Shows the locations of one layer display group as swipeable pages, with a title indicator, a
 * progress bar and a last-updated label. OnCreate reads the display group, location, selected key
 * value and list scroll state from Arguments, then creates the controller and fetches the group's
 * cache data from the "Layer" plugin. OnResume subscribes to controller events and requests data;
 * OnPause stops polling, cancels requests, unsubscribes and unloads the pages. Each data result
 * rebuilds the adapter's pages, returns to the page whose location matches CurrentLocationId,
 * starts polling once per resume and raises OnLocationsLoaded. OnSaveInstanceState writes the same
 * state back into Arguments, so a recreated fragment reopens on the same location and list
 * position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using android.slidingmenu.lib;
using VELSANIA.Plugins.Common.KeyValues.UI;
using VELSANIA.Plugins.Layer.Core;
using VELSANIA.Plugins.Layer.Core.Controller;
using VELSANIA.Plugins.Layer.Core.Controller.LayerDetail;
using VELSANIA.Plugins.Layer.Core.Model;
using VELSANIA.Plugins.Layer.Core.Resources.Strings;
using VELSANIA.Plugins.History.Core.Model;
using VELSANIA.UI.Helpers;
using VELSANIA.UI.Main;
using Android.Widget;
using VELSANIA.UI.Common.Controls.ViewPagerIndicator;
using VELSANIA.Plugins.History.UI;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.Plugins.Layer.UI
{
	public class LayerDetailFragment : BaseFragment
	{
		/// <summary>
		/// Keys of the Arguments bundle: OnCreate reads them and OnSaveInstanceState writes them
		/// back.
		/// </summary>
		const string LOCATION_ID_FLAG = "LocationId";
		const string DISPLAY_GROUP_FLAG = "DisplayGroup";
		const string SELECTED_KEYVALUE_FLAG = "SelectedKeyValue";
		const string LIST_TOP_FLAG = "ListTop";
		const string LIST_INDEX_FLAG = "ListIndex";

		LayerDetailController mController;
		Android.Support.V4.View.ViewPager mPager;
		TitlePageIndicator mIndicator;
		OnPageChangeEventDispatcher mPageChangeEvent;
		ProgressBar mProgressBar;
		TextView mTxtLastUpdated;
		/// <summary>
		/// Cache state shared per display group through the Layer plugin; its NeedRefreshFlag
		/// decides whether the controller's GetData call forces a refresh.
		/// </summary>
		LayerUIPlugin.LayerCacheData mCacheData;
		LayerDetailPagerAdapter mPagerAdapter;

		string mDisplayGroup;
		/// <summary>
		/// Cleared on every resume, so the first data result after resuming starts the controller's
		/// polling exactly once.
		/// </summary>
		bool mDataPoolStarted;
		/// <summary>
		/// mListTop and mListIndex hold the scroll position of the list inside the current page;
		/// pages report it and HandlePageSelected applies it to the newly selected page.
		/// </summary>
		int mListTop;
		int mListIndex;
		/// <summary>
		/// Keeps several failing results from stacking error dialogs; it is reset only when the
		/// user confirms the dialog.
		/// </summary>
		bool mIsMsgBoxShowed;

		public event LocationsLoadedHandler OnLocationsLoaded;
		public event LocationsChangedHandler OnLocationsChanged;
		public event SelectedKeyValueChangedHandler OnSelectedKeyValueChanged;

		public delegate void LocationsLoadedHandler(List<LayerRowData> locations);
		public delegate void LocationsChangedHandler(int position);
		public delegate void SelectedKeyValueChangedHandler(int position);

		public Dictionary<GraphData, GraphData> GraphDataCache { get; set; }
		/// <summary>
		/// A value of -1 means no key value is selected.
		/// </summary>
		public int SelectedKeyValuePosition { get; set; }
		public bool IsShowAdvanced { get; set; }
		public string CurrentLocationId { get; set; }
		public bool IsRefreshChart { get; set; }

		/// <summary>
		/// With an empty group no Arguments bundle is created, so OnSaveInstanceState has nowhere
		/// to store state.
		/// </summary>
		public LayerDetailFragment() : this(string.Empty) { }

		public LayerDetailFragment(string displayGroup)
		{
			HasLeftMenu = false;
			HasRightMenu = true;
			HasTitle = true;
			IsContentFragment = true;

			if(displayGroup.Length > 0)
			{
				Arguments = new Bundle();
				Arguments.PutString(DISPLAY_GROUP_FLAG, displayGroup);
			}

			SelectedKeyValuePosition = -1;
			GraphDataCache = new Dictionary<GraphData, GraphData>();
		}

		public override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			// Reset before Arguments are read, so the value stays -1 when the bundle has no
			// selected key value.
			SelectedKeyValuePosition = -1;

			if(Arguments != null)
			{
				mDisplayGroup = Arguments.GetString(DISPLAY_GROUP_FLAG);

				if(Arguments.ContainsKey(LOCATION_ID_FLAG))
					CurrentLocationId = Arguments.GetString(LOCATION_ID_FLAG);

				if(Arguments.ContainsKey(SELECTED_KEYVALUE_FLAG))
					SelectedKeyValuePosition = Arguments.GetInt(SELECTED_KEYVALUE_FLAG);

				if(Arguments.ContainsKey(LIST_TOP_FLAG))
					mListTop = Arguments.GetInt(LIST_TOP_FLAG);

				if(Arguments.ContainsKey(LIST_INDEX_FLAG))
					mListIndex = Arguments.GetInt(LIST_INDEX_FLAG);
			}

			mController = new LayerDetailController(mDisplayGroup);

			// The cache data is only looked up when the host has a plugin registered under
			// "Layer".
			if(PluginsHost != null && PluginsHost.Plugins != null && PluginsHost.Plugins.ContainsKey("Layer"))
			{
				var uiPlugin = (LayerUIPlugin) PluginsHost.Plugins["Layer"];
				mCacheData = uiPlugin.GetDetailCacheData(mDisplayGroup);
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
		{
			View fragmentView = CreateView(inflater, viewGroup, bundle, Resource.Layout.layer_detail_view);

			mProgressBar = fragmentView.FindViewById<ProgressBar>(Resource.Id.LayerDetail_ProgressBar);
			mTxtLastUpdated = fragmentView.FindViewById<TextView>(Resource.Id.LayerDetail_Lbl_LastUpdated);
			mIndicator = fragmentView.FindViewById<TitlePageIndicator>(Resource.Id.LayerDetail_TitleIndicator);
			mPager = fragmentView.FindViewById<Android.Support.V4.View.ViewPager>(Resource.Id.LayerDetail_Pager);

			InitializeTitleBar();

			return fragmentView;
		}

		#region Override Methods
		public override void OnActivityCreated(Bundle p0)
		{
			base.OnActivityCreated(p0);
			// The adapter is rebuilt whenever the activity is created; the pages of the previous
			// adapter are unloaded first.
			if(mPagerAdapter != null)
				mPagerAdapter.DestroyAllItems();
			
			mPagerAdapter = new LayerDetailPagerAdapter(Context, this);
			mPagerAdapter.PageScrollPositionChanged += HandlePageScrollPositionChanged;

			mPager.Adapter = mPagerAdapter;

			mIndicator.SetViewPager(mPager);
			mIndicator.SetFooterColor(new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(Context, Resource.Color.actionbarbackgroundcenter)));

			// The pager is attached to the indicator, so page selection is observed through the
			// indicator's listener.
			mPageChangeEvent = new OnPageChangeEventDispatcher();
			mPageChangeEvent.PageSelected += HandlePageSelected;
			mIndicator.SetOnPageChangeListener(mPageChangeEvent);
		}

		void InitializeTitleBar()
		{
			TitleBarTitle = mDisplayGroup;
			TitleBarIcon = Resource.Drawable.ic_menu_layer;
		}

		public void OpenHistoryIntervalFragment()
		{
			ParentActivity.SwitchContent(new HistoryIntervalFragment(CurrentLocationId), BaseSlidingActivity.EChangeFragmentType.AddToBackStack);
		}

		public override Fragment GetRightMenuFragment()
		{
			var fragment = new LayerDetailRightMenuFragment(this);
			fragment.ShowAdvanced = mController.Settings.ShowAdvancedKeyInfo;
			fragment.RightMenuShowAdvancedSwitchValueChanged += HandleRightMenuShowAdvancedSwitchValueChanged;
			return fragment;
		}

		public override void OnResume()
		{
			base.OnResume();

			mController.OnLayerData += HandleOnLayerData;
			mController.OnLayerDataLoading += HandleOnLayerDataLoading;
			// An expired cache sets the refresh flag, so the next GetData call forces fresh data.
			if (!mCacheData.NeedRefreshFlag && mCacheData.CacheManager.IsExpired)
				mCacheData.NeedRefreshFlag = true;

			IsShowAdvanced = mController.Settings.ShowAdvancedKeyInfo;
			mDataPoolStarted = false;
			// The load is posted to the UI queue and skipped if, by then, the fragment is no
			// longer resumed or has no pager.
			RunOnUiThread(() => {
				if (IsResumed && mPager != null)
					LoadLayerData(mController);
			});
		}

		public override void OnPause()
		{
			base.OnPause();

			mController.StopDataPoll();
			mController.CancelRequests();
			mController.OnLayerData -= HandleOnLayerData;
			mController.OnLayerDataLoading -= HandleOnLayerDataLoading;
			if(mPagerAdapter != null)
				mPagerAdapter.DestroyAllItems();
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			if (Arguments == null)
				return;

			Arguments.PutString(DISPLAY_GROUP_FLAG, mDisplayGroup);
			Arguments.PutString(LOCATION_ID_FLAG, CurrentLocationId);
			Arguments.PutInt(SELECTED_KEYVALUE_FLAG, SelectedKeyValuePosition);

			Arguments.PutInt(LIST_TOP_FLAG, mListTop);
			Arguments.PutInt(LIST_INDEX_FLAG, mListIndex);
		}
		#endregion

		#region Event Handler

		void HandleRightMenuShowAdvancedSwitchValueChanged(bool obj)
		{
			SetShowAdvanced(obj);
		}

		void HandlePageSelected(int position)
		{
			// Moves the current location to the selected page, updates the subtitle and listeners,
			// and gives the new page the list scroll position kept from the last page.
			var locationData = mPagerAdapter.GetItem(position);
			CurrentLocationId = locationData.LocationId;

			SetSubTitle(locationData.LocationFullParentName);

			if (OnLocationsChanged != null)
				OnLocationsChanged(position);

			mPagerAdapter.SetScrollPosition(position, mListTop, mListIndex);
		}

		public void HandleOnLayerDataLoading(object obj)
		{
			ShowProgressBar();
		}

		void HandleOnLayerData(object obj, LayerEventArgs args)
		{
			// A failed result shows a single error dialog; confirming it pops this fragment off
			// the back stack when an activity is still attached.
			if (args.HasError && !mIsMsgBoxShowed)
			{
				mIsMsgBoxShowed = true;

				RunOnUiThread(() => {
					EventHandler<DialogClickEventArgs> okClick = (ss, ee) => {
						if (ParentActivity != null)
							PopBackStack();

						mIsMsgBoxShowed = false;
					};

					ParentActivity.CreateAndShowAlert(Strings.App_Dialog_Error_Title, LayerStrings.Layer_UnableToConnect_Text, Strings.App_Dialog_Ok, okClick);
				});
			}

			// The refresh flag is cleared only after a successful, uncancelled result, so a failed
			// or cancelled load forces a refresh again next time.
			if (mCacheData.NeedRefreshFlag && !args.IsCancelled && !args.HasError)
			{
				mCacheData.CacheManager.ResetLastRefresh();
				mCacheData.NeedRefreshFlag = false;
			}
				
			// Polling starts on the first result after a resume rather than in OnResume itself.
			if(!mDataPoolStarted)
			{
				mDataPoolStarted = true;
				mController.StartDataPoll();
			}

			int defaultPagePos = 0;
			int count = 0;

			// An empty data set keeps VisibleRows usable when the result carries no table.
			LayerDataSet layerData = new LayerDataSet();
			if(args.LayerTableData != null)
			{
				count = args.LayerTableData.RowCount;
				layerData = args.LayerTableData;
			}
			var defaultLocation = layerData.VisibleRows.FirstOrDefault();

			// The first visible row becomes the current location when none was chosen yet.
			if (string.IsNullOrEmpty(CurrentLocationId) && defaultLocation != null)
				CurrentLocationId = defaultLocation.LocationId;

			// The selected key value is clamped to the cell count of the first visible row; for
			// example, position 5 with 4 cells becomes 3, while -1 stays -1.
			if (count > 0)
			{
				var kvCount = args.LayerTableData.VisibleRows.First().Cells.Count;
				if (SelectedKeyValuePosition >= kvCount)
					SelectedKeyValuePosition = kvCount - 1;
			}
				
			RunOnUiThread(() =>
			{
				HideProgressBar();
				// Pages are rebuilt from the visible rows; the row that matches CurrentLocationId
				// becomes the start page, otherwise page 0 is used.
				mPagerAdapter.ClearAll();
				for (int i=0; i<count; i++)
				{
					var row = (LayerRowData) args.LayerTableData.VisibleRow(i);
					mPagerAdapter.Add(row);
					if (row.LocationId == CurrentLocationId)
					{
						defaultPagePos = i;
						defaultLocation = row;
					}
				}

				// Assigning the adapter again makes the pager rebuild its pages from the new data.
				mPager.Adapter = mPagerAdapter;
				mPager.SetCurrentItem(defaultPagePos, false);

				if (defaultLocation != null)
					SetSubTitle(defaultLocation.LocationFullParentName);
				
				// On the first page the pager is nudged by one pixel with a fake drag; any
				// exception from the drag is ignored.
				if (defaultPagePos == 0)
				{
					//fake drag
					try
					{
						if (mPager.BeginFakeDrag())
						{
							mPager.FakeDragBy(1.0f);
							mPager.EndFakeDrag();
						}
					}
					catch (Exception) {}
				}

				if (OnLocationsLoaded != null)
				{
					// Listeners get the visible rows cast to LayerRowData, or an empty list when
					// the result has no table.
					var layerTableData = new List<LayerRowData>();
					if (args.LayerTableData != null)
						layerTableData = args.LayerTableData.VisibleRows.Select(r => (LayerRowData) r).ToList();
					OnLocationsLoaded(layerTableData);
				}

				SetLastUpdatedText(mController.GetLastUpdatedTimestamp());
			});
		}

		void HandlePageScrollPositionChanged(int listTop, int listIndex)
		{
			mListTop = listTop;
			mListIndex = listIndex;
		}
		#endregion

		void LoadLayerData(LayerDetailController sc)
		{
			// On the first load with a refresh pending and an existing timestamp, the data is
			// first requested without a forced refresh and then, below, with one; IsFirstLoad
			// limits this to once per cache data.
			if (mCacheData.NeedRefreshFlag && mCacheData.IsFirstLoad && mController.GetLastUpdatedTimestamp() != DateTimeOffset.MinValue)
			{
				sc.GetData(false);
				mCacheData.IsFirstLoad = false;
			}
			KeyInfoLevel keyInfoLvl = IsShowAdvanced ? KeyInfoLevel.Advanced : KeyInfoLevel.Standard;
			sc.KeyInfoLevel = keyInfoLvl;
			sc.GetData(mCacheData.NeedRefreshFlag);
		}

		public void ManualLoadLayerData()
		{
			// A manual reload clears the graph cache and marks charts for redraw, cancels pending
			// requests and forces a refresh.
			IsRefreshChart = true;
			GraphDataCache.Clear();
			mController.CancelRequests();
			mController.GetData(true);
		}

		public void JumpToPage(int position)
		{
			mPager.SetCurrentItem(position, false);
		}

		public void SetSelectedKeyValuePosition(int position)
		{
			// Listeners are notified only when the position actually changes.
			if (SelectedKeyValuePosition != position)
			{
				SelectedKeyValuePosition = position;

				if (OnSelectedKeyValueChanged != null)
					OnSelectedKeyValueChanged(position);
			}
		}

		public void SetShowAdvanced(bool isShowAdvanced)
		{
			// A change is saved to the settings, marked for refresh and reloaded at the matching
			// key info level.
			if (IsShowAdvanced != isShowAdvanced)
			{
				mController.Settings.ShowAdvancedKeyInfo = IsShowAdvanced = isShowAdvanced;
				mController.Settings.Update();
				mCacheData.NeedRefreshFlag = true;
				LoadLayerData(mController);
			}
		}
			
		void ShowProgressBar()
		{
			// The progress bar is only changed while the fragment is resumed.
			RunOnUiThread(() => { if (IsResumed) mProgressBar.Visibility = ViewStates.Visible; });
		}

		void HideProgressBar()
		{
			RunOnUiThread(() => { if (IsResumed) mProgressBar.Visibility = ViewStates.Gone; });
		}

		void SetLastUpdatedText(DateTimeOffset lastUpdate)
		{
			mTxtLastUpdated.Visibility = ViewStates.Visible;
			LastUpdateTimestampHelper.SetText(Context, mTxtLastUpdated, lastUpdate);
		}

		public void OpenRegistrationFragment(string guid, string displayName)
		{
			var fragment = new KeyValueRegistrationListFragment();
			fragment.Initialize(guid, displayName);
			ParentActivity.SwitchContent(fragment, BaseSlidingActivity.EChangeFragmentType.AddToBackStack);
		}
	}
}
