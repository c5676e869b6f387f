/*
 * Shows one location's key values as a selectable list, with a history chart for the selected row,
 * and lets the user edit set points from the list. InitDetailData binds the page to its parent
 * fragment and row data. List taps and completed drags hand the new row to the parent, and the
 * parent's OnSelectedKeyValueChanged event drives LoadPlot. LoadPlot takes the chart from the
 * parent's shared graph cache or requests it from the history controller, whose results come back
 * through HandleOnHistoryData and are drawn by posted UI work. In landscape the list is hidden,
 * and a vertical drag on the chart slides to the next or previous historized row. Unload undoes
 * the subscriptions made in InitDetailData.
 */
using System;
using System.Linq;
using Android.Widget;
using Android.Util;
using Java.Lang;
using Android.Content;
using Android.Views;
using Android.Views.Animations;
using Android.Database;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.History.Core.Model;
using VELSANIA.Plugins.History.Core.Controller;
using VELSANIA.Plugins.History.Core.Resources.Strings;
using VELSANIA.Plugins.History.UI;
using VELSANIA.Plugins.Layer.Core.Resources.Strings;
using VELSANIA.Plugins.Layer.Core.Controller;
using VELSANIA.Plugins.Layer.Core.Model;
using VELSANIA.UI.Common.Controls;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Controller.SimpleObject;
using VELSANIA.UI.Main;
using VELSANIA.UI;
using static VELSANIA.UI.AppState;
using VELSANIA.UI.RichObject.Detail;
using android.slidingmenu.lib;
using VELSANIA.Core.Main.Security.Controller;
using VELSANIA.Core;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using OxyPlot.Xamarin.Android;
using OxyPlot.Annotations;
using Common.Util;
using Common.Data;

namespace VELSANIA.Plugins.Layer.UI
{
	public class LayerDetailPageView : FrameLayout, BaseInputFragment.IBaseInputListener
	{
		/// <summary>
		/// Raised with (top offset in pixels, first visible position) when the list comes to rest;
		/// SetScrollPosition takes the same pair back.
		/// </summary>
		internal event Action<int, int> PageScrollPositionChanged;
		
		/// <summary>
		/// Set once a model is on the plot view for the current load. LoadPlot clears it, and
		/// UpdateHistoryLoadProgress reads it to decide whether the no-data text appears.
		/// </summary>
		bool mPlotLoaded;
		/// <summary>
		/// Keeps the failed-history alert from stacking up; it is cleared only when the user
		/// confirms that alert.
		/// </summary>
		bool mIsMsgBoxShowed;
		View mView;
		Context mContext;
		LayerDetailFragment mParent;

		LayerRowData mPageData;
		LayerDetailListView mList;
		OxyPlot.Xamarin.Android.PlotView mPlotView;
		ProgressBar mPlotProgressBar;
		LayerDetailListAdapter mAdapter;

		ObjKeyValueData mEditKeyValue;
		HistoryController mHistoryController;
		PlotModel mPlotModel;
		TextView mNoPlotDataTextView;
		/// <summary>
		/// List position of the row whose history is charted; -1 means no row is selected and the
		/// chart is hidden.
		/// </summary>
		int mSelectedKeyValuePosition;

		/// <summary>
		/// Listener id handed to set-point input fragments; zero or less means none has been saved
		/// yet, and HandleEditSetPoint then registers one.
		/// </summary>
		public int SavedEventListenerId { get; set; }
		
		int mTouchSlop;
		/// <summary>
		/// Data type and read-only text of the set point being edited, captured before the input
		/// fragment opens and sent again by OnSaveClicked.
		/// </summary>
		ValueDataType mSetPointDataType;
		string mCurrentSetPointValue;
		string mCurrentSetPointReadOnly;
		private const int INVALID_POINTER = -1;
		private int mActivePointerId = INVALID_POINTER;
		
		#region Drag
		/// <summary>
		/// Row the chart switches to when a drag completes; -1 while no drag is pending.
		/// </summary>
		int mNewSelectedKeyValuePosition = -1;
		/// <summary>
		/// True once a move has been recognised as a vertical chart drag. mIsDraggingPlot is set
		/// separately, when the plot layout has been captured for moving.
		/// </summary>
		bool mIsBeingDragged;
		float mLastMotionX;
		/// <summary>
		/// Y at finger down; the drag distance is measured from here, not from the last move.
		/// </summary>
		float mInitialMotionY;
		float mLastMotionY;
		
		View mDragPlot;
		/// <summary>
		/// Top of the plot layout when the drag started; every slide or reset lays the plot out at
		/// this top again.
		/// </summary>
		int mInitialPlotTop;
		int mDragDistance;
		
		bool mIsDraggingPlot;
		
		#endregion
		
		public LayerDetailPageView (Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize (context);
		}

		public LayerDetailPageView (Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize (context);
		}

