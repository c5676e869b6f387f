/*
 * Builds a survey grid from the survey_grid layout: a column header, a location header, a
 * horizontal scroll view and a vertical list of rows. The scroll view's OnScrollTo event goes to
 * the header's and the adapter's HandleOnScrollTo, so both follow the same x offset. Sideways
 * drags on the list are forwarded to the scroll view once they pass the touch slop, and a scroll
 * with a new x suppresses the next item click. SetData needs an Adapter set first; it passes the
 * data to the adapter, builds the header and sizes a spacer in the scroll view to the total width
 * of the columns other than Location.
 */
using System;
using VELSANIA.Plugins.Survey.Core.Model;
using Android.Util;
using Android.Views;
using Android.Widget;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using System.Linq;

namespace VELSANIA.Plugins.Survey.UI
{
    public class SurveyGrid : LinearLayout
    {
        private SurveySummaryGridAdapter mAdapter;
        private View mView;
        private Android.Content.Context mContext;
        private SurveyGridHeader mGridHeader;
        private SurveyListView mSurveyList;
        private SurveyHorizontalScrollView mMainScrollView;
        private TextView mLocationHeader;
        /// <summary>
        /// This flag is set when the scroll view reports a new x offset and cleared on each list
        /// touch-down and after a click has been dropped. While it is set, item clicks are not
        /// passed on.
        /// </summary>
        private bool mIsHorizontalScrolling;
        /// <summary>
        /// Holds the last x offset seen from OnScrollTo; a repeat of the same x does not count as a
        /// horizontal scroll.
        /// </summary>
        private int mScrollPosition;
        private int mTouchSlop;
        private float mLastMotionX;

        /// <summary>
        /// The setter unhooks the old adapter from the scroll event before hooking the new one, so
        /// a replaced adapter stops receiving offsets. Null clears the list's adapter and hooks
        /// nothing. It relies on mMainScrollView, which is set during construction.
        /// </summary>
        public SurveySummaryGridAdapter Adapter { get { return mAdapter; } set { if (mAdapter != null) { mMainScrollView.OnScrollTo -= mAdapter.HandleOnScrollTo; }  mAdapter = value; if (mSurveyList != null) { mSurveyList.Adapter = value; } if (mAdapter != null) { mMainScrollView.OnScrollTo += mAdapter.HandleOnScrollTo; } } }

        public int GetScrollX()
        {
            if (mMainScrollView != null)
            {
                return mMainScrollView.ScrollX;
            }

            return 0;
        }

        public int GetScrollY()
        {
            if (mMainScrollView != null)
            {
                return mMainScrollView.ScrollY;
            }

            return 0;
        }
        
        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;

        public SurveyGrid(Android.Content.Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }
        
        private void Initialize(Android.Content.Context context)
        {
            mView = LayoutInflater.From(context).Inflate(Resource.Layout.survey_grid, this);
            mContext = context;
            // This is the minimum sideways movement, in pixels, before a list drag is passed to
            // the horizontal scroll view.
            mTouchSlop = ViewConfiguration.Get(Context).ScaledTouchSlop;
            mGridHeader = mView.FindViewById<SurveyGridHeader>(Resource.Id.Survey_SGH_GridHeader);
            mMainScrollView = mView.FindViewById<SurveyHorizontalScrollView>(Resource.Id.SurveyGrid_HScroll);
            mSurveyList = mView.FindViewById<SurveyListView>(Resource.Id.Survey_List_KeyValues);
            mLocationHeader = mView.FindViewById<TextView>(Resource.Id.Survey_Grid_Txt_Location_Header);

            mMainScrollView.OnScrollTo += mGridHeader.HandleOnScrollTo;
            
            mSurveyList.ItemClick += ((sender, e) =>
            {
                //prevent this if something in the scrollview they clicked on an item to scroll
                if (!mIsHorizontalScrolling)
                {
                    ItemClick?.Invoke(this, e);
                }
                else
                {
                    // The click that ends a horizontal scroll is dropped and the flag reset, so
                    // the following click goes through.
                    SetHorizontalScrollMode(false);
                }
            });
            
            mMainScrollView.OnScrollTo += ((source, x, y) =>
            {
                //dont trigger the item clicked if they scrolled
                if (mScrollPosition != x)
                {
                    mScrollPosition = x;
                    SetHorizontalScrollMode(true);
                }
            });
            
            //feed the touch events for the list into the horizontal scroll to get lined up
            mSurveyList.OnTouch += (e =>
            {
                var action = e.ActionMasked;

                // A touch-down starts a new gesture: it clears the scroll flag and records the
                // starting x.
                if (action == MotionEventActions.Down)
                {
                    SetHorizontalScrollMode(false);
                    mLastMotionX = e.GetX();
                }

                // Up and Cancel are never forwarded; Down and other actions are forwarded.
                var handle = action != MotionEventActions.Cancel && action != MotionEventActions.Up;

                // A Move is forwarded only once the distance from the touch-down x exceeds the
                // slop. For example, with a slop of 8, a drag from x 100 to 110 gives 10 and is
                // forwarded, while one to 105 stays with the list only.
                if (action == MotionEventActions.Move)
                {
                    var xDiff = (int)Math.Abs(e.GetX() - mLastMotionX);
                    handle = xDiff > mTouchSlop;
                }

                //this prevents list view to handle it's own press events
                //in that case HorizontalScroll sends the events to the list view
                if (handle)
                {
                    mMainScrollView.OnTouchEvent(e);
                }
            });
        }
        
