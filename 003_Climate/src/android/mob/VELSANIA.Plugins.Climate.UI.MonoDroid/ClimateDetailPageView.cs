/*
 * Shows one climate location's key values as a list and, for the selected historized key value, a
 * history plot, inside a page driven by a ClimateDetailFragment parent. InitDetailData binds the
 * page data and the parent's selection, then posts LoadPlot. LoadPlot draws from the parent's
 * GraphDataCache, shows a no-data text, or asks HistoryController for history, and
 * HandleOnHistoryData caches and draws the reply. List taps and landscape vertical drags change
 * the selection only through mParent.SetSelectedKeyValuePosition, and the parent's
 * OnSelectedKeyValueChanged event is what reloads the plot. Tapping a set point opens an editor
 * fragment, whose save comes back through OnSaveClicked.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Android.Content;
using Android.Util;
using Android.Widget;
using Android.OS;
using Android.Views;
using Android.Content.Res;

using VELSANIA.Core;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.UI;
using VELSANIA.UI.Main;
using VELSANIA.UI.Common.Controls;
using android.slidingmenu.lib;
using Common.Data;
using Common.Util;
using VELSANIA.Plugins.Climate.Core.Model;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;

using OxyPlot;
using OxyPlot.Xamarin.Android;
using VELSANIA.UI.RichObject.Detail;
using VELSANIA.UI.Common;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.Main.Security.Controller;
using VELSANIA.Plugins.Climate.Core.Resources.Strings;
using VELSANIA.Plugins.History.Core.Model;
using VELSANIA.Plugins.History.UI;
using VELSANIA.Plugins.History.Core.Resources.Strings;
using VELSANIA.Plugins.History.Core.Controller;

using Orientation = Android.Content.Res.Orientation;

namespace VELSANIA.Plugins.Climate.UI
{
    /// <summary>
    /// Implements IBaseInputListener so a set-point fragment can report a save back to this page
    /// through OnSaveClicked; the page registers itself with FragmentsEventManager to receive it.
    /// </summary>
    public class ClimateDetailPageView : FrameLayout, BaseInputFragment.IBaseInputListener
    {
        /// <summary>
        /// Set true once a plot model is bound and shown; UpdateHistoryLoadProgress reads it to
        /// decide whether to show the no-data text, and LoadPlot and Unload reset it.
        /// </summary>
        private bool mPlotLoaded;
        /// <summary>
        /// Keeps failed history replies from stacking more than one alert; it is cleared in the
        /// alert's OK handler.
        /// </summary>
        private bool mIsMsgBoxShowed;
        
        private View mView;
        private Context mContext;

        /// <summary>
        /// Holds the shared selection, graph cache and navigation. It is set by InitDetailData, so
        /// handlers that use it need that call to have run first.
        /// </summary>
        private ClimateDetailFragment mParent;
        private ClimateRowData mPageData;

        private ClimateDetailListView mList;
        private PlotView mPlotView;
        private ProgressBar mPlotProgressBar;
        private ClimateDetailListAdapter mAdapter;

        /// <summary>
        /// Key value being edited, captured in HandleEditSetPoint and read back in OnSaveClicked to
        /// build the save request.
        /// </summary>
        private ObjKeyValueData mEditKeyValue;

        private HistoryController mHistoryController;

        private PlotModel mPlotModel;

        private TextView mNoPlotDataTextView;

        /// <summary>
        /// Index of the key value whose plot is shown; -1 means none, which hides the plot and
        /// turns off landscape dragging.
        /// </summary>
        private int mSelectedKeyValuePosition;
        /// <summary>
        /// Target index chosen when a landscape drag starts; it is sent to the parent when a slide
        /// animation finishes, and ResetPlotPosition sets it back to -1.
        /// </summary>
        private int mNewSelectedKeyValuePosition = -1;

        /// <summary>
        /// Minimum travel, in pixels, before a move counts as a drag in either touch handler.
        /// </summary>
        private int mTouchSlop;

        /// <summary>
        /// These three values are captured when the set-point editor opens, so OnSaveClicked can
        /// send the same data type and read-only flag along with the new value.
        /// </summary>
        private ValueDataType mSetPointDataType;
        private string mCurrentSetPointValue;
        private string mCurrentSetPointReadOnly;

        #region Portrait Pager Fields
        /// <summary>
        /// Sentinel meaning no pointer is tracked; it also equals the -1 that FindPointerIndex
        /// returns for an unknown pointer.
        /// </summary>
        private const int INVALID_POINTER = -1;

        private int mActivePointerId = INVALID_POINTER;
        private bool mIsBeingDragged;
        /// <summary>
        /// Touch coordinates from the Down event. mLastMotionY moves to the point where a drag
        /// starts, while mInitialMotionY stays fixed and the drag distance is measured from it.
        /// </summary>
        private float mLastMotionX;
        private float mInitialMotionY;
        private float mLastMotionY;
        #endregion

        #region Landscape Pager Fields
        /// <summary>
        /// Plot container being moved by a drag; null when no drag is held.
        /// </summary>
        private View mDragPlot;

        /// <summary>
        /// Top of the plot container when the drag began, used as the rest position to restore.
        /// </summary>
        private int mInitialPlotTop;
        /// <summary>
        /// Vertical offset of the current drag from the Down point, clamped to 0 in a direction
        /// with no neighbouring historized item.
        /// </summary>
        private int mDragDistance;

        /// <summary>
        /// True from StartDragPlot until ResetPlotPosition, so it stays set through the slide
        /// animations and blocks a new drag or a new Down point meanwhile.
        /// </summary>
        private bool mIsDraggingPlot;
        #endregion

        /// <summary>
        /// Listener id shared with set-point fragments; once it is positive, later edits reuse it
        /// so the page is registered under the same id.
        /// </summary>
        public int SavedEventListenerId { get; set; }

        /// <summary>
        /// Constructor for layout inflation; all setup is done in Initialize, which both
        /// constructors call.
        /// </summary>
        public ClimateDetailPageView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize(context);
        }

        public ClimateDetailPageView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        #region Initialization

        /// <summary>
        /// Inflates the page layout into this view, sets the column header and no-data texts, and
        /// wires the list, history and plot events.
        /// </summary>
        private void Initialize(Android.Content.Context context)
        {
            D.LogD("ClimatePageView - Initialize");

            mContext = context;
            // Passing this as root with attach true adds the inflated layout as a child of this
            // FrameLayout, so FindViewById on this view or on mView finds the same widgets.
            mView = LayoutInflater.From(context).Inflate(Resource.Layout.climate_detail_flip_page, this, true);

            var nameHeader = (TextView)mView.FindViewById(Resource.Id.ClimateDetail_Name_Header);
            nameHeader.Text = ClimateStrings.ClimateDetail_Lbl_Name;

            var valueHeader = (TextView)mView.FindViewById(Resource.Id.ClimateDetail_Value_Header);
            valueHeader.Text = ClimateStrings.ClimateDetail_Lbl_Value;

            mNoPlotDataTextView = (TextView)mView.FindViewById(Resource.Id.ClimateDetail_Txt_PlotNoData);
            mNoPlotDataTextView.Text = HistoryStrings.History_NoData_Single_Text;

            // Set ClipChildren needed to draw layout outside the viewable area.
            SetClipChildren(true);
            // Portrait List
            mList = (ClimateDetailListView)base.FindViewById(Resource.Id.ClimateDetail_List);
            // Single choice lets SetItemChecked mark exactly one key value row as selected.
            mList.ChoiceMode = ChoiceMode.Single;
            mList.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(HandleKeyValueItemClick);
            // The scroll position is reported only once scrolling settles; see
            // HandleScrollStateChanged.
            mList.ScrollStateChanged += HandleScrollStateChanged;

            // Each page owns its own history controller. Replies are still filtered by location in
            // HistoryDataIsForThis before they are used.
            mHistoryController = new HistoryController();
            mHistoryController.OnHistoryData += HandleOnHistoryData;

            // Landscape Plot
            mPlotView = base.FindViewById<OxyPlot.Xamarin.Android.PlotView>(Resource.Id.ClimateDetail_PlotView);
            // Tracker events drive the PlotTracker overlay and the touch interception by
            // ancestors; see HandleOnShowTracker and HandleOnReleaseTracker.
            mPlotView.OnShowTracker += HandleOnShowTracker;
            mPlotView.OnHideTracker += HandleOnHideTracker;
            mPlotView.OnReleaseTracker += HandleOnReleaseTracker;
            mPlotView.Controller = new MOBPlotController();
            // Zoom changes only toggle the reset-zoom button.
            mPlotView.OnZoomed += HandleOnZoom;

            var btnResetZoom = base.FindViewById<ImageButton>(Resource.Id.Reset_Zoom_Button);
            btnResetZoom.Click += (sender, e) =>
            {
                ResetAllAxesZoom();
            };

            mPlotProgressBar = base.FindViewById<ProgressBar>(Resource.Id.ClimateDetail_PlotProgressBar);

            var viewConfiguration = ViewConfiguration.Get(this.Context);
            // The platform's density-scaled paging slop is the threshold both touch handlers
            // compare against.
            mTouchSlop = viewConfiguration.ScaledPagingTouchSlop;
        }

        /// <summary>
        /// When the list comes to rest, reports the top offset and the first visible index to
        /// PageScrollPositionChanged listeners, if there are any.
        /// </summary>
        void HandleScrollStateChanged(object sender, AbsListView.ScrollStateChangedEventArgs e)
        {
            if (e.ScrollState == ScrollState.Idle && PageScrollPositionChanged != null)
            {
                int top = 0;
                int scrollPosition = GetListViewScrollPosition(mList, out top);
                PageScrollPositionChanged(top, scrollPosition);
            }
        }

        /// <summary>
        /// Cancels pending history requests and detaches the handlers added on the history
        /// controller, the adapter and the parent. It also drops the plot model, so a later load
        /// regenerates it.
        /// </summary>
        public void Unload()
        {
            // Unsubscribe from events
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
        /// Binds the page to its parent and row data: subscribes to selection changes, builds the
        /// adapter with the parent's current selection, checks that row, then schedules the plot
        /// load.
        /// </summary>
        public void InitDetailData(ClimateDetailFragment parent, ClimateRowData pageData)
        {
            D.LogD("HistoryPageView - LoadPlot - " + pageData.LocationFullName);

            mParent = parent;
            mParent.OnSelectedKeyValueChanged += HandleOnSelectedKeyValueChanged;

            mPageData = pageData;

            mSelectedKeyValuePosition = parent.SelectedKeyValuePosition;

            mAdapter = new ClimateDetailListAdapter(Context, pageData);
            mAdapter.SelectedItemPosition = mSelectedKeyValuePosition;
            mAdapter.OnEditSetPointTapped += HandleEditSetPoint;

            mList.Adapter = mAdapter;
            mList.SetItemChecked(mSelectedKeyValuePosition, true);
            
            // Only the page for the parent's current location bypasses the cache. The flag is
            // cleared right away so pages bound later use cached graphs, but the posted LoadPlot
            // still receives the true value captured here.
            bool isRefresh = (mParent.IsRefreshChart && (mParent.CurrentLocationId == mPageData.LocationId));
            // Load the plot after a UI cycle so that it can measure it's layout.
            Post(() =>
                {
                    LoadPlot(isRefresh);                    
                });

            if (isRefresh)
            {
                mParent.IsRefreshChart = false;   
            }
        }

        #endregion

        /// <summary>
        /// Posted to the UI queue so it runs after pending layout work; the arguments follow the
        /// order of PageScrollPositionChanged (top offset, then index).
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
        /// Cancels any outstanding history request, then takes one of three paths. With no
        /// selection it hides the plot. A key value that cannot be plotted clears the parent's
        /// selection. Otherwise it shows the plot area with a progress bar and fills it from the
        /// cache, with the no-data text, or by a new history request. isRefresh skips the cache.
        /// </summary>
        private void LoadPlot(bool isRefresh = false)
        {   
            // HistoryDataIsForThis checks only the location, so an older request for another key
            // value of the same location is cancelled before a new one starts.
            mHistoryController.CancelGetHistoryRequests();

            // Clears any tracker still shown for the previous key value.
            HideTracker();

            // User pressed info view
            if (mSelectedKeyValuePosition == -1)
            {
                // Clear KeyValue
                mList.SelectedKvPosition = -1;

                // Hide the plot view
                HidePlot();
                return;
            }

            ClimateDetailListAdapter adapter = (ClimateDetailListAdapter)mList.Adapter;

            if (adapter == null)
            {
                return;
            }

            // Only Historized and None value types have plots. Any other type clears the parent's
            // selection instead of plotting.
            ClimateCellData cellData = JavaTypeConverter.ToNetObject<ClimateCellData>(adapter.GetItem(mSelectedKeyValuePosition));
            if (cellData.KeyInfoValueType != "Historized" && cellData.KeyInfoValueType != "None")
            {
                mParent.SetSelectedKeyValuePosition(-1);
                return;
            }

            // Show the plot view
            ((Android.App.Activity)Context).RunOnUiThread(() =>
                {
                    var plotLayout = base.FindViewById<RelativeLayout>(Resource.Id.ClimateDetail_PlotLayout);
                    plotLayout.Visibility = ViewStates.Visible;
                    // In landscape the plot fills the page, so the list and its header row are
                    // hidden. In portrait the list only marks the selected row.
                    if (Resources.Configuration.Orientation == Orientation.Landscape)
                    {
                        mList.Visibility = ViewStates.Gone;

                        var txtKVHeaders = base.FindViewById<LinearLayout>(Resource.Id.ClimateDetail_Lyt_Header);
                        txtKVHeaders.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        mList.SelectedKvPosition = mSelectedKeyValuePosition;
                    }
                });

            HistoryMode historyMode;
            DateTime fromDateTime, toDateTime;
            // The history range depends on the location's current batch day number, or 0 when
            // there is no batch; GetHistoryRangeParams turns settings and day into the mode and
            // the from/to times.
            BatchesCacheTable currentBatch = mHistoryController.GetCurrentBatch(mPageData.LocationId);
            int dayNo = (currentBatch == null) ? 0 : currentBatch.DayNo;
            HistoryController.GetHistoryRangeParams(mHistoryController.Settings, dayNo, out historyMode, out fromDateTime, out toDateTime);

            // Same fields as a reply's GraphData, so it is used as the cache key for this key
            // value and range.
            GraphData graphDataParams = new GraphData()
            {
                KeyInfoCategory = cellData.KeyInfoCategory,
                KeyInfoName = cellData.KeyInfoName,
                LocationId = mPageData.LocationId,
                HistoryMode = historyMode,
                FromDateTime = fromDateTime,
                ToDateTime = toDateTime
            };
            
            // Ensure that we do not have a loaded plot.
            mPlotModel = null;
            // LoadGraphToModel reuses any existing model, so clearing it here makes the new data
            // produce a new model.
            mPlotLoaded = false;

            // Hide the text view and plot view until we know what it looks like.
            ((Android.App.Activity)mContext).RunOnUiThread(() =>
                {
                    mNoPlotDataTextView.Visibility = ViewStates.Gone;
                    mPlotView.Visibility = ViewStates.Gone;
                    mPlotProgressBar.Visibility = ViewStates.Visible;
                    mPlotView.Model = mPlotModel;
                });

            // Try hard to find it in the cache
            bool dataContainsKey = false;
            if (!isRefresh)
            {               
                // Skipped on refresh, so a key value with a guid always goes to the server in that
                // case.
                dataContainsKey = mParent.GraphDataCache.ContainsKey(graphDataParams);
            }
            // Loading item from Cache
            if (dataContainsKey)
            {
                // LoadGraphToModel and UpdateHistoryLoadProgress both post their work in this
                // order, so the plot is marked loaded before the progress update checks it, and
                // the no-data text stays hidden.
                LoadGraphToModel(mParent.GraphDataCache[graphDataParams]);
                UpdateHistoryLoadProgress();
            }
            else if (String.IsNullOrEmpty(cellData.Guid))
            {
                // Cache miss - Keyvalue has no guid, so there is no history to request.
                mNoPlotDataTextView.Visibility = ViewStates.Visible;
                mPlotView.Visibility = ViewStates.Gone;

                // mPlotLoaded is still false here, so the posted progress update also shows the
                // no-data text and hides the spinner.
                UpdateHistoryLoadProgress();
            }
            else
            {
                // Cache miss - Request history from server.
                HistoryDataParam historyDataParams = new HistoryDataParam()
                {
                    Guid = cellData.Guid,
                    HistoryMode = historyMode,
                    HistoryStart = fromDateTime,
                    HistoryEnd = toDateTime,
                    LocationId = mPageData.LocationId,
                    KeyInfoCategory = cellData.KeyInfoCategory,
                    KeyInfoName = cellData.KeyInfoName
                };
                // The reply arrives through HandleOnHistoryData.
                mHistoryController.GetHistoryData(true, historyDataParams);
            }
        }

        /// <summary>
        /// Hides the whole plot container; used when no key value is selected.
        /// </summary>
        private void HidePlot()
        {
            Post(() =>
            {
                var plotLayout = base.FindViewById<RelativeLayout>(Resource.Id.ClimateDetail_PlotLayout);
                plotLayout.Visibility = ViewStates.Gone;;
            });
        }

        /// <summary>
        /// Runs when the parent's selection changes. The checked row and adapter highlight are
        /// always updated, but the plot reloads only when the index differs, so repeated notices
        /// for one index do not restart a history request.
        /// </summary>
        private void HandleOnSelectedKeyValueChanged(int position)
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
        /// Sends the tapped row's index to the parent, or -1 for a row whose type cannot be
        /// plotted. It does not load the plot itself; it only updates the selection and the row
        /// backgrounds.
        /// </summary>
        private void HandleKeyValueItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            int position = e.Position;

            ClimateDetailListAdapter adapter = (ClimateDetailListAdapter)mList.Adapter;
            ClimateCellData cellData = JavaTypeConverter.ToNetObject<ClimateCellData>(adapter.GetItem(position));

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

            // Update colors so that only the tapped keyvalues.
            for (int idx = 0; idx < adapter.Count; idx++)
            {
                View target = mList.GetChildAt(idx);
                if (target != null && idx != position)
                {
                    target.SetBackgroundResource(Resource.Drawable.app_list_selector_no_highlight);
                }
            }
            // The tapped row gets the selected background even when its type cannot be plotted.
            e.View.SetBackgroundResource(Resource.Drawable.app_list_selector_selected);
        }

        /// <summary>
        /// Opens an editor for a key value. Users without write access may open only registrations.
        /// Key values with registrations open the registration fragment. Other key values that are
        /// not read-only get a set-point fragment built from the cached key info, and read-only
        /// ones do nothing.
        /// </summary>
        private void HandleEditSetPoint(View view, BaseAdapter adapter, int position)
        {
            // Get the target key value item data.
            var cellData = JavaTypeConverter.ToNetObject<IKeyValuesCellData>(adapter.GetItem(position));

            bool hasWriteAccess = SecurityAccessController.HasWriteAccess();

            // Denied if user does not have write access and the keyvalues os not a 2-state keyvalue.
            if (!hasWriteAccess && !(cellData.HasRegistrations))
            {
                // App role does not have write access for the location.
                UserAccessDeniedAlert();
                return;
            }

            if (cellData.HasRegistrations)
            {
                mParent.OpenRegistrationFragment(cellData.Guid, cellData.KeyInfoDisplayName);
                return;
            }

            if (!(cellData.ReadOnly))
            {
                var objKeyInfosArray = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<KeyInfosCacheTable>();

                // Finds the key info by category and name among all cached key infos; its
                // ValueType sets the editor's data type below.
                KeyInfosCacheTable keyInfo = objKeyInfosArray.FirstOrDefault(k => (k.Category == cellData.KeyInfoCategory) && (k.Name == cellData.KeyInfoName));

                ObjKeyValueData editKeyValue = new ObjKeyValueData();
                editKeyValue.Id = cellData.Guid;
                editKeyValue.ObjId = cellData.Guid;
                editKeyValue.KeyInfoId = cellData.KeyInfoName; //key info 
                editKeyValue.Display = cellData.Value;
                // The edit value is the shown text with the unit symbol removed and trimmed; for
                // example, Value "21.5 °C" with Unit "°C" gives "21.5".
                editKeyValue.Value = (!string.IsNullOrEmpty(cellData.Unit)) ? cellData.Value.Replace(cellData.Unit, string.Empty).Trim() : cellData.Value;
                editKeyValue.Precision = cellData.Precision;
                editKeyValue.UnitId = cellData.UnitId;
                editKeyValue.UnitSymbol = cellData.Unit;
                editKeyValue.Description = cellData.Description;
                editKeyValue.Icon = cellData.Icon;
                editKeyValue.Color = cellData.Color;

                // Min and max are passed, as strings, only when the key value defines them.
                if (cellData.HasMinMax)
                {
                    editKeyValue.Min = cellData.Min.ToString();
                    editKeyValue.Max = cellData.Max.ToString();
                }

                var valueDataType = KeyValueDataHelper.GetKeyValueDataType(keyInfo.ValueType);
                mSetPointDataType = valueDataType;

                // A BoolList whose current value text contains "true" or "false" is edited and
                // saved as a plain Bool, and the cached key info's ValueType is overwritten to
                // match.
                if (valueDataType == ValueDataType.BoolList)
                {
                    // Bug fix of K-13614.
                    if (editKeyValue.Value.Contains("false") || editKeyValue.Value.Contains ("true"))
                    {
                        keyInfo.ValueType = ValueDataType.Bool.ToString();
                        mSetPointDataType = ValueDataType.Bool;
                    }
                }

                mEditKeyValue = editKeyValue;
                // This id goes to the fragment factory; frag.SavedEventListenerId is set
                // separately below.
                int targetListenerId = FragmentsEventManager.Instance.RegisterTargetListener(this);

                string overviewNavigationKey = string.Empty;
                string overviewTabNavigationKey = string.Empty;

                var setPointFragmentHelper = new KeyValueSetPointHelper(false);

                var frag = setPointFragmentHelper.GetSetPointFragment(overviewNavigationKey, mPageData.LocationId, overviewTabNavigationKey, keyInfo, editKeyValue, targetListenerId, null);

                // When a fragment is produced, the current value and the read-only flag, as
                // lower-case "true"/"false", are kept for the save. A positive saved listener id
                // is re-registered for this page rather than taking a new one.
                if (frag != null)
                {
                    mCurrentSetPointValue = editKeyValue.Value;
                    mCurrentSetPointReadOnly = cellData.ReadOnly.ToString().ToLower();

                    if (SavedEventListenerId > 0)
                    {
                        FragmentsEventManager.Instance.RegisterTargetListener(SavedEventListenerId, this);
                        frag.SavedEventListenerId = SavedEventListenerId;
                    }
                    else
                    {
                        frag.SavedEventListenerId = FragmentsEventManager.Instance.RegisterTargetListener(this);
                        SavedEventListenerId = frag.SavedEventListenerId;

                    }

                    // Shows the editor in the right sliding menu.
                    AppState.Instance.CurrentActivity.SwitchContent(frag, BaseSlidingActivity.EChangeFragmentType.eRightMenu);

                }
            }
        }     

        /// <summary>
        /// Posts an error alert naming the app, whose name is chosen by app type; OK pops the
        /// current activity's back stack if there is one.
        /// </summary>
        private void UserAccessDeniedAlert()
        {
            Post(() =>
                {
                    EventHandler<Android.Content.DialogClickEventArgs> okClicked = (ss, ee) =>
                    {
                        if (AppState.Instance.CurrentActivity != null)
                        {
                            AppState.Instance.CurrentActivity.PopBackStack();
                        }
                    };

                    var appNameStr = CoreManager.Instance.IsMELVORIOPoultryApp() ? Strings.MELVORIO_AppName : Strings.BD_AppName;
                    string detailStr = string.Format(Strings.Error_SetDataNoPermission, appNameStr);
                    AppState.Instance.CurrentActivity.CreateAndShowAlert(Strings.App_Dialog_Error_Title, detailStr, Strings.App_Dialog_Ok, okClicked, null, null, null, null);
                });
        }

        /// <summary>
        /// Save callback from the set-point fragment. It sends the new display and raw values with
        /// the unit id, precision, read-only flag and data type captured when the editor opened,
        /// then pops the back stack; the result comes back in
        /// KeyValuesController_OnSaveKeyValuesActual.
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
        /// Runs on any save reply without checking its result: reloads the parent's climate data
        /// and redraws this view.
        /// </summary>
        private void KeyValuesController_OnSaveKeyValuesActual(object sender, KeyValuesActualEventArgs e)
        {
            mParent.ManualLoadClimateData();
            Invalidate();
        }

        #region Plot
        /// <summary>
        /// Ignores replies for other locations. Success with history caches and draws the graph;
        /// success without history leaves mPlotLoaded false, so the progress update shows the
        /// no-data text. Failure shows the connection alert and the no-data text. NoData and other
        /// states change no widgets.
        /// </summary>
        private void HandleOnHistoryData(object obj, HistoryEventArgs args)
        {
           
            if (!HistoryDataIsForThis(args))
            {
                return;
            }
            
            switch (args.State)
            {
                case ResultState.Success:
                    if (args.HasHistory)
                    {
                        // Cached before drawing, so a later LoadPlot without refresh reuses it.
                        SaveGraphDataToCache(args.GraphData);
                        LoadGraphToModel(args.GraphData);
                    }

                    UpdateHistoryLoadProgress();
                    break;
                case ResultState.Failure:
                    ShowFailMessageNoHistoryData();
                    UpdateHistoryLoadProgress();
                    break;
                case ResultState.NoData:
                default:
                    break;
            }
        }

        /// <summary>
        /// Posted: copies the plot area and hit result into the tracker overlay and keeps ancestors
        /// from taking touches while the tracker is shown. HandleOnReleaseTracker allows them
        /// again.
        /// </summary>
        private void HandleOnShowTracker(object sender, TrackerHitResult tracker)
        {
            Post(() =>
            {
                // Prepare PlotTracker
                var plotModel = ((PlotView)sender).Model;

                if (plotModel != null)
                {
                    var plotTracker = this.FindViewById<PlotTracker>(Resource.Id.ClimateDetail_PlotTracker);
                    plotTracker.PlotArea = plotModel.PlotArea;
                    plotTracker.TrackerHitResult = tracker;

                    // Without this, a parent such as a pager could take the horizontal tracker
                    // drag away from the plot.
                    this.RequestDisallowInterceptTouchEvent(true);
                }
            });
        }

        private void HandleOnHideTracker()
        {
            HideTracker();
        }

        /// <summary>
        /// Clearing the hit result empties the overlay; LoadPlot calls this on every load.
        /// </summary>
        private void HideTracker()
        {
            Post(() =>
                {
                    // Hide tracker
                    var plotTracker = base.FindViewById<PlotTracker>(Resource.Id.ClimateDetail_PlotTracker);
                    plotTracker.TrackerHitResult = null;
                });         
        }

        private void HandleOnReleaseTracker()
        {
            Post(() =>
            {
                // Hands touch interception back to ancestors once the tracker is released.
                this.RequestDisallowInterceptTouchEvent(false);
            });
        }

        private void HandleOnZoom(bool isZoomed)
        {
            Post(() =>
            {
                ShowResetZoomButton(isZoomed);
            });            
        }

        /// <summary>
        /// Posted: resets zoom on every axis, redraws including data, and hides the reset button.
        /// </summary>
        private void ResetAllAxesZoom()
        {
            Post(() =>
            {
                mPlotView.ResetZoom();
                // Passing true makes the view update the model's data before redrawing.
                mPlotView.InvalidatePlot(true);

                ShowResetZoomButton(false);
            });
           
        }
        private void ShowResetZoomButton(bool showButton)
        {
            Post(() =>
            {
                if (showButton)
                {
                    base.FindViewById<ImageButton>(Resource.Id.Reset_Zoom_Button).Visibility = ViewStates.Visible;
                }
                else
                {
                    base.FindViewById<ImageButton>(Resource.Id.Reset_Zoom_Button).Visibility = ViewStates.Gone;
                }
            });         
        }

        private void SaveGraphDataToCache(GraphData graphData)
        {
            // Stored under the graph itself; assigning through the indexer replaces any earlier
            // entry for an equal key.
            mParent.GraphDataCache[graphData] = graphData;
        }

        /// <summary>
        /// Posted UI update. It builds a PlotModel for the current orientation only when none
        /// exists, then binds and redraws it, hides the progress bar and marks the plot loaded.
        /// Because an existing model is reused, LoadPlot and Unload set it to null before new data
        /// arrives.
        /// </summary>
        private void LoadGraphToModel(GraphData graphData)
        {
            Post(() =>
            {
                // Regenerate PlotModel only when a new PlotModel is needed.
                if (mPlotModel == null)
                {
                    Orientation currOrientation = this.Resources.Configuration.Orientation;
                    mPlotModel = PlotModelHelper.GeneratePlotModel(graphData, graphData.HistoryMode, currOrientation, graphData.FromDateTime, graphData.ToDateTime);
                }

                mPlotView.Model = mPlotModel;


                mPlotView.Visibility = ViewStates.Visible;
                mPlotView.InvalidatePlot(true);

                mPlotProgressBar.Visibility = ViewStates.Gone;
                mPlotLoaded = true;
            });
        }

        private void LoadEmptyGraphToModel()
        {
            Post(() =>
            {            
                mPlotView.Model = new PlotModel();
                mPlotView.Visibility = ViewStates.Visible;
                mPlotView.InvalidatePlot(true);

                mPlotProgressBar.Visibility = ViewStates.Gone;
                mPlotLoaded = true;
            });                       
        }

        /// <summary>
        /// Posted, so it runs after work queued earlier, such as LoadGraphToModel. It always hides
        /// the progress bar and shows the no-data text only if no plot was marked loaded.
        /// </summary>
        private void UpdateHistoryLoadProgress()
        {
            Post(() =>
            {
                if (!mPlotLoaded)
                {
                    var txt = base.FindViewById<TextView>(Resource.Id.ClimateDetail_Txt_PlotNoData);
                    txt.Visibility = ViewStates.Visible;
                }

                var progress = base.FindViewById<ProgressBar>(Resource.Id.ClimateDetail_PlotProgressBar);
                progress.Visibility = ViewStates.Gone;
            });
        }

        /// <summary>
        /// The flag allows one alert at a time while failures repeat; OK pops the parent activity's
        /// back stack and clears the flag.
        /// </summary>
        private void ShowFailMessageNoHistoryData()
        {
            if (!mIsMsgBoxShowed)
            {
                mIsMsgBoxShowed = true;
                Post(() =>
                {
                    EventHandler<Android.Content.DialogClickEventArgs> okClicked = (ss, ee) =>
                    {
						if (mParent.ParentActivity != null)
						{
							if (mParent.ParentActivity != null)
							{
								mParent.ParentActivity.PopBackStack();
							}
							mIsMsgBoxShowed = false;
						}
                    };
					if (mParent.ParentActivity != null)
					{
						mParent.ParentActivity.CreateAndShowAlert(Strings.App_Dialog_Error_Title, ClimateStrings.Climate_UnableToConnect_Text, Strings.App_Dialog_Ok, okClicked, null, null, null, null);
					}
                });
                
            }
        }

        /// <summary>
        /// Matches on location only; returns false until InitDetailData has set the page data.
        /// </summary>
        private bool HistoryDataIsForThis(HistoryEventArgs args)
        {
            if (mPageData == null)
            {
                return false;
            }

            // Use the location id as the marker so we know what history we are receiving.
            return (args.GraphData.LocationId == mPageData.LocationId);
        }
        #endregion

        /// <summary>
        /// Returns the adapter index of the first visible row and, through topOffset, that row's
        /// top pixel offset, or 0 when there are no children. A null list gives -1 for both.
        /// Example: with row 7 first and scrolled 12 px above the edge, it returns 7 with topOffset
        /// -12.
        /// </summary>
        private static int GetListViewScrollPosition(ListView listview, out int topOffset)
        {
            topOffset = -1;
            if (listview == null)
            {
                return -1;
            }

            Int32 firstVisiblePosition = listview.FirstVisiblePosition;
            View view = listview.GetChildAt(0);
            topOffset = (view == null) ? 0 : view.Top;
            return firstVisiblePosition;
        }

        #region Touch Handling
        /// <summary>
        /// Raised with (top offset, first visible index).
        /// </summary>
        internal event Action<int, int> PageScrollPositionChanged;

        /// <summary>
        /// Decides whether this view takes touches from its children, but only in landscape with a
        /// key value selected. It records the Down point. A Move that goes mostly vertical past the
        /// slop, toward an existing neighbouring historized item, starts a plot drag and returns
        /// true, so later events go to OnTouchEvent. Horizontal moves, Up and Cancel leave events
        /// with the children.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            #region Portrait Handling
            // In portrait, or with nothing selected, all drag state is reset and children get
            // every event.
            if (Resources.Configuration.Orientation != Orientation.Landscape || mSelectedKeyValuePosition == -1)
            {
                mIsBeingDragged = false;
                mActivePointerId = INVALID_POINTER;
                return false;
            }

            try
            {
                MotionEventActions action = ev.Action;

                if (action == MotionEventActions.Cancel || action == MotionEventActions.Up)
                {
                    // Release the drag
                    mIsBeingDragged = false; 
                    mActivePointerId = INVALID_POINTER;
                    return false;
                }

                // Once a drag has begun, every event other than Down is claimed without more
                // checks.
                if (action != MotionEventActions.Down && mIsBeingDragged)
                {
                    return true;
                }

                switch (action)
                {
                    case MotionEventActions.Move:
                        int activePointerId = mActivePointerId;
                        if (activePointerId != INVALID_POINTER)
                        {
                            // Scroll to follow the motion event
                            int pointerIndex = ev.FindPointerIndex(activePointerId);

                            float x = ev.GetX(pointerIndex);
                            float xDiff = x - mLastMotionX;
                            float xAbs = Math.Abs(xDiff);

                            float y = ev.GetY(pointerIndex);
                            float yDiff = y - mLastMotionY;
                            float yAbs = Math.Abs(yDiff);

                            // Example with a slop of 16: a move of dy -40 and dx 5 is an upward
                            // drag; dy -10 does nothing yet; dx 30 and dy 10 leaves the event with
                            // the child.
                            if (yAbs > mTouchSlop && yAbs > xAbs && !mIsDraggingPlot)
                            {
                                // Determine new position based on drag direction
                                int previousPosition = mAdapter.GetNextHistoricalItemPosition(mSelectedKeyValuePosition);
                                int nextPosition = mAdapter.GetPrevHistoricalItemPosition(mSelectedKeyValuePosition);

                                if ((yDiff < 0) && (previousPosition != -1))
                                {
                                    // Indicate that the drag has begun.
                                    mNewSelectedKeyValuePosition = previousPosition;
                                    mIsBeingDragged = true;
                                    mLastMotionY = y;
                                    StartDragPlot();
                                }
                                else if ((yDiff > 0) && (nextPosition != -1))
                                {
                                    // Indicate that the drag has begun.
                                    mNewSelectedKeyValuePosition = nextPosition;
                                    mIsBeingDragged = true;
                                    mLastMotionY = y;
                                    StartDragPlot();
                                }
                                else
                                {
                                    mIsBeingDragged = false;
                                }
                            }
                            else if (xAbs > mTouchSlop)
                            {
                                // Allow the child view to handle the event.
                                mIsBeingDragged = false;
                            }
                        }
                        break;
                    case (MotionEventActions.Down):
                        // A Down that arrives during a slide animation is ignored, and the old
                        // start point is kept.
                        if (!(mIsDraggingPlot))
                        {
                            // Remember where the motion event started
                            mLastMotionY = mInitialMotionY = ev.GetY();
                            mLastMotionX = ev.GetX();
                            // Only the first pointer is tracked; its id is looked up again on each
                            // Move.
                            mActivePointerId = ev.GetPointerId(0);
                            mIsBeingDragged = false;
                        }

                        break;
                }
            }
            catch (Java.Lang.IllegalArgumentException e)
            {
                D.LogD("Climate IllegalArgumentException " + e.Message);
            }

            return mIsBeingDragged;
            #endregion
        }

        /// <summary>
        /// In landscape it handles the claimed events. A Move may still start a drag here if
        /// interception did not, then moves the plot by its distance from the Down point. Any other
        /// action ends the drag, so StopDragPlot either finishes the slide or snaps back. Landscape
        /// always returns true so the gesture keeps coming here.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent ev)
        {
            #region Landscape Handling

            try
            {
                if (Resources.Configuration.Orientation != Orientation.Landscape)
                {
                    return base.OnTouchEvent(ev);
                }

                MotionEventActions action = ev.Action;
                int yPosition = (int)ev.GetY();

                switch (action)
                {
                    case MotionEventActions.Move:
                        int previousPosition = mAdapter.GetNextHistoricalItemPosition(mSelectedKeyValuePosition);
                        int nextPosition = mAdapter.GetPrevHistoricalItemPosition(mSelectedKeyValuePosition);
                        // Determine new position based on drag direction
                        if (!(mIsBeingDragged) && (!(mIsDraggingPlot)))
                        {                        
                            int pointerIndex = ev.FindPointerIndex(mActivePointerId);

                            // INVALID_POINTER equals the -1 that FindPointerIndex returns for an
                            // unknown pointer id.
                            if (pointerIndex == INVALID_POINTER)
                            {
                                // Ignore lift and cancel events on a sync drag
                                return true;
                            }

                            float x = ev.GetX(pointerIndex);
                            float xDiff = x - mLastMotionX;
                            float xAbs = Math.Abs(xDiff);

                            float y = ev.GetY(pointerIndex);
                            float yDiff = y - mLastMotionY;
                            float yAbs = Math.Abs(yDiff);

                            if (yAbs > mTouchSlop && yAbs > xAbs)
                            {
                                if ((yDiff < 0) && (previousPosition != -1))
                                {
                                    // Indicate that the drag has begun.
                                    mNewSelectedKeyValuePosition = previousPosition;                                    
                                    mIsBeingDragged = true;
                                    // yPosition is the first pointer's Y, while y above comes from
                                    // the tracked pointer.
                                    mLastMotionY = yPosition;
                                    StartDragPlot();
                                }
                                else if ((yDiff > 0) && (nextPosition != -1))
                                {
                                    // Indicate that the drag has begun.
                                    mNewSelectedKeyValuePosition = nextPosition;
                                    mIsBeingDragged = true;
                                    mLastMotionY = yPosition;
                                    StartDragPlot();
                                }
                                else
                                {
                                    mIsBeingDragged = false;
                                }

                            }
                        }

                        if (mIsBeingDragged)
                        {
                            // Example: Down at y 300 and now at 220 gives -80, which is upward;
                            // with no item that way it is clamped to 0, so the plot stays put.
                            mDragDistance = (int)(yPosition - mInitialMotionY);
                            if (mDragDistance < 0 && previousPosition == -1)
                            {
                                mDragDistance = 0;
                            }
                            else if (mDragDistance > 0 && nextPosition == -1)
                            {
                                mDragDistance = 0;
                            }
                            DragPlot(mDragDistance);
                        }

                        break;
                    case (MotionEventActions.Cancel):
                    case (MotionEventActions.Up):
                    // Up, Cancel and every other action end the drag. StopDragPlot runs before
                    // mIsBeingDragged is cleared because it acts only while that flag is set.
                    default:
                        StopDragPlot();

                        mIsBeingDragged = false;
                        break;
                }
            }
            catch (Java.Lang.IllegalArgumentException e)
            {
                D.LogD("Climate IllegalArgumentException " + e.Message);
            }
            return true;
            #endregion            
        }

        /// <summary>
        /// Moves the plot container by laying it out again at the start top plus the distance,
        /// keeping its height; ResetPlotPosition restores it.
        /// </summary>
        private void DragPlot(int distance)
        {
            if (mDragPlot != null)
            {
                var plotTop = mInitialPlotTop + distance;
                var plotBottom = plotTop + mDragPlot.Height;
                mDragPlot.Layout(mDragPlot.Left, plotTop, mDragPlot.Right, plotBottom);
            }
        }

        /// <summary>
        /// Settles any earlier drag first, then records the plot container and its top as the rest
        /// position and marks a plot drag in progress. If the container is not found, no drag state
        /// is set.
        /// </summary>
        private void StartDragPlot()
        {
            StopDragPlot();

            View plotView = FindViewById<RelativeLayout>(Resource.Id.ClimateDetail_PlotLayout);

            if (plotView == null)
            {
                return;
            }

            mDragPlot = plotView;
            mInitialPlotTop = plotView.Top;

            mIsDraggingPlot = true;
        }

        private void StopDragPlot()
        {
            if (mDragPlot != null && mIsBeingDragged)
            {
                // Past 30% of the plot height the slide completes in the drag's direction and the
                // selection changes; below that the plot snaps back. Example: height 400 gives a
                // threshold of 120, so -150 slides up and -100 snaps back.
                bool isMaxDrag = (Math.Abs(mDragDistance) > (mDragPlot.Height * 0.3));
                bool isSlideUp = (mDragDistance < 0);
                bool isSlideDown = (mDragDistance > 0);

                if (isMaxDrag)
                {
                    if (isSlideUp)
                    {
                        ContinueSlideUp();
                    }
                    else if (isSlideDown)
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
        /// Slides the plot the rest of the way off the top. When that ends, the new selection goes
        /// to the parent, the container returns to its rest top and animates in from below; when
        /// the second animation ends, the drag state is cleared. Example: height 400 and distance
        /// -150 gives a further -250, a full height in all.
        /// </summary>
        private void ContinueSlideUp()
        {
            // Animation on drag plot gesture up.
            var continueSlideUp = new Android.Views.Animations.TranslateAnimation(0, 0, 0, -(mDragPlot.Height + mDragDistance));
            continueSlideUp.Duration = 200; 
            // FillAfter keeps the plot at the animation's end position until the next animation
            // replaces it, so it does not jump back for a frame.
            continueSlideUp.FillAfter = true;

            var enterFromBottom = new Android.Views.Animations.TranslateAnimation(0, 0, mDragPlot.Height, 0);
            enterFromBottom.Duration = 200;
            enterFromBottom.FillAfter = true;

            continueSlideUp.AnimationEnd += (sender, e) =>
            {
                this.mParent.SetSelectedKeyValuePosition(mNewSelectedKeyValuePosition);
                mDragPlot.Layout(mDragPlot.Left, mInitialPlotTop, mDragPlot.Right, mInitialPlotTop + mDragPlot.Height);
                mDragPlot.StartAnimation(enterFromBottom);
            };

            // The second animation's end handler is added after this start, but before that
            // animation itself starts, which happens only in this animation's end handler.
            mDragPlot.StartAnimation(continueSlideUp);

            enterFromBottom.AnimationEnd += (sender, e) =>
            {
                mDragPlot.ClearAnimation();
                ResetPlotPosition();
            };
        }

        /// <summary>
        /// Mirror of ContinueSlideUp. For height 400 and distance 150 the plot moves 250 further, a
        /// full height in all, then enters from the top.
        /// </summary>
        private void ContinueSlideDown()
        {
            var continueSlideDown = new Android.Views.Animations.TranslateAnimation(0, 0, 0, mDragPlot.Height - mDragDistance);
            continueSlideDown.Duration = 200; 
            continueSlideDown.FillAfter = true;

            var enterFromTop = new Android.Views.Animations.TranslateAnimation(0, 0, -(mDragPlot.Height), 0);
            enterFromTop.Duration = 200;
            enterFromTop.FillAfter = true;

            continueSlideDown.AnimationEnd += (sender, e) =>
            {
                this.mParent.SetSelectedKeyValuePosition(mNewSelectedKeyValuePosition);
                mDragPlot.Layout(mDragPlot.Left, mInitialPlotTop, mDragPlot.Right, mInitialPlotTop + mDragPlot.Height);
                mDragPlot.StartAnimation(enterFromTop);
            };

            mDragPlot.StartAnimation(continueSlideDown);

            enterFromTop.AnimationEnd += (sender, e) =>
            {
                mDragPlot.ClearAnimation();
                ResetPlotPosition();
            };
        }


        /// <summary>
        /// Puts the container back at its rest top and clears all drag state; it expects mDragPlot
        /// to be set.
        /// </summary>
        private void ResetPlotPosition()
        {
            mDragPlot.Layout(mDragPlot.Left, mInitialPlotTop, mDragPlot.Right, mInitialPlotTop + mDragPlot.Height);
            mDragPlot = null;

            mNewSelectedKeyValuePosition = -1;
            mIsDraggingPlot = false;
        }

        #endregion

    }
}