		/// <summary>
		/// Inflates the page layout into this frame and wires list, history controller and plot
		/// events once per instance. Of these, Unload removes only the history data handler.
		/// </summary>
		void Initialize (Context context)
		{
			D.LogD("LayerDetailPageView - Initialize");
			
			mContext = context;
			mView = LayoutInflater.From (context).Inflate (Resource.Layout.layer_detail_flip_page, this, true);
			
			var nameHeader = (TextView)mView.FindViewById (Resource.Id.LayerDetail_Name_Header);
			nameHeader.Text = LayerStrings.LayerDetail_Lbl_Name;

			var valueHeader = (TextView)mView.FindViewById (Resource.Id.LayerDetail_Value_Header);
			valueHeader.Text = LayerStrings.LayerDetail_Lbl_Value;
			
			mNoPlotDataTextView = (TextView)mView.FindViewById(Resource.Id.LayerDetail_Txt_PlotNoData);
			mNoPlotDataTextView.Text = HistoryStrings.History_NoData_Single_Text;
			
			SetClipChildren(true);
			
			mList = (LayerDetailListView) FindViewById (Resource.Id.LayerDetail_List);
			mList.ChoiceMode = ChoiceMode.Single;
				
			mList.ItemClick += HandleKeyValueItemClick;
			mList.ScrollStateChanged += HandleScrollStateChanged;
			
			mHistoryController = new HistoryController ();
			mHistoryController.OnHistoryData += HandleOnHistoryData;
			
			mPlotView = FindViewById<OxyPlot.Xamarin.Android.PlotView> (Resource.Id.LayerDetail_PlotView);
			mPlotView.OnShowTracker += HandleOnShowTracker;
			mPlotView.OnHideTracker += HandleOnHideTracker;
			mPlotView.OnReleaseTracker += HandleOnReleaseTracker;
			mPlotView.Controller = new MOBPlotController ();
			mPlotView.OnZoomed += HandleOnZoom;

			var mResetZoomButton = FindViewById<ImageButton> (Resource.Id.Reset_Zoom_Button);
			mResetZoomButton.Click += delegate {
				ResetAllAxesZoom();
			};
			mPlotProgressBar = FindViewById<ProgressBar> (Resource.Id.LayerDetail_PlotProgressBar);
			
			var viewConfiguration = ViewConfiguration.Get(Context);
			mTouchSlop = viewConfiguration.ScaledPagingTouchSlop;
		}

		/// <summary>
		/// Reports only at Idle, so the owner gets one position per scroll or fling rather than a
		/// stream of them. Nothing is raised while no one subscribes.
		/// </summary>
		void HandleScrollStateChanged(object sender, AbsListView.ScrollStateChangedEventArgs e)
		{
			if (e.ScrollState == ScrollState.Idle && PageScrollPositionChanged != null)
			{
				var topOffset = 0;
				var firstPosition = GetListViewScrollPosition(mList, out topOffset);
				PageScrollPositionChanged(topOffset, firstPosition);
			}
		}

