/*
 * Shows one survey location's key values in a single-choice list, with a history plot of the
 * selected value. InitDetailData binds the page to its parent fragment and row data and posts
 * LoadPlot. LoadPlot takes the graph from the parent's GraphDataCache or requests it from
 * HistoryController, whose HandleOnHistoryData callback caches and draws it. Clicks and landscape
 * vertical swipes over the plot pass a new position to the parent with
 * SetSelectedKeyValuePosition, and the parent's OnSelectedKeyValueChanged event reloads the plot.
 * Editable values open a set point fragment whose save writes back through KeyValuesController.
 * Unload detaches the handlers that InitDetailData attached.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Widget;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.OS;
using VELSANIA.UI;
using Common.Util;
using VELSANIA.UI.Main;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.RichObject.Detail;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.History.Core.Controller;
using VELSANIA.Plugins.History.Core.Model;
using VELSANIA.Plugins.History.UI;
using VELSANIA.Plugins.Survey.UI;
using VELSANIA.Plugins.Survey.Core.Controller;
using VELSANIA.Plugins.Survey.Core.Model;
using VELSANIA.Plugins.Survey.Core.Resources.Strings;
using VELSANIA.Core;
using VELSANIA.Core.Main.Security.Controller;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Plugins.History.Core;
using VELSANIA.Plugins.History.Core.Resources.Strings;
using OxyPlot;
using OxyPlot.Xamarin.Android;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Plugins.Survey.UI
{
	/// <summary>
	/// A page view that also acts as the input listener for set point fragments, so OnSaveClicked
	/// receives the edited value.
	/// </summary>
	public class SurveyDetailPageView : FrameLayout, BaseInputFragment.IBaseInputListener
	{
		/// <summary>
		/// Set true only when LoadGraphToModel's posted action has put a model on the plot; while
		/// it is false, UpdateHistoryLoadProgress shows the no-data text.
		/// </summary>
		private bool mPlotLoaded;

		private View mView;
		private Context mContext;
		private SurveyDetailFragment mParent;
		private SurveyRowData mPageData;
		private SurveyDetailListView mList;
		private PlotView mPlotView;
		private ProgressBar mPlotProgressBar;
		private SurveyDetailGridAdapter mAdapter;
		private ObjKeyValueData mEditKeyValue;

		private HistoryController mHistoryController;
		private PlotModel mPlotModel;

		private TextView mNoPlotDataTextView;

		/// <summary>
		/// Index of the selected list row. -1 means nothing is selected, which hides the plot and
		/// turns off drag gestures.
		/// </summary>
		private int mSelectedKeyValuePosition;
		/// <summary>
		/// Paging touch slop in pixels. Vertical movement must exceed it before a drag between
		/// series starts.
		/// </summary>
		private int mTouchSlop;
		/// <summary>
		/// Captured in HandleEditSetPoint when the editor opens, and sent with the new value in
		/// OnSaveClicked.
		/// </summary>
		private ValueDataType mSetPointDataType;
		private string mCurrentSetPointValue;
		private string mCurrentSetPointReadOnly;

		/// <summary>
		/// Listener id from FragmentsEventManager. Once it is above 0, later edits re-register this
		/// view under the same id instead of taking a new one.
		/// </summary>
		public int SavedEventListenerId { get; set; }
		
		/// <summary>
		/// Pointer id recorded on Down. INVALID_POINTER (-1) means no gesture is being tracked.
		/// </summary>
		private int mActivePointerId = INVALID_POINTER;
		private const int INVALID_POINTER = -1;
		private bool mIsBeingDragged = false;
		private float mLastMotionX;
		private float mInitialMotionY;
		private float mLastMotionY;
		/// <summary>
		/// Position the current drag will select. The slide animations apply it to the parent, and
		/// ResetPlotPosition sets it back to -1.
		/// </summary>
		private int mNewSelectedKeyValuePosition = -1;
		/// <summary>
		/// The plot layout being moved, its top when the drag began, and the current vertical
		/// offset from the Down point.
		/// </summary>
		private View mDragPlot;
		private int mInitialPlotTop;
		private int mDragDistance;
		
		/// <summary>
		/// True from StartDragPlot until ResetPlotPosition, including during the slide animations.
		/// While set, new Down events are not tracked and no new drag can start.
		/// </summary>
		private bool mIsDraggingPlot = false;
		
		/// <summary>
		/// Raised with (top offset, first visible position) when the list stops scrolling. The
		/// order matches SetScrollPosition(listTop, listIndex), so another page can mirror the
		/// scroll.
		/// </summary>
		internal event Action<int, int> PageScrollPositionChanged;

		public SurveyDetailPageView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize(context);
		}

		public SurveyDetailPageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize(context);
		}

		/// <summary>
		/// Inflates the page layout into this view, fills the header texts and wires list, history
		/// and plot events. Only the history, adapter and parent handlers are removed again in
		/// Unload.
		/// </summary>
		void Initialize(Context context)
		{
			D.LogD("SurveyDetailPageView - Initialize");
			mContext = context;
			mView = LayoutInflater.From(context).Inflate(Resource.Layout.survey_detail_flip_page, this, true);
			
			var nameHeader = (TextView)mView.FindViewById(Resource.Id.SurveyDetail_Name_Header);
			nameHeader.Text = SurveyStrings.SurveyDetail_Lbl_Name;
			var valueHeader = (TextView)mView.FindViewById(Resource.Id.SurveyDetail_Value_Header);
			valueHeader.Text = SurveyStrings.SurveyDetail_Lbl_Value;
			mNoPlotDataTextView = (TextView) mView.FindViewById(Resource.Id.SurveyDetail_Txt_PlotNoData);			
			mNoPlotDataTextView.Text = HistoryStrings.History_NoData_Single_Text;

			// The plot layout is moved by Layout during drags and slides, so children are clipped
			// to this page's bounds.
			SetClipChildren(true);
			mList = (SurveyDetailListView)FindViewById(Resource.Id.SurveyDetail_List);			
			mList.ChoiceMode = ChoiceMode.Single;
			
			mList.ItemClick += HandleKeyValueItemClick;
			mList.ScrollStateChanged += HandleScrollStateChanged;
			
			mHistoryController = new HistoryController();
			mHistoryController.OnHistoryData += HandleOnHistoryData;

			mPlotView = FindViewById<PlotView>(Resource.Id.SurveyDetail_PlotView);

			mPlotView.OnShowTracker += new PlotView.ShowTrackerDelegate(HandleOnShowTracker);
			mPlotView.OnHideTracker += HandleOnHideTracker;
			mPlotView.OnReleaseTracker += HandleOnReleaseTracker;
			mPlotView.Controller = new MOBPlotController();
			mPlotView.OnZoomed += new PlotView.ZoomDelegate(HandleOnZoom);

			var resetZoomButton = FindViewById<ImageButton>(Resource.Id.Reset_Zoom_Button);

			resetZoomButton.Click += (sender, e) => ResetAllAxesZoom();

			mPlotProgressBar = FindViewById<ProgressBar>(Resource.Id.SurveyDetail_PlotProgressBar);
			
			ViewConfiguration configuration = ViewConfiguration.Get(Context);
			// The paging slop is used because a vertical swipe here pages between series rather
			// than scrolling.
			mTouchSlop = configuration.ScaledPagingTouchSlop;
		}

		void HandleScrollStateChanged(object sender, AbsListView.ScrollStateChangedEventArgs e)
		{
			// Reports the position only once scrolling is idle and someone has subscribed, not on
			// every scroll step.
			if (e.ScrollState == ScrollState.Idle && PageScrollPositionChanged != null)
			{
				var listViewTopOffset = 0;
				var listViewFirstVisiblePosition = GetListViewScrollPosition(mList, out listViewTopOffset);
				PageScrollPositionChanged.Invoke(listViewTopOffset, listViewFirstVisiblePosition);
			}
		}

		/// <summary>
		/// Cancels pending history requests and detaches the handlers added by Initialize and
		/// InitDetailData. It also clears plot state so a later InitDetailData starts from nothing
		/// loaded.
		/// </summary>
		public void Unload()
		{
			if (mHistoryController != null)
			{
				mHistoryController.CancelGetHistoryRequests();
				mHistoryController.OnHistoryData -= HandleOnHistoryData;
			}
			
			if (mAdapter != null)
			{
				mAdapter.OnEditSetPointTapped -= HandleEditSetPoint;
			}
			
			if (mParent != null)
			{
				mParent.OnSelectedKeyValueChanged -= HandleOnSelectedKeyValueChanged;
			}
			
	        mPlotLoaded = false;
	        mPlotModel = null;
		}

		/// <summary>
		/// Binds the page to its parent and row data. It builds a new adapter, restores the
		/// parent's selected row and schedules the plot load.
		/// </summary>
		public void InitDetailData(SurveyDetailFragment parent, SurveyRowData pageData)
		{
			D.LogD("HistoryPageView - LoadPlot - " + pageData.LocationFullName);
			
	        mParent = parent;	        
	        mParent.OnSelectedKeyValueChanged += HandleOnSelectedKeyValueChanged;
	        mPageData = pageData;
			mSelectedKeyValuePosition = parent.SelectedKeyValuePosition;
			D.LogD("InitDetailData - mSelectedKeyValuePosition - " + mSelectedKeyValuePosition);
			mAdapter = new SurveyDetailGridAdapter(Context, pageData);
			mAdapter.SelectedItemPosition = mSelectedKeyValuePosition;
        	mAdapter.OnEditSetPointTapped += HandleEditSetPoint;
        	mList.Adapter = mAdapter;
        	mList.SetItemChecked(mSelectedKeyValuePosition, true);

			// A refresh applies only when the parent requested one and this page shows the
			// parent's current location.
			var isRefresh = mParent.IsRefreshChart && mParent.CurrentLocationId == mPageData.LocationId;
			
			// load plot
			Post(() => LoadPlot(isRefresh));

			// The flag is cleared after the first matching page takes it, so other pages keep
			// using the cache. The posted LoadPlot already holds isRefresh by value.
			if (isRefresh) // reset mIsRefreshChart
			{
				mParent.IsRefreshChart = false;
			}
		}

		/// <summary>
		/// Posted so the list applies the position after layout. Arguments follow the order of
		/// PageScrollPositionChanged.
		/// </summary>
		public void SetScrollPosition(int listTop, int listIndex)
		{	
			Post(() =>
			{	
				if (mList != null)
			    {
			    	mList.SetSelectionFromTop(listIndex, listTop);
			    }
			});
		}

		/// <summary>
		/// Cancels any in-flight history request and clears the tracker, then shows the plot for
		/// the selected row. The graph comes from the parent's cache unless isRefresh is set, and
		/// otherwise from a server request answered in HandleOnHistoryData.
		/// </summary>
		void LoadPlot(bool isRefresh = false)
		{
			mHistoryController.CancelGetHistoryRequests();
			HideTracker();
			
			if (mSelectedKeyValuePosition == -1)
			{
				mList.SelectedKvPosition = -1;
				HidePlot();
				return;
			}

			var adapter = (SurveyDetailGridAdapter)mList.Adapter;

			if (adapter == null)
			{
				return;
			}

			// The adapter returns a Java object that must be converted back to the .NET cell type.
			var data = JavaTypeConverter.ToNetObject<SurveyCellData>(adapter.GetItem(mSelectedKeyValuePosition));

			// Only "Historized" or "None" value types have a plot. For any other type the
			// selection is handed back to the parent as -1 and nothing loads.
			if (data.KeyInfoValueType != "Historized" && data.KeyInfoValueType != "None")
			{
				mParent.SetSelectedKeyValuePosition(-1);
				return;
			}

			var plotLayout = FindViewById<RelativeLayout>(Resource.Id.SurveyDetail_PlotLayout);
			plotLayout.Visibility = ViewStates.Visible;
			// In landscape the plot replaces the list and header. In portrait the list is told
			// which row sits beside the plot.
			if (Resources.Configuration.Orientation == Android.Content.Res.Orientation.Landscape)
			{
				mList.Visibility = ViewStates.Gone;
				var headerLayout = FindViewById<LinearLayout>(Resource.Id.SurveyDetail_Lyt_Header);
				headerLayout.Visibility = ViewStates.Gone;
			}
			else
			{
				mList.SelectedKvPosition = mSelectedKeyValuePosition;
			}

			var batch = mHistoryController.GetCurrentBatch(mPageData.LocationId);
			// Day number 0 is used when the location has no current batch.
			var dayNo = batch == null ? 0 : batch.DayNo;

			HistoryMode historyMode;					
			DateTime fromDate;
			DateTime toDate;
			HistoryController.GetHistoryRangeParams(mHistoryController.Settings, dayNo, out historyMode, out fromDate, out toDate);
			
			// Built from the same fields that key the parent's GraphDataCache, both for the lookup
			// and for the request.
			var graphData = new GraphData()
			{
				KeyInfoCategory = data.KeyInfoCategory,
				KeyInfoName = data.KeyInfoName,
				LocationId = mPageData.LocationId,
				HistoryMode = historyMode,
				FromDateTime = fromDate,
				ToDateTime = toDate
			};

			// Clears the previous model and shows only the progress bar until data arrives or the
			// no-data text replaces it.
			mPlotModel = null;
			mPlotLoaded = false;
			
			mNoPlotDataTextView.Visibility = ViewStates.Gone;
			mPlotView.Visibility = ViewStates.Gone;
			mPlotProgressBar.Visibility = ViewStates.Visible;
			mPlotView.Model = mPlotModel;

			var containsKey = false;
			// A refresh skips the cache so a new request is made. Its result then overwrites the
			// entry in SaveGraphDataToCache.
			if (!isRefresh)
			{
				containsKey = mParent.GraphDataCache.ContainsKey(graphData);
			}

			if (containsKey)
			{
				LoadGraphToModel(mParent.GraphDataCache[graphData]);
				UpdateHistoryLoadProgress();
			}
			else
			{
				// Without a Guid no server request can be built, so the no-data text is shown
				// straight away.
				if (string.IsNullOrEmpty(data.Guid)) // handle with local db
				{
					mNoPlotDataTextView.Visibility = ViewStates.Visible;
					mPlotView.Visibility = ViewStates.Gone;
					UpdateHistoryLoadProgress();
					return;
				}

				var historyParam = new HistoryDataParam()
				{
					Guid = data.Guid,
					HistoryMode = historyMode,
					HistoryStart = fromDate,
					HistoryEnd = toDate,
					LocationId = mPageData.LocationId,
					KeyInfoCategory = data.KeyInfoCategory,
					KeyInfoName = data.KeyInfoName
				};
				
				mHistoryController.GetHistoryData(true, historyParam);
			}
		}

		void HidePlot()
		{
			Post(() =>
			{
				var plotLayout = FindViewById<RelativeLayout>(Resource.Id.SurveyDetail_PlotLayout);
				plotLayout.Visibility = ViewStates.Gone;
			});
		}


		/// <summary>
		/// Always updates the checked row and the adapter highlight. The plot reloads only when the
		/// position really changed, and that reload runs through the activity's UI thread.
		/// </summary>
		void HandleOnSelectedKeyValueChanged(int position)
		{
			mList.SetItemChecked(position, true);
			mAdapter.SelectedItemPosition = position;
			
			if (mSelectedKeyValuePosition != position)
			{
				mSelectedKeyValuePosition = position;
				D.LogD("HandleOnSelectedKeyValueChanged - mSelectedKeyValuePosition - " + mSelectedKeyValuePosition);
				((Activity)Context).RunOnUiThread(() => LoadPlot());
			}
		}


		/// <summary>
		/// A row that cannot be plotted clears the selection everywhere. Camera rows with
		/// hyperlinks instead open a camera dialog. A plottable row becomes the parent's selection.
		/// The clicked view is then given the selected background and the other children the plain
		/// one.
		/// </summary>
		void HandleKeyValueItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			var position = e.Position;
			var adapter = (SurveyDetailGridAdapter)mList.Adapter;
			var cellData = JavaTypeConverter.ToNetObject<SurveyCellData>(adapter.GetItem(position));
			
			if (cellData.KeyInfoValueType != "Historized" && cellData.KeyInfoValueType != "None")
			{
				mParent.SetSelectedKeyValuePosition(-1);
				mList.SetItemChecked(-1, true);
				mAdapter.SelectedItemPosition = -1;

				//camera category and show camera dialog
				if (cellData.KeyInfoCategory == "CameraCategory" && cellData.KeyInfoName == "Camera" && cellData.HyperLinks.Count > 0)
				{
					//open camera fragment
					var dialog = SurveyCameraDialog.NewInstance(mPageData.LocationFullName);
					dialog.Data = cellData.HyperLinks;
					AppState.Instance.CurrentActivity.ShowDialog(dialog, "SurveyCameraDialog");
				}
			}
			else
			{
				mParent.SetSelectedKeyValuePosition(position);
			}

			for (var i = 0; i < adapter.Count; i++)
			{
				var item = mList.GetChildAt(i);
				if (item != null && i != position)
				{
					item.SetBackgroundResource(Resource.Drawable.app_list_selector_no_highlight);
				}
			}

			e.View.SetBackgroundResource(Resource.Drawable.app_list_selector_selected);
		}
		
		/// <summary>Handles the [edit set point] event.</summary>
		/// <param name="view">The Edit Pointer view.</param>
		/// <param name="adapter">The list adapter.</param>
		/// <param name="position">The position.</param>
		void HandleEditSetPoint(View view, BaseAdapter adapter, int position)
		{
			// Checks run in order: with no write access and no registrations, an alert is shown;
			// with registrations, the registration fragment opens whatever the access; otherwise a
			// writable value opens the set point editor. A read-only value with access does
			// nothing.
			var cellData = JavaTypeConverter.ToNetObject<IKeyValuesCellData>(adapter.GetItem(position));
			var hasGroupRelationship = SecurityAccessController.HasWriteAccess ();
			
			if (!hasGroupRelationship && !cellData.HasRegistrations)
			{
				UserAccessDeniedAlert ();
			}
			else if (cellData.HasRegistrations)
			{
				mParent.OpenRegistrationFragment(cellData.Guid, cellData.KeyInfoDisplayName);
			}
			else if (!cellData.ReadOnly)
			{
				// Key info is looked up in the server database cache by category and name.
				var keyInfo = VELSANIA.Core.CoreManager.Instance.ServerDb.DbAccess.GetAllItems<VELSANIA.Plugins.Common.KeyValues.Core.Model.KeyInfosCacheTable>().
					FirstOrDefault(k => k.Category == cellData.KeyInfoCategory && k.Name == cellData.KeyInfoName);

				var editKeyValue = new ObjKeyValueData();
				editKeyValue.Id = cellData.Guid;
				editKeyValue.ObjId = cellData.Guid;
				editKeyValue.KeyInfoId = cellData.KeyInfoName;
				editKeyValue.Display = cellData.Value;
				// The unit text is cut out of the display value, e.g. "21.5 °C" with unit "°C"
				// gives "21.5".
				editKeyValue.Value = !string.IsNullOrEmpty(cellData.Unit) ? cellData.Value.Replace(cellData.Unit, string.Empty).Trim() : cellData.Value;
				editKeyValue.Precision = cellData.Precision;
				editKeyValue.UnitId = cellData.UnitId;
				editKeyValue.UnitSymbol = cellData.Unit;
				editKeyValue.Description = cellData.Description;
				editKeyValue.Icon = cellData.Icon;
				editKeyValue.Color = cellData.Color;
				
				var min = cellData.Min.ToString();
				var max = cellData.Max.ToString();

				// Min and Max are copied when the cell says it has them, or when both string forms
				// are non-empty.
				if (cellData.HasMinMax || (!string.IsNullOrEmpty(min) && !string.IsNullOrEmpty(max)))
	            {
					editKeyValue.Min = cellData.Min.ToString();
					editKeyValue.Max = cellData.Max.ToString();
				}

				var valueType = KeyValueDataHelper.GetKeyValueDataType(keyInfo.ValueType);
				mSetPointDataType = valueType;
				// An Int value containing "true" or "false" is treated as Boolean, and keyInfo's
				// ValueType is changed to match before the fragment is built.
				if (valueType == ValueDataType.Int)
				{
					//Detect BooleanType
					if (editKeyValue.Value.Contains("false") || editKeyValue.Value.Contains("true"))
					{
						keyInfo.ValueType = ValueDataType.Boolean.ToString();
						mSetPointDataType = ValueDataType.Boolean;
					}
				}
				mEditKeyValue = editKeyValue;
				
				var savedEventListener = FragmentsEventManager.Instance.RegisterTargetListener(this);
				var areaId = string.Empty;
				var value = string.Empty;
				// false selects local handling in the set point helper.
				var serverHandluing = false; // local handling
				var setpointHelper = new KeyValueSetPointHelper(serverHandluing);
				var fragment = setpointHelper.GetSetPointFragment(areaId, mPageData.LocationId, value, keyInfo, editKeyValue, savedEventListener, null);
				if (fragment != null)
				{
					mCurrentSetPointValue = editKeyValue.Value;
					mCurrentSetPointReadOnly = cellData.ReadOnly.ToString().ToLower();
					
					// Reuses the stored id so repeated edits go back to this view under one
					// listener id.
					if (SavedEventListenerId > 0)
					{
						FragmentsEventManager.Instance.RegisterTargetListener(SavedEventListenerId, this);
						fragment.SavedEventListenerId = SavedEventListenerId;
					}
					else
					{
						fragment.SavedEventListenerId = FragmentsEventManager.Instance.RegisterTargetListener(this);
						SavedEventListenerId = fragment.SavedEventListenerId;
					}
					AppState.Instance.CurrentActivity.SwitchContent(fragment, android.slidingmenu.lib.BaseSlidingActivity.EChangeFragmentType.Detail);
				}
			}
		}

		/// <summary>
		/// Posted alert. Its OK button pops the back stack, and the message names the app chosen by
		/// CoreManager's app check.
		/// </summary>
		void UserAccessDeniedAlert()
		{
			Post(() =>
			{
				EventHandler<Android.Content.DialogClickEventArgs> onDialogOk = (ss, ee) =>
					{
						AppState.Instance.CurrentActivity.PopBackStack();
					};

				var appName = CoreManager.Instance.IsMELVORIOPoultryApp()
					? VELSANIA.Core.Resources.Strings.Strings.MELVORIO_AppName
					: VELSANIA.Core.Resources.Strings.Strings.BD_AppName;
				var warningMessage = string.Format(VELSANIA.Core.Resources.Strings.Strings.Error_SetDataNoPermission, appName);

				AppState.Instance.CurrentActivity.CreateAndShowAlert(VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Error_Title
					, warningMessage
					, VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Ok
					, onDialogOk
					, null
					, null
					, null
					, null);
			});
		}
		
		/// <summary>
		/// Listener callback from the set point fragment. It builds the actual value from the new
		/// input plus the fields saved when the editor opened. The back stack is popped right after
		/// the save starts, without waiting for the result.
		/// </summary>
		public void OnSaveClicked(object sender, BaseInputFragment.SetpointEventArgs e)
		{
			var keyValuesController = new KeyValuesController();
			keyValuesController.OnSaveKeyValuesActual += KeyValuesController_OnSaveKeyValuesActual;
			keyValuesController.SetKeyValuesActual(new KeyValuesActualData
				{
					Id = mEditKeyValue.Id,
					Display = e.NewDisplayValue,
					Value = e.NewValue,
					Unit = mEditKeyValue.UnitSymbol,
					Precision = mEditKeyValue.Precision,
					ReadOnly = mCurrentSetPointReadOnly,
					ValueDataType = mSetPointDataType
				});
			AppState.Instance.CurrentActivity.PopBackStack();
		}

		/// <summary>
		/// Runs after the save reports back, whatever the outcome. It reloads the parent's detail
		/// data so the list shows stored values.
		/// </summary>
		void KeyValuesController_OnSaveKeyValuesActual(object sender, KeyValuesActualEventArgs e)
		{
			//DB Modified -> Reload DetailData
			mParent.ManualLoadSurveyDetailData();
			Invalidate();
		}

		/// <summary>Handles the on history data.</summary>
		void HandleOnHistoryData(object obj, HistoryEventArgs args)
		{
			// Results are matched by location only, so a page ignores results for other locations.
			if (!HistoryDataIsForThis(args)) return;

			switch (args.State)
			{
				case global::Common.Data.ResultState.Success:
					// On success the graph is cached and drawn only if history exists.
					// UpdateHistoryLoadProgress then shows the no-data text if nothing was drawn.
					if (args.HasHistory)
					{
						SaveGraphDataToCache(args.GraphData);
						LoadGraphToModel(args.GraphData);
					}
					UpdateHistoryLoadProgress();
			        break; 

				case global::Common.Data.ResultState.Fail:
					ShowFailMessageNoHistoryData();
			        UpdateHistoryLoadProgress();
			        break;
			}			
		}

		/// <summary>
		/// While the tracker shows, ancestors are told not to intercept touches so the tracker
		/// keeps the gesture. HandleOnReleaseTracker lifts that again.
		/// </summary>
		void HandleOnShowTracker(object sender, TrackerHitResult tracker)
		{
			Post(() =>
			{
				var model = ((PlotView)sender).Model;

				if (model != null)
				{
					var plotTracker = FindViewById<PlotTracker>(Resource.Id.SurveyDetail_PlotTracker);
					plotTracker.PlotArea = model.PlotArea;
					plotTracker.TrackerHitResult = tracker;
					RequestDisallowInterceptTouchEvent(true);
				}
			});
		}

		void HandleOnHideTracker() { HideTracker(); }
		void HideTracker()
		{
			Post(() =>
			{
				var plotTracker = FindViewById<PlotTracker>(Resource.Id.SurveyDetail_PlotTracker);
				plotTracker.TrackerHitResult = null;
			});
		}

		void HandleOnReleaseTracker()
		{
			Post(() =>
			{
				RequestDisallowInterceptTouchEvent(false);
			});
		}

		void HandleOnZoom(bool isZoomed)
		{
			Post(() =>
			{
				ShowResetZoomButton(isZoomed);
			});
		}

		/// <summary>
		/// Resets the zoom on every axis, redraws with updated data and hides the reset button.
		/// </summary>
		void ResetAllAxesZoom()
		{
			Post(() =>
			{
				mPlotView.ResetZoom();
				mPlotView.InvalidatePlot(true);
				ShowResetZoomButton(false);
			});
		}

		void ShowResetZoomButton(bool showButton)
		{
			Post(() =>
			{
				if (showButton)
				{
					FindViewById<ImageButton>(Resource.Id.Reset_Zoom_Button).Visibility = ViewStates.Visible;
				}
				else
				{
					FindViewById<ImageButton>(Resource.Id.Reset_Zoom_Button).Visibility = ViewStates.Gone;
				}
			});
		}

		void SaveGraphDataToCache(GraphData graphData)
		{
			mParent.GraphDataCache[graphData] = graphData;
		}

		/// <summary>
		/// Generates a model only when none exists. LoadPlot nulls mPlotModel first, so each load
		/// builds a new one for the current orientation and range.
		/// </summary>
		void LoadGraphToModel(GraphData graphData)
		{
			Post(() =>
			{
				if (mPlotModel == null)
				{	
					var orientation = this.Resources.Configuration.Orientation;
					mPlotModel = PlotModelHelper.GeneratePlotModel(graphData, graphData.HistoryMode, orientation, graphData.FromDateTime, graphData.ToDateTime);
				}
				mPlotView.Model = mPlotModel;
				mPlotView.Visibility = ViewStates.Visible;
				mPlotView.InvalidatePlot(true);
				mPlotProgressBar.Visibility = ViewStates.Gone;
				mPlotLoaded = true;
			});
		}

		/// <summary>
		/// Posted after LoadGraphToModel's action in the same paths, so by the time it runs
		/// mPlotLoaded shows whether a graph was drawn.
		/// </summary>
		void UpdateHistoryLoadProgress()
		{
			Post(() =>
			{
				if (!mPlotLoaded) 
				{
					mNoPlotDataTextView.Visibility = ViewStates.Visible;
				}
				mPlotProgressBar.Visibility = ViewStates.Gone;
			});
		}

		void ShowFailMessageWithHistoryData()
		{
			Post (() => Toast.MakeText (Context, SurveyStrings.Survey_UnableToConnect_Text, ToastLength.Short).Show ());
		}

		void ShowFailMessageNoHistoryData()
		{
			Post (() => Toast.MakeText (Context, SurveyStrings.Survey_UnableToConnect_Text, ToastLength.Short).Show ());
		}

		bool HistoryDataIsForThis(HistoryEventArgs args)
		{
			if (mPageData == null) return false;
			return args.GraphData.LocationId == mPageData.LocationId;
		}

		/// <summary>
		/// Returns the first visible position and, through topOffset, the top of the first child.
		/// For example, row 5 first with 12px scrolled out gives 5 and -12. A null list gives -1
		/// and -1.
		/// </summary>
		static int GetListViewScrollPosition(ListView listview, out int topOffset)
		{
			topOffset = -1;
			if (listview == null) return -1;
			var firstVisiblePosition = listview.FirstVisiblePosition;
			var firstView = listview.GetChildAt(0);
			topOffset = firstView == null ? 0 : firstView.Top;
			return firstVisiblePosition;
		}

		/// <summary>
		/// Only in landscape with a row selected: claims the gesture once a vertical swipe exceeds
		/// the slop, is more vertical than horizontal and has a neighbouring historical item.
		/// Swiping up (yDiff &lt; 0) targets the next item and swiping down the previous one.
		/// </summary>
		public override bool OnInterceptTouchEvent(MotionEvent ev)
		{
			try
			{		
				D.LogD("OnInterceptTouchEvent - mSelectedKeyValuePosition - " + mSelectedKeyValuePosition);
				if (Resources.Configuration.Orientation != Android.Content.Res.Orientation.Landscape || mSelectedKeyValuePosition == -1)
				{
					mIsBeingDragged = false;
					mActivePointerId = INVALID_POINTER;
					return false;
				}
				
				var action = ev.Action;
				switch (action)
				{
				case MotionEventActions.Cancel:
				case MotionEventActions.Up:
					mIsBeingDragged = false;
					mActivePointerId = INVALID_POINTER;
					return false;
				
				case MotionEventActions.Down:
					if(!mIsDraggingPlot)
					{ 
						mLastMotionY = mInitialMotionY = ev.GetY();					
						mLastMotionX = ev.GetX();
						mActivePointerId = ev.GetPointerId(0);
						mIsBeingDragged = false;
					}
					break;
					
				case MotionEventActions.Move:
					
					// Once a drag has started, later Move events are always intercepted so
					// OnTouchEvent receives them.
					if (action != MotionEventActions.Down && mIsBeingDragged)
					{
						return true;
					}
					

				   	var activePointerId = mActivePointerId; // Must be set by Down Event
				   	if (activePointerId == INVALID_POINTER)
				   	{
				   		break; // No valid pointer!
				   	}
				 
				  	var pointerIndex1 = ev.FindPointerIndex(activePointerId);
				   	var x = ev.GetX(pointerIndex1);
				   	var xDiff = x - mLastMotionX;
				   	var xDiffAbs = Math.Abs(xDiff);
				 
				   	var y = ev.GetY(pointerIndex1);
				   	var yDiff = y - mLastMotionY;
				   	var yDiffAbs = Math.Abs(yDiff);
				 
				   	// Example: slop 16, finger moves from y 300 to 280 with x change 5; yDiff -20,
				   	// and 20 exceeds both 16 and 5, so the next item is targeted.
				   	if (yDiffAbs > mTouchSlop && yDiffAbs > xDiffAbs && !mIsDraggingPlot)
				   	{
						D.LogD("OnInterceptTouchEvent - Move - mSelectedKeyValuePosition - " + mSelectedKeyValuePosition);
				   		var nextItemPosition = mAdapter.GetNextHistoricalItemPosition(mSelectedKeyValuePosition);
				   		var prevItemPosition = mAdapter.GetPrevHistoricalItemPosition(mSelectedKeyValuePosition);
				   		
				   		if(yDiff < 0 && nextItemPosition != -1)
				   		{
				   			mNewSelectedKeyValuePosition = nextItemPosition;
				   			mIsBeingDragged = true;
				   			mLastMotionY = y;
				   			StartDragPlot();
				   		} 
				   		else if(yDiff > 0 && prevItemPosition != -1)
				   		{
				   			mNewSelectedKeyValuePosition = prevItemPosition;
				   			mIsBeingDragged = true;
				   			mLastMotionY = y;
				   			StartDragPlot();
				   		}
				   		else
				   		{
				   			mIsBeingDragged = false;
				   		}
				   	}
				   	else if (xDiffAbs > mTouchSlop)
				   	{
				   		mIsBeingDragged = false;
				  	}
					break;
					
				default:
					break;
				}
			}
			catch (Java.Lang.IllegalArgumentException ex)
			{
				D.LogD ("Survey IllegalArgumentException " + ex.Message);
			}

			return mIsBeingDragged;
		}

		/// <summary>
		/// In landscape this consumes every event. A Move can still start a drag here if
		/// interception did not, and then moves the plot. Any other action ends the drag.
		/// </summary>
		public override bool OnTouchEvent(MotionEvent ev)
		{
			try
			{
				if (Resources.Configuration.Orientation != Android.Content.Res.Orientation.Landscape)
				{
					return base.OnTouchEvent(ev);
				}

				var action = ev.Action;

				var y = (int) ev.GetY();
				
				switch (action)
				{
					case MotionEventActions.Move:
						var nextItemPosition = mAdapter.GetNextHistoricalItemPosition(mSelectedKeyValuePosition);
				   		var prevItemPosition = mAdapter.GetPrevHistoricalItemPosition(mSelectedKeyValuePosition);

						if (!mIsBeingDragged && !mIsDraggingPlot)
					   	{
					   		var pointerIndex = ev.FindPointerIndex(mActivePointerId);
					   		// FindPointerIndex returns -1 for an unknown pointer, the same value
					   		// as INVALID_POINTER.
					   		if (pointerIndex == INVALID_POINTER)
					  		{
					  			return true; // No valid pointer!
					  		}

					   		var x = ev.GetX(pointerIndex);
					   		var xDiff = x - mLastMotionX;
					   		var xDiffAbs = Math.Abs(xDiff);
							
					   		var y2 = ev.GetY(pointerIndex);
					   		var yDiff = y2 - mLastMotionY;
					   		var yDiffAbs = Math.Abs(yDiff);

							if(!mIsDraggingPlot) 
						    { 
							   	if (yDiffAbs > mTouchSlop && yDiffAbs > xDiffAbs)
						   		{
						   			if(yDiff < 0 && nextItemPosition != -1)
						   			{
						   				mNewSelectedKeyValuePosition = nextItemPosition;
						   				mIsBeingDragged = true;
						   				mLastMotionY = y;
						   				StartDragPlot();
						   			}
						   			else if(yDiff > 0 && prevItemPosition != -1)
						   			{
						   				mNewSelectedKeyValuePosition = prevItemPosition;
						   				mIsBeingDragged = true;
						   				mLastMotionY = y;
						   				StartDragPlot();
						   			}
						   			else
						   			{
						   				mIsBeingDragged = false;
						   			}
						   		}
						   }
						   
					   	}
					   
						if (mIsBeingDragged)
						{
							// Measured from the Down point, not the last move. Example: Down at
							// 400 and now 340 gives -60, which becomes 0 when there is no next
							// item.
							mDragDistance = (int)(y - mInitialMotionY);
							// direction errors
							if (mDragDistance < 0 && nextItemPosition == -1)
							{
								mDragDistance = 0;
							}
							else if (mDragDistance > 0 && prevItemPosition == -1)
							{
								mDragDistance = 0;
							}

							DragPlot(mDragDistance);
						}
						
						break;
				
					default:
					   	// StopDragPlot runs before mIsBeingDragged is cleared because it only acts
					   	// while that flag is set.
					   	StopDragPlot();
				   		mIsBeingDragged = false;
				   		break;
				}
			}
			catch (Java.Lang.IllegalArgumentException e)
			{
				D.LogD ("Survey IllegalArgumentException " + e.Message);
			}
		
			return true;
		}

		/// <summary>
		/// Moves the plot layout by distance from its starting top and keeps its height.
		/// </summary>
		void DragPlot(int distance)
		{
			if (mDragPlot != null)
			{
				var top = mInitialPlotTop + distance;
				var bottom = top + mDragPlot.Height;
				mDragPlot.Layout(mDragPlot.Left, top, mDragPlot.Right, bottom);
			}
		}

		/// <summary>
		/// Ends any earlier drag first, then records the plot layout and its top as the reference
		/// for DragPlot.
		/// </summary>
		void StartDragPlot()
		{	
			StopDragPlot();
			var plotView = FindViewById<RelativeLayout>(Resource.Id.SurveyDetail_PlotLayout);
			
			if (plotView == null)
			{
				return;
			}

			mDragPlot = plotView;
			mInitialPlotTop = plotView.Top;
			mIsDraggingPlot = true;
		}

		void StopDragPlot()
		{
			if (mDragPlot != null && mIsBeingDragged)
			{	
				// The plot must move more than 30% of its height to switch series. Example: height
				// 500, distance -160 slides up (160 > 150), while -120 snaps back.
				var canScrollToOtherSeries = Math.Abs(mDragDistance) > (mDragPlot.Height * 0.3);
				var scrollUp = mDragDistance < 0;
				var scrollDown = mDragDistance > 0;
				
				if (canScrollToOtherSeries)
				{
					if(scrollUp)
					{
						ContinueSlideUp();
					}
					else if (scrollDown)
					{
						ContinueSlideDown();
					}
				} 
				else
				{
					ResetPlotPosition();
				}
				
			}
		}

		/// <summary>
		/// The exit moves the plot from its dragged spot fully off the top. Example: height 500,
		/// distance -160 gives a translation of -340, ending 500px above the start. The new
		/// selection is applied only when the exit ends; the plot then returns to its original top
		/// and slides in from below.
		/// </summary>
		void ContinueSlideUp()
		{
			// exit Top -> ref stopdrag()
			var exitFromTop = new TranslateAnimation(0, 0, 0, -(mDragPlot.Height + mDragDistance)) 
			{
				Duration = 200,
				FillAfter = true
			};
			
			
			// enter Bottom
			var enterFromBottom = new TranslateAnimation(0, 0,  mDragPlot.Height, 0)             
			{
				Duration = 200,
				FillAfter = true
			};
			
			// start animation
			exitFromTop.AnimationEnd += (s, e) =>
			{
				mParent.SetSelectedKeyValuePosition(mNewSelectedKeyValuePosition);
				mDragPlot.Layout(mDragPlot.Left, mInitialPlotTop, mDragPlot.Right, mInitialPlotTop + mDragPlot.Height);
				mDragPlot.StartAnimation(enterFromBottom);
			};
			mDragPlot.StartAnimation(exitFromTop);
			
			// animation done
			enterFromBottom.AnimationEnd += (s, e) =>
			{
				mDragPlot.ClearAnimation();
				ResetPlotPosition();
			};
		}

		/// <summary>
		/// Mirror of ContinueSlideUp. Example: height 500, distance 160 gives a translation of 340,
		/// ending 500px below the start before the plot enters from the top.
		/// </summary>
		void ContinueSlideDown()
		{
			// exit Bottom -> ref stopdrag()
			var exitFromBottom = new TranslateAnimation(0, 0, 0, mDragPlot.Height - mDragDistance) 
			{
				Duration = 200,
				FillAfter = true
			};
			
			// enter Top
			var enterFromTop = new TranslateAnimation(0, 0, -mDragPlot.Height, 0)             
			{
				Duration = 200,
				FillAfter = true
			};
			
			// start animation
			exitFromBottom.AnimationEnd += (s, e) =>
			{
				mParent.SetSelectedKeyValuePosition(mNewSelectedKeyValuePosition);
				mDragPlot.Layout(mDragPlot.Left, mInitialPlotTop, mDragPlot.Right, mInitialPlotTop + mDragPlot.Height);
				mDragPlot.StartAnimation(enterFromTop);
			};
			mDragPlot.StartAnimation(exitFromBottom);
			
			// animation done
			enterFromTop.AnimationEnd += (s, e) =>
			{
				mDragPlot.ClearAnimation();
				ResetPlotPosition();
			};
		}

		/// <summary>
		/// Puts the plot back at its starting top and clears all drag state, which allows new
		/// gestures again.
		/// </summary>
		void ResetPlotPosition()
		{
			mDragPlot.Layout(mDragPlot.Left, mInitialPlotTop, mDragPlot.Right, mInitialPlotTop + mDragPlot.Height);
			mDragPlot = null;
			mNewSelectedKeyValuePosition = INVALID_POINTER;
			mIsDraggingPlot = false;
		}
		
	}
}