        /// <summary>
        /// Returns the first visible list index and, through topOffset, that row's pixel top, which
        /// is negative when the row is partly scrolled off. Both are -1 without a list, and the
        /// offset is 0 when the list has no children. The pair can be passed back to
        /// SetListScrollPosition to restore the same spot.
        /// </summary>
        public int GetListScrollPosition(out int topOffset)
        {
            topOffset = -1;

            if (mSurveyList == null)
            {
                return -1;
            }

            var firstVisible = mSurveyList.FirstVisiblePosition;
            var c = mSurveyList.GetChildAt(0);
            topOffset = c == null ? 0 : c.Top;

            return firstVisible;
        }

        public void SetListScrollPosition(int index, int topOffset)
        {
            if (mSurveyList != null)
            {
                mSurveyList.SetSelectionFromTop(index, topOffset);
            }
        }

        private void SetHorizontalScrollMode(bool isHorizontalScroll)
        {
            mIsHorizontalScrolling = isHorizontalScroll;
            if (isHorizontalScroll)
            {
                // Clearing choices drops any row the list checked during a gesture that turned
                // into a horizontal scroll.
                mSurveyList.ClearChoices();
            }
        }
        
        public void SetData(SurveyDataSet data)
        {
            //must have an adapter to set the data
            if (mAdapter == null) { return; }

            // The data is passed by ref, so the adapter may replace it; the header and spacer then
            // use whatever Columns it leaves.
            mAdapter.SetData(ref data);
            // Each column is cast to SurveyColumnData, so a column of another type throws
            // InvalidCastException when the sequence is enumerated.
            SetHeader(data.Columns.Select(c => (SurveyColumnData)c));

            SetScroll(data.Columns);
        }
        
        private void SetScroll(System.Collections.Generic.IEnumerable<IKeyValuesColumnData> columns)
        {
            var table = mView.FindViewById<LinearLayout>(Resource.Id.SurveyGrid_Table);
            table.RemoveAllViews();

            // The table is rebuilt as one empty TextView that gives the horizontal scroll view its
            // scrollable width. For example, columns Location 120, A 80 and B 100 give a width of
            // 180, because Location's width is left out.
            var txtControl = new TextView(mContext);
            var width = 0;

            foreach (var c in columns)
            {
                if (c.Name != "Location")
                {
                    width += c.Width;
                }
            }

            txtControl.SetWidth(width);
            table.AddView(txtControl);
        }

        public void SetHeader(System.Collections.Generic.IEnumerable<SurveyColumnData> columns)
        {
            // An empty column set changes nothing. Otherwise the first column's width sizes the
            // location header, and the header view still gets the full set, including that first
            // column.
            if (columns.Count() > 0)
            {
                mLocationHeader.LayoutParameters.Width = columns.First().Width;
                mGridHeader.SetColumns(columns);
                mGridHeader.Visibility = ViewStates.Visible;
            }
        }
        
        /// <summary>
        /// Moving the scroll view raises OnScrollTo when x changes, so the header and adapter
        /// follow and the next item click is suppressed.
        /// </summary>
        public void ScrollMainScrollViewTo(int x, int y)
        {
            if (mMainScrollView != null)
            {
                mMainScrollView.ScrollTo(x, y);
            }
        }
    }
}