		/// <summary>
		/// Cancels pending history requests and drops the subscriptions made in InitDetailData, so
		/// a page that is unloaded draws no late results and ignores parent selection changes.
		/// Clearing the plot state makes the next load build a fresh chart.
		/// </summary>
		public void Unload()
		{
			// cancel all requests to the server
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
		/// Binds the page to its parent and row data. The adapter and the list check mark take the
		/// parent's current selection, so the highlighted row and the chart agree from the start.
		/// </summary>
		public void InitDetailData (LayerDetailFragment parent, LayerRowData pageData)
		{
			D.LogD ("HistoryPageView - LoadPlot - " + pageData.LocationFullName);
			
			mParent = parent;
			mParent.OnSelectedKeyValueChanged += HandleOnSelectedKeyValueChanged;
			mPageData = pageData;
			mSelectedKeyValuePosition = parent.SelectedKeyValuePosition;
			
			mAdapter = new LayerDetailListAdapter (base.Context, pageData);
			mAdapter.SelectedItemPosition = mSelectedKeyValuePosition;
			mAdapter.OnEditSetPointTapped += HandleEditSetPoint;
			mList.Adapter = mAdapter;
			
			mList.SetItemChecked(mSelectedKeyValuePosition, true);
			
			// Only the page for the parent's current location bypasses the cache on refresh. The
			// value is captured in a local before the flag is cleared, so the posted LoadPlot
			// still sees it and only one load refreshes.
			var isRefresh = mParent.IsRefreshChart && (mParent.CurrentLocationId == mPageData.LocationId);
			
			// Posted so the load runs on a later pass of the UI message queue instead of inside
			// this call.
			Post(() => 
			{
				LoadPlot(isRefresh);
			});

			if (isRefresh)
				mParent.IsRefreshChart = false;
		}

		/// <summary>
		/// Restores a position produced by GetListViewScrollPosition; the null check covers a list
		/// that is gone by the time the posted work runs.
		/// </summary>
		public void SetScrollPosition (int listTop, int listIndex)
		{
			Post((() =>
			{
				if (mList != null)
				{
					mList.SetSelectionFromTop(listIndex, listTop);
				}
			}));
		}
		
		/// <summary>
		/// Drives one chart load for mSelectedKeyValuePosition. It clears the selection for rows
		/// without history, shows the plot area, and derives the range and cache key. It then draws
		/// from the cache, shows no-data, or starts a server request whose answer comes through
		/// HandleOnHistoryData.
		/// </summary>
		void LoadPlot (bool isRefresh = false)
		{
			// Cancelling first keeps results for a previously selected row from landing after this
			// load has started.
			mHistoryController.CancelGetHistoryRequests ();
			
			HideTracker ();
			if (mSelectedKeyValuePosition == -1)
			{
				mList.SelectedKvPosition = -1;
				HidePlot ();
				return;
			}
			
			var adapter = (mList.Adapter as LayerDetailListAdapter);
			if (adapter == null)
				return;
			
			var cellData = JavaTypeConverter.ToNetObject<LayerCellData> (adapter.GetItem (mSelectedKeyValuePosition));
			
			// Only "Historized" and "None" value types get a chart; for any other type the parent
			// is asked to clear the selection instead.
			if (cellData.KeyInfoValueType != "Historized" && cellData.KeyInfoValueType != "None")
			{
				mParent.SetSelectedKeyValuePosition(-1);
				return;
			}

			((Android.App.Activity)Context).RunOnUiThread(() =>
			{				
				FindViewById<RelativeLayout>(Resource.Id.LayerDetail_PlotLayout).Visibility = ViewStates.Visible;
				
				// In landscape the chart takes the whole page, so list and header are hidden; in
				// portrait the list only marks the charted row.
				if (Resources.Configuration.Orientation == Android.Content.Res.Orientation.Landscape)
				{
					mList.Visibility = ViewStates.Gone;
					FindViewById<LinearLayout>(Resource.Id.LayerDetail_Lyt_Header).Visibility = ViewStates.Gone;
				}
				else
				{
					mList.SelectedKvPosition = mSelectedKeyValuePosition;
				}
			});
			
			BatchesCacheTable currentFeedingDay = mHistoryController.GetCurrentBatch (mPageData.LocationId);
			// Without a current batch, day 0 is used. The history settings and the day number then
			// decide the history mode and the from and to range.
			int dayNo = (currentFeedingDay == null) ? 0 : currentFeedingDay.DayNo;
			HistoryMode historyMode;
			DateTime from;
			DateTime to;
			HistoryController.GetHistoryRangeParams (mHistoryController.Settings, dayNo, out historyMode, out from, out to);
			
			// GraphData is used as the key of the parent's GraphDataCache, so its category, name,
			// location, mode and range together identify one chart.
			var graphData = new GraphData () 
			{
				KeyInfoCategory = cellData.KeyInfoCategory, 
				KeyInfoName = cellData.KeyInfoName,
				LocationId = mPageData.LocationId,
				HistoryMode = historyMode, 
				FromDateTime = from, 
				ToDateTime = to
			};
			
			// A null model forces LoadGraphToModel to build a new one. A cleared mPlotLoaded lets
			// UpdateHistoryLoadProgress show the no-data text if nothing gets drawn.
			mPlotModel = null;
			mPlotLoaded = false;
			((Android.App.Activity)Context).RunOnUiThread (() =>
			{
				mNoPlotDataTextView.Visibility = ViewStates.Gone;
				mPlotView.Visibility = ViewStates.Gone;
				mPlotProgressBar.Visibility = ViewStates.Visible;
				mPlotView.Model = mPlotModel;
			});
			
			// try get data from cache
			var isChartContainsGraph = false;
			// A refresh skips the cache lookup; the server answer then overwrites the entry
			// through SaveGraphDataToCache.
			if (!isRefresh)
				isChartContainsGraph = mParent.GraphDataCache.ContainsKey(graphData);
			if (isChartContainsGraph)
			{
				// Both calls post to the UI queue in this order, so drawing sets mPlotLoaded
				// before the progress update runs and the no-data text stays hidden.
				LoadGraphToModel(mParent.GraphDataCache[graphData]);				
				UpdateHistoryLoadProgress();
				return;
			}

			// request date from server
			if (string.IsNullOrEmpty(cellData.Guid))
			{
				mNoPlotDataTextView.Visibility = ViewStates.Visible;
				mPlotView.Visibility = ViewStates.Gone;
				UpdateHistoryLoadProgress();
				return;
			}

			var param = new HistoryDataParam () 
			{
				Guid = cellData.Guid, 
				HistoryMode = historyMode, 
				HistoryStart = from, 
				HistoryEnd = to,
				LocationId = mPageData.LocationId,
				KeyInfoCategory = cellData.KeyInfoCategory,
				KeyInfoName = cellData.KeyInfoName
			};

			mHistoryController.GetHistoryData(true, param);
		}

		void HidePlot ()
		{
			Post (() => 
			{
				FindViewById<RelativeLayout>(Resource.Id.LayerDetail_PlotLayout).Visibility = ViewStates.Gone;
			});
		}

		/// <summary>
		/// The check mark and adapter highlight are always synced. The chart reloads only when the
		/// position actually changed, so the row already shown is not requested again.
		/// </summary>
		void HandleOnSelectedKeyValueChanged(int position)
		{
			mList.SetItemChecked(position, true);
			mAdapter.SelectedItemPosition = position;
			if (mSelectedKeyValuePosition != position)
			{
				mSelectedKeyValuePosition = position;

				((Android.App.Activity)Context).RunOnUiThread(() =>
				{
					LoadPlot();
				});
			}
		}
		
		/// <summary>
		/// Non-historized rows clear the selection everywhere; otherwise the parent is told, and
		/// its selection event reloads the chart here.
		/// </summary>
		void HandleKeyValueItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			var position = e.Position;
			var adapter = (LayerDetailListAdapter) mList.Adapter;
			
			var cellData = JavaTypeConverter.ToNetObject<LayerCellData> (adapter.GetItem(position));
			if (cellData.KeyInfoValueType != "Historized" && cellData.KeyInfoValueType != "None")
			{
				mParent.SetSelectedKeyValuePosition(-1);
				mList.SetItemChecked(-1, true);
				mAdapter.SelectedItemPosition = -1;
			}
			else
			{
				mParent.SetSelectedKeyValuePosition(position);
			}
			
			// GetChildAt counts visible children, so indexes past them return null and are
			// skipped. Every other visible child loses its highlight, and the tapped view gets it
			// last.
			for (int i = 0; i < adapter.Count; i++)
			{
				View child = mList.GetChildAt (i);
				if (child != null && i != position)
				{
					child.SetBackgroundResource(Resource.Drawable.app_list_selector_no_highlight);
				}
			}
			
			e.View.SetBackgroundResource(Resource.Drawable.app_list_selector_selected);
		}

		/// <summary>
		/// Checks run in order. Without write access, only rows with registrations may continue,
		/// and those open the registration fragment rather than an editor. Read-only rows do
		/// nothing. Every other row opens a set-point input fragment.
		/// </summary>
		void HandleEditSetPoint (View view, BaseAdapter adapter, int position)
		{
			var cellData = JavaTypeConverter.ToNetObject<IKeyValuesCellData>(adapter.GetItem(position));
			if (!SecurityAccessController.HasWriteAccess() && !cellData.HasRegistrations)
			{
				UserAccessDeniedAlert();
				return;
			}
			
			if (cellData.HasRegistrations)
			{
				mParent.OpenRegistrationFragment(cellData.Guid, cellData.KeyInfoDisplayName);
				return;
			}
			
			if (cellData.ReadOnly)
				return;
			
			// The key info is found by matching category and name, and its ValueType decides the
			// editor data type.
			var keyInfo = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<KeyInfosCacheTable>().FirstOrDefault(k => k.Category == cellData.KeyInfoCategory && k.Name == cellData.KeyInfoName);

			var keyValue = new ObjKeyValueData();
			keyValue.Id = cellData.Guid;
			keyValue.ObjId = cellData.Guid;
			keyValue.KeyInfoId = cellData.KeyInfoName;
			keyValue.Display = cellData.Value;
			// The unit symbol is stripped from the shown value, e.g. Value "12.5 °C" with Unit
			// "°C" gives "12.5".
			keyValue.Value = !string.IsNullOrEmpty(cellData.Unit) ? cellData.Value.Replace(cellData.Unit, string.Empty).Trim() : cellData.Value;
			keyValue.Precision = cellData.Precision;
			keyValue.UnitId = cellData.UnitId;
			keyValue.UnitSymbol = cellData.Unit;
			keyValue.Description = cellData.Description;
			keyValue.Icon = cellData.Icon;
			keyValue.Color = cellData.Color;
			if (cellData.HasMinMax)
			{
				keyValue.Min = cellData.Min.ToString();
				keyValue.Max = cellData.Max.ToString();
			}
			
			var dataType = KeyValueDataHelper.GetKeyValueDataType(keyInfo.ValueType);
			mSetPointDataType = dataType;
			
			// A DoubleState value whose text holds "true" or "false" is handled as Bool.
			// keyInfo.ValueType is rewritten too, so the fragment built from keyInfo sees Bool as
			// well.
			if (dataType == ValueDataType.DoubleState)
			{
				if (keyValue.Value.Contains("false") || keyValue.Value.Contains("true"))
				{
					keyInfo.ValueType = ValueDataType.Bool.ToString();
					mSetPointDataType = ValueDataType.Bool;
				}
			}
			
			// Kept for OnSaveClicked, which sends its id, unit and precision with the new value.
			mEditKeyValue = keyValue;
			var savedEventListenerId = FragmentsEventManager.Instance.RegisterTargetListener(this);
			string parentMenuId = string.Empty;
			string parentObjectId = string.Empty;
			var inputFragment = new KeyValueSetPointHelper(false).GetSetPointFragment(parentMenuId, mPageData.LocationId, parentObjectId, keyInfo, keyValue, savedEventListenerId, null);
			if (inputFragment == null)
				return;
			
			mCurrentSetPointValue = keyValue.Value;
			// Read-only rows returned earlier, so this is always "false" at this point.
			mCurrentSetPointReadOnly = cellData.ReadOnly.ToString ().ToLower ();

			// An already saved id is registered again for this view and reused; otherwise a new
			// one is registered and stored. Later edits from this page therefore share one id.
			if (SavedEventListenerId > 0)
			{
				FragmentsEventManager.Instance.RegisterTargetListener(SavedEventListenerId, this);
				inputFragment.SavedEventListenerId = SavedEventListenerId;
			}
			else
			{
				inputFragment.SavedEventListenerId = FragmentsEventManager.Instance.RegisterTargetListener(this);
				SavedEventListenerId = inputFragment.SavedEventListenerId;
			}

			AppState.Instance.CurrentActivity.SwitchContent(inputFragment, BaseSlidingActivity.EChangeFragmentType.eKeep);
		}
	
		/// <summary>
		/// Shows a posted error alert naming the app variant; confirming it pops the back stack.
		/// </summary>
		void UserAccessDeniedAlert ()
		{
			Post(() => 
			{
				EventHandler<DialogClickEventArgs> cellClick = (ss, ee) => 
				{
					AppState.Instance.CurrentActivity.PopBackStack();
				};

				var appName = CoreManager.Instance.IsMELVORIOPoultryApp() ? Strings.MELVORIO_AppName : Strings.BD_AppName;
				var message =  string.Format(Strings.Error_SetDataNoPermission, appName);
						
				AppState.Instance.CurrentActivity.CreateAndShowAlert(Strings.App_Dialog_Error_Title, message, Strings.App_Dialog_Ok, cellClick, null, null, null, null);
			});
		}

		/// <summary>
		/// Called by the input fragment on save. It sends the new display and value with the stored
		/// id, unit, precision, read-only text and data type. The back stack is popped at once
		/// without waiting; the parent reloads its layer data when the save reports back.
		/// </summary>
		public void OnSaveClicked(object sender, BaseInputFragment.SetpointEventArgs e)
		{
			var keyValuesController = new KeyValuesController();
			keyValuesController.OnSaveKeyValuesActual += KeyValuesController_OnSaveKeyValuesActual;
			keyValuesController.SetKeyValuesActual(new KeyValuesActualData
			{
				Id = mEditKeyValue.Id, Display = e.NewDisplayValue, Value = e.NewValue, Unit = mEditKeyValue.UnitId,
				Precision = mEditKeyValue.Precision, ReadOnly = mCurrentSetPointReadOnly, ValueDataType = mSetPointDataType
			});
			mParent.ParentActivity.PopBackStack();
		}

		/// <summary>
		/// Reloads the layer data through the parent after the save completes.
		/// </summary>
		void KeyValuesController_OnSaveKeyValuesActual(object sender, KeyValuesActualEventArgs e)
		{
			mParent.ManualLoadLayerData();
			this.Invalidate();
		}
		
		#region IBaseInputListener implementation

		/// <summary>
		/// Results for other locations are dropped. A success with history is cached and drawn; a
		/// cancellation changes nothing on screen. A failure shows the alert, then hides the
		/// progress bar.
		/// </summary>
		void HandleOnHistoryData (object obj, HistoryEventArgs args)
		{
			if (!HistoryDataIsForThis (args))
				return;

			switch (args.State)
			{
				case ResultState.Succeeded:
					// With no history nothing is drawn and mPlotLoaded stays false, so the
					// progress update shows the no-data text.
					if (args.HasHistory)
					{
						SaveGraphDataToCache(args.GraphData);
						LoadGraphToModel (args.GraphData);
					}

					UpdateHistoryLoadProgress();
				break;

				case ResultState.Canceled:
					return;

				case ResultState.Failed:
					ShowFailMessageNoHistoryData();
					UpdateHistoryLoadProgress ();
				break;
			}
		}

		/// <summary>
		/// Hands the hit and plot area to the tracker overlay. Disallowing intercept stops this
		/// view's own drag handling and its parents from taking the gesture while the tracker is
		/// shown; HandleOnReleaseTracker allows it again.
		/// </summary>
		void HandleOnShowTracker (object sender, TrackerHitResult tracker)
		{
			Post (() => 
          	{
				var model = (sender as OxyPlot.Xamarin.Android.PlotView).Model;
				if (model != null)
				{
					var plotTracker = FindViewById<PlotTracker>(Resource.Id.LayerDetail_PlotTracker);
					plotTracker.PlotArea = model.PlotArea;
					plotTracker.TrackerHitResult = tracker;
					RequestDisallowInterceptTouchEvent(true);
				}
			});
		}

		void HandleOnHideTracker()
		{
			HideTracker();
		}

		void HideTracker()
		{
			Post(() =>
			{
				var plotTracker = FindViewById<PlotTracker>(Resource.Id.LayerDetail_PlotTracker);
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

		/// <summary>
		/// The reset button is shown only while the chart is zoomed.
		/// </summary>
		void HandleOnZoom(bool isZoomed)
		{
			Post (() => 
			{
				ShowResetZoomButton(isZoomed);
			});
		}

		/// <summary>
		/// Resets every axis, redraws the chart and hides the reset button.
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

		/// <summary>
		/// The graph is stored under itself, so a later LoadPlot building an equal key finds it.
		/// </summary>
		void SaveGraphDataToCache(GraphData graphData)
		{
			mParent.GraphDataCache[graphData] = graphData;
		}
		
		/// <summary>
		/// A model is built only when none exists. LoadPlot nulls it before each load, so each load
		/// builds one. Orientation is passed to the helper so the model matches the current layout.
		/// </summary>
		void LoadGraphToModel (GraphData graphData)
		{
			Post (() => 
			{
				if (mPlotModel == null)
				{
					var orientation = Resources.Configuration.Orientation;
					mPlotModel = PlotModelHelper.GeneratePlotModel(graphData, graphData.HistoryMode, orientation, graphData.FromDateTime, graphData.ToDateTime);
				}
				
				mPlotView.Model = mPlotModel;
				mPlotView.Visibility = ViewStates.Visible;
				mPlotView.InvalidatePlot (true);
				mPlotProgressBar.Visibility = ViewStates.Gone;
				mPlotLoaded = true;
			});
		}

		void LoadEmptyGraphToModel()
		{
			Post (() => 
			{
				mPlotView.Model = new PlotModel();
				
				mPlotView.Visibility = ViewStates.Visible;
				mPlotView.InvalidatePlot (true);
				mPlotProgressBar.Visibility = ViewStates.Gone;
				mPlotLoaded = true;
			});
		}

		/// <summary>
		/// Queued after any drawing posted for the same load. It shows the no-data text only if
		/// nothing was drawn, and always hides the progress bar.
		/// </summary>
		void UpdateHistoryLoadProgress ()
		{
			Post (() => 
			{
				if (!mPlotLoaded)
				{
					FindViewById<TextView>(Resource.Id.LayerDetail_Txt_PlotNoData).Visibility = ViewStates.Visible;
				}
				FindViewById<ProgressBar>(Resource.Id.LayerDetail_PlotProgressBar).Visibility = ViewStates.Gone;
			});
		}

		/// <summary>
		/// Shows at most one failure alert at a time.
		/// </summary>
		void ShowFailMessageNoHistoryData ()
		{
			if (!mIsMsgBoxShowed)
			{
				mIsMsgBoxShowed = true;
				Post (() =>
				{
					EventHandler<DialogClickEventArgs> cellClick = (ss, ee) => 
					{
						// The flag is cleared only from the OK handler while a parent activity
						// exists.
						if (mParent.ParentActivity != null)
						{
							mParent.ParentActivity.PopBackStack ();
							mIsMsgBoxShowed = false;
						}
					};

					if (mParent.ParentActivity != null)
						mParent.ParentActivity.CreateAndShowAlert (Strings.App_Dialog_Error_Title, LayerStrings.Layer_UnableToConnect_Text, Strings.App_Dialog_Ok, cellClick);
				});
			}
		}

		/// <summary>
		/// Results are matched by location only; a page without row data rejects every result.
		/// </summary>
		bool HistoryDataIsForThis (HistoryEventArgs args)
		{
			if (mPageData == null)
				return false;

			return (args.GraphData.LocationId == mPageData.LocationId);
		}
		#endregion

		/// <summary>
		/// Returns the first visible position and the first child's top, which is negative when
		/// partly scrolled off. Example: item 3 on top, 20 px hidden, gives 3 and topOffset -20; a
		/// null list gives -1 and -1, and a list without children gives offset 0.
		/// </summary>
		static int GetListViewScrollPosition(ListView listview, out int topOffset)
		{
			topOffset = -1;
			if (listview == null)
				return -1;

			int scrollPosition = listview.FirstVisiblePosition;
			View firstView = listview.GetChildAt(0);
			topOffset = (firstView == null) ? 0 : firstView.Top;
			return scrollPosition;
		}

		#region Handle DragEvent
		
		/// <summary>
		/// Intercepts only in landscape with a selected row, so portrait gestures always reach the
		/// list. Down records the start. A vertical move past the slop toward a row that exists
		/// starts a chart drag, and from then on this view consumes the gesture.
		/// </summary>
		public override bool OnInterceptTouchEvent(MotionEvent ev)
		{
			if (Resources.Configuration.Orientation != Android.Content.Res.Orientation.Landscape
				|| mSelectedKeyValuePosition == -1)
			{
				mIsBeingDragged = false;
				mActivePointerId = INVALID_POINTER;
				return false;
			}

			try
			{
				MotionEventActions action = ev.Action;
				if ((action == MotionEventActions.Cancel) || (action == MotionEventActions.Up))
				{
					mIsBeingDragged = false;
					mActivePointerId = INVALID_POINTER;
					return false;
				}

				// Once a drag is recognised, every later event except Down is taken from the
				// children.
				if (action != MotionEventActions.Down && mIsBeingDragged)
					return true;

				switch (action)
				{
				case MotionEventActions.Move:
					int activePointerId = mActivePointerId;
					if (activePointerId == INVALID_POINTER)
						break;

					// FindPointerIndex gives -1 for a lost pointer, and GetX or GetY then throws
					// IllegalArgumentException, which is caught and logged below.
					int pointerIndex = ev.FindPointerIndex(activePointerId);
					float x = ev.GetX(pointerIndex);
					float dx = x - this.mLastMotionX;
					float xDiff = (float) Java.Lang.Math.Abs(dx);
					
					float y = ev.GetY(pointerIndex);
					float dy = y - this.mLastMotionY;
					float yDiff = (float) Java.Lang.Math.Abs(dy);
					
					// Example: with slop 16, a move of 40 up and 10 sideways gives yDiff 40, which
					// is above 16 and above 10. dy is negative, so the next historized row is
					// chosen.
					if (yDiff > mTouchSlop && yDiff > xDiff && !mIsDraggingPlot)
					{
						int nextPosition = mAdapter.GetNextHistoricalItemPosition(mSelectedKeyValuePosition);
						int prevPosition = mAdapter.GetPrevHistoricalItemPosition(mSelectedKeyValuePosition);
						
						if (dy < 0 && nextPosition != -1)
						{
							mNewSelectedKeyValuePosition = nextPosition;
							mIsBeingDragged = true;
							mLastMotionY = y;
							
							StartDragPlot();
						}
						else if (dy > 0 && prevPosition != -1)
						{
							mNewSelectedKeyValuePosition = prevPosition;
							mIsBeingDragged = true;
							mLastMotionY = y;
							
							StartDragPlot();
						}
						else
						{
							mIsBeingDragged = false;
						}
					}
					else if (xDiff > mTouchSlop)
					{
						mIsBeingDragged = false;
					}
					break;
				case MotionEventActions.Down:
					
					// A Down while a captured plot is still sliding does not restart tracking.
					if (!mIsDraggingPlot)
					{
						mLastMotionY = mInitialMotionY = ev.GetY();
						mLastMotionX = ev.GetX();
						mActivePointerId = ev.GetPointerId(0);
						mIsBeingDragged = false;	
					}
					break;
				}
			}
			catch (Java.Lang.IllegalArgumentException e)
			{
				D.LogD("Layer IllegalArgumentException " + e.Message);
			}
			
			return mIsBeingDragged;
		}
		
		/// <summary>
		/// Handles the drag once intercepted or started here; outside landscape the base handling
		/// applies. Move can still start a drag, then moves the plot by the distance from the
		/// initial Y. Every other action ends the drag, and the event is always reported as
		/// consumed.
		/// </summary>
		public override bool OnTouchEvent(MotionEvent ev)
		{
			try
			{
				if (Resources.Configuration.Orientation != Android.Content.Res.Orientation.Landscape)
				{
					return base.OnTouchEvent(ev);
				}

				MotionEventActions action = ev.Action;
				var y = (int)ev.GetY();

				switch (action)
				{
				case MotionEventActions.Move:
					int nextPosition = mAdapter.GetNextHistoricalItemPosition(mSelectedKeyValuePosition);
					int prevPosition = mAdapter.GetPrevHistoricalItemPosition(mSelectedKeyValuePosition);
						
					if (!mIsBeingDragged && !mIsDraggingPlot)
					{
						// With a lost pointer the event is consumed and nothing else happens.
						int pointerIndex = ev.FindPointerIndex(mActivePointerId);
						if (pointerIndex == -1)
						{							
							return true;
						}
						
						float x = ev.GetX(pointerIndex);
						float dx = x - mLastMotionX;
						float xDiff = (float) Java.Lang.Math.Abs(dx);
						
						float dy = ev.GetY(pointerIndex);
						float diff = dy - mLastMotionY;
						float yDiff = (float) Java.Lang.Math.Abs(diff);

						if (yDiff > mTouchSlop && yDiff > xDiff)
						{							
							if (diff < 0 && nextPosition != -1)
							{
								mNewSelectedKeyValuePosition = nextPosition;
								mIsBeingDragged = true;
								mLastMotionY = y;
								
								StartDragPlot();
							}
							else if (diff > 0 && prevPosition != -1)
							{
								mNewSelectedKeyValuePosition = prevPosition;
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
					
					if(mIsBeingDragged)
					{
						// Example: Down at y 400 and a move to y 250 gives -150, so the plot is
						// laid out 150 px higher.
						mDragDistance = (int) (y - mInitialMotionY);
						
						// The distance is zeroed in a direction that has no row to switch to, so
						// the plot stays put there.
						if (mDragDistance < 0 && nextPosition == -1)
							mDragDistance = 0;
						else if (mDragDistance > 0 && prevPosition == -1)
							mDragDistance = 0;
						
						DragPlot(mDragDistance);
					}
						
					break;
				case MotionEventActions.Up:
				case MotionEventActions.Cancel:
				// StopDragPlot runs before the flag is cleared, because it only finishes a slide
				// while mIsBeingDragged is true.
				default:
					StopDragPlot();
					mIsBeingDragged = false;
					break;
				}
			}
			catch (Java.Lang.IllegalArgumentException e)
			{
				D.LogD("Layer IllegalArgumentException " + e.Message);
			}
			
			return true;
		}

		/// <summary>
		/// Moves the plot by laying it out again rather than by translation, so its real bounds
		/// shift until ResetPlotPosition restores them.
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
		/// Captures the plot layout and its top. Without the layout no drag is captured.
		/// </summary>
		void StartDragPlot()
		{
			StopDragPlot();

			View plotLayout = FindViewById<RelativeLayout>(Resource.Id.LayerDetail_PlotLayout);
			if (plotLayout == null)
				return;

			mDragPlot = plotLayout;
			mInitialPlotTop = plotLayout.Top;
			mIsDraggingPlot = true;
		}

		void StopDragPlot()
		{
			if (mDragPlot != null && mIsBeingDragged)
			{
				// The threshold is 30% of the plot height. Example: with a height of 500 it is
				// 150, so -200 slides up while -100 snaps back.
				bool isOverHalf = System.Math.Abs(mDragDistance) > mDragPlot.Height * 0.3;
				bool isUp = mDragDistance < 0;
				bool isDown = mDragDistance > 0;

				if (isOverHalf)
				{
					if (isUp)
					{
						ContinueSlideUp();
					}
					else if(isDown)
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
		/// The plot leaves upward and the next row's chart enters from below. Example: height 500
		/// and distance -200 translate a further -300, a total of the full height. On the end of
		/// the first animation the selection switches, the plot is laid back at its top, and it
		/// enters from 500 below.
		/// </summary>
		void ContinueSlideUp()
		{
			var enterFromValueTopAnimation = new TranslateAnimation(0, 0, 0, -(mDragPlot.Height + mDragDistance));
			enterFromValueTopAnimation.Duration = 200;
			enterFromValueTopAnimation.FillAfter = true;
			
			var enterFromBottomAnimation = new TranslateAnimation(0, 0, mDragPlot.Height, 0);
			enterFromBottomAnimation.Duration = 200;
			enterFromBottomAnimation.FillAfter = true;

			enterFromValueTopAnimation.AnimationEnd += (object sender, Animation.AnimationEndEventArgs e) => 
			{
				// The selection changes while the plot is off screen, so the parent's selection
				// event can reload the chart before it slides back in.
				mParent.SetSelectedKeyValuePosition(mNewSelectedKeyValuePosition);
				mDragPlot.Layout(mDragPlot.Left, mInitialPlotTop, mDragPlot.Right, mInitialPlotTop + mDragPlot.Height);
				mDragPlot.StartAnimation(enterFromBottomAnimation);
			};

			mDragPlot.StartAnimation(enterFromValueTopAnimation);
			
			// Attached after the first animation starts, but still in time, because this animation
			// only starts from the first one's end handler.
			enterFromBottomAnimation.AnimationEnd += (object sender, Animation.AnimationEndEventArgs e) =>
			{
				mDragPlot.ClearAnimation();
				ResetPlotPosition();
			};
		}
		
		void ContinueSlideDown()
		{
			// Mirror of ContinueSlideUp. Example: height 500 and distance 200 translate a further
			// 300 down, and the previous row's chart then enters from 500 above.
			var enterFromValueTopAnimation = new TranslateAnimation(0, 0, 0, mDragPlot.Height - mDragDistance);
			enterFromValueTopAnimation.Duration = 200;
			enterFromValueTopAnimation.FillAfter = true;
			
			var enterFromTopAnimation = new TranslateAnimation(0, 0, -mDragPlot.Height, 0);
			enterFromTopAnimation.Duration = 200;
			enterFromTopAnimation.FillAfter = true;

			enterFromValueTopAnimation.AnimationEnd += (object sender, Animation.AnimationEndEventArgs e) => 
			{
				mParent.SetSelectedKeyValuePosition(mNewSelectedKeyValuePosition);
				mDragPlot.Layout(mDragPlot.Left, mInitialPlotTop, mDragPlot.Right, mInitialPlotTop + mDragPlot.Height);
				mDragPlot.StartAnimation(enterFromTopAnimation);
			};

			mDragPlot.StartAnimation(enterFromValueTopAnimation);
			
			enterFromTopAnimation.AnimationEnd += (object sender, Animation.AnimationEndEventArgs e) =>
			{
				mDragPlot.ClearAnimation();
				ResetPlotPosition();
			};
		}

		/// <summary>
		/// Lays the plot out at its original top and clears the captured view, the pending row and
		/// mIsDraggingPlot, so the next Down can start tracking again.
		/// </summary>
		void ResetPlotPosition()
		{
			mDragPlot.Layout(mDragPlot.Left, mInitialPlotTop, mDragPlot.Right, mInitialPlotTop + mDragPlot.Height);
			
			// reset
			mDragPlot = null;
			mNewSelectedKeyValuePosition = -1;
			mIsDraggingPlot = false;
		}
		
		#endregion
	}
}
