/*
 * Hosts a grid built from a header, a horizontally scrolling main area and a list of rows, and
 * keeps them moving together. Initialize inflates the grid layout, links the main scroll view to
 * the header, and sends list touches into the main scroll view so horizontal drags on rows move
 * it. Assigning Adapter links the main scroll view and the adapter's row scrollers to each other,
 * and passes the adapter's row and cell clicks on as the grid's ItemClick and CellClick. SetData
 * needs an adapter to be assigned first.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELSANIA.UI.Common.Controls.GridView
{
    public abstract class BaseGrid<TGridCellViewHolder> : LinearLayout
        where TGridCellViewHolder : IGridCellViewHolder
    {
        private Context mContext;

        private BaseGridHeader mGridHeader;
        private GridListView mGridList;
        private GridHorizontalScrollView mMainScrollView;
        private TextView mEntityHeader;

        /// <summary>
        /// The constructor calls this through Initialize before a derived constructor body runs, so
        /// an override must not depend on state set there.
        /// </summary>
        protected abstract int GetGridHeaderResId();

        public BaseGridAdapter<TGridCellViewHolder> Adapter
        {
            get
            {
                return this.mAdapter;
            }

            // Every handler is removed from the previous adapter before the new one is attached,
            // so a replaced adapter no longer follows the main scroll or raises grid clicks, and
            // assigning the same adapter again does not subscribe twice. mMainScrollView is used
            // without a check, so this relies on Initialize having run, which the constructor
            // does.
            protected set
            {
                if (this.mAdapter != null)
                {
                    this.mMainScrollView.OnScrollTo -= this.mAdapter.HandleManualScrollTo;
                    this.mAdapter.RowClick -= this.Adapter_RowClick;
                    this.mAdapter.CellClick -= this.Adapter_CellClick;
                    this.mAdapter.ScrollChange -= this.Adapter_ScrollChange;
                }

                this.mAdapter = value;
                if (this.mGridList != null)
                {
                    mGridList.Adapter = value;
                }

                if (this.mAdapter != null)
                {
                    this.mMainScrollView.OnScrollTo += this.mAdapter.HandleManualScrollTo;
                    this.mAdapter.RowClick += this.Adapter_RowClick;
                    this.mAdapter.CellClick += this.Adapter_CellClick;
                    this.mAdapter.ScrollChange += Adapter_ScrollChange;
                }
            }
        }

        /// <summary>
        /// Returns 0 instead of throwing when the main scroll view was not found.
        /// </summary>
        public int GetScrollX()
        {
            return this.mMainScrollView != null ? this.mMainScrollView.ScrollX : 0;
        }

        public int GetScrollY()
        {
            return this.mMainScrollView != null ? this.mMainScrollView.ScrollY : 0;
        }

        #region events

        /// <summary>
        /// Fires when a column header is clicked, providing information about the clicked header.</summary>
        public event EventHandler<ColumnHeaderClickEventArgs> ColumnHeaderClick;

        /// <summary>
        /// Fires when an item is clicked, providing information about the associated
        /// datasource item.</summary>
        public event EventHandler<RowClickEventArgs> ItemClick;


        /// <summary>
        /// Fires when a cell is clicked, providing information about the associated
        /// datasource item and GridCellData.</summary>
        public event EventHandler<CellClickEventArgs> CellClick;

        #endregion events

        #region fields
        private BaseGridAdapter<TGridCellViewHolder> mAdapter = null;

        View mView = null;        
        #endregion

        public BaseGrid(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            this.Initialize(context);
        }

        public void Initialize(Context context)
        {
            this.mContext = context;
            this.mView = LayoutInflater.From(this.mContext).Inflate(Resource.Layout.grid, this);

            this.mGridHeader = this.mView.FindViewById<BaseGridHeader>(this.GetGridHeaderResId());
            this.mMainScrollView = this.mView.FindViewById<GridHorizontalScrollView>(Resource.Id.Grid_HScroll);
            this.mGridList = this.mView.FindViewById<GridListView>(Resource.Id.List_KeyValues);
            this.mEntityHeader = this.mView.FindViewById<TextView>(Resource.Id.Grid_Txt_Entity_Header);

            this.mGridHeader.ColumnHeaderClick += (object obj, ColumnHeaderClickEventArgs e) =>
            {
                this.OnColumnHeaderClick(e);
            };

            // Scrolling the main area moves the header to the same offset.
            this.mMainScrollView.OnScrollTo += this.mGridHeader.HandleOnScrollTo;
            // The list gets touches because the main scroll view declines to intercept them. Each
            // event is shifted by the horizontal distance between the two views and replayed on
            // the scroll view. Example: a list at X 120 and a scroll view at X 100 shift the event
            // 20 px right.
            this.mGridList.OnTouch += e =>
            {
                e.OffsetLocation(mGridList.GetX() - mMainScrollView.GetX(), 0);
                mMainScrollView.OnTouchEvent(e);
            };
        }

        private void Adapter_RowClick(RowClickEventArgs e)
        {
            if (ItemClick != null)
                ItemClick(this, e);
        }

        /// <summary>
        /// Tappable cells raise CellClick. Any other cell counts as a row tap unless the last
        /// gesture on the main scroll view moved past its threshold. HasScrolled is read first and
        /// clears its flag, so it answers once per gesture.
        /// </summary>
        private void Adapter_CellClick(CellClickEventArgs e)
        {
            if (e.CellData.EnableTap)
            {
                if (this.CellClick != null)
                    this.CellClick(this, e);
            }
            else
            {
                if (!mMainScrollView.HasScrolled && ItemClick != null)
                {
                    // The row is fetched again by position and unwrapped from its Java wrapper for
                    // ItemClick.
                    Java.Lang.Object objData = mAdapter.GetItem(e.Position);
                    GridRowData rowData = JavaTypeConverter.ToNetObject<GridRowData>(objData);
                    ItemClick(this, new RowClickEventArgs(rowData));
                }
            }
        }

        /// <summary>
        /// A row scroller moved, so the main scroll view follows it. The main view's scroll change
        /// then reaches the other rows through the adapter.
        /// </summary>
        void Adapter_ScrollChange(object sender, View.ScrollChangeEventArgs e)
        {
            this.mMainScrollView.ScrollTo(e.ScrollX, e.ScrollY);
        }

        /// <summary>
        /// Throws if no adapter is assigned. The adapter receives the data and recalculates its
        /// widths before the header, the total scroll width and the sort indicators are refreshed
        /// from the same columns.
        /// </summary>
        public void SetData(GridDataSet data)
        {
            if (this.mAdapter == null)
            {
                throw new Exception("Adapter must be assigned");
            }

            this.mAdapter.SetData(ref data);

            SetHeader(data.Columns.Values);

            SetScroll(data.Columns.Values);

            this.mGridHeader.UpdateSortCursors(data.Columns.Values);
        }

        /// <summary>
        /// Sums only the non-entity column widths and gives the total to the Grid_TableWidth view.
        /// Example: entity 120 with others at 80 and 100 gives 180.
        /// </summary>
        void SetScroll(IEnumerable<GridColumnData> columns)
        {
            LinearLayout table = this.mView.FindViewById<LinearLayout>(Resource.Id.Grid_Table);
            TextView width = this.mView.FindViewById<TextView>(Resource.Id.Grid_TableWidth);

            int len = 0;
            foreach (GridColumnData col in columns)
            {
                if (!col.IsEntity)
                {
                    len += col.Width;
                }
            }

            width.SetWidth(len);
        }

        /// <summary>
        /// With at least one column, the entity header takes the first column's width and the
        /// header is shown. With none, the entity header width becomes 0 and the header is set to
        /// Invisible, which still keeps its space. SetColumns runs in both cases.
        /// </summary>
        public void SetHeader(IEnumerable<GridColumnData> columns)
        {
            if (columns.Count() > 0)
            {
                this.mEntityHeader.LayoutParameters.Width = columns.First().Width;
                this.mGridHeader.SetColumns(columns);
                this.mGridHeader.Visibility = ViewStates.Visible;
            }
            else
            {
                this.mEntityHeader.LayoutParameters.Width = 0;
                this.mGridHeader.SetColumns(columns);
                this.mGridHeader.Visibility = ViewStates.Invisible;
            }
        }

        /// <summary>
        /// Returns false when no adapter is assigned. Otherwise it returns the adapter's answer on
        /// whether the column existed and was sorted.
        /// </summary>
        public Boolean SortBy(String columnKey,
            Boolean accending,
            Boolean considerFirstColumn,
            String firstColumnKey,
            IComparer<IComparable> comparer,
            IComparer<IComparable> firstColumnComparer)
        {
            if (this.mAdapter != null)
            {
                return this.mAdapter.SortBy(columnKey, accending, considerFirstColumn, firstColumnKey, comparer, firstColumnComparer);
            }

            return false;
        }

        #region protected methods
        protected void OnColumnHeaderClick(ColumnHeaderClickEventArgs e)
        {
            if (this.ColumnHeaderClick != null)
            {
                this.ColumnHeaderClick(this, e);
            }
        }

        protected void OnCellClick(CellClickEventArgs e)
        {
            if (this.CellClick != null)
                this.CellClick(this, e);
        }
        #endregion protected methods

        /// <summary>
        /// Does nothing if the scroll view is missing. A real move reaches the header and the rows
        /// through the scroll view's change event.
        /// </summary>
        public void ScrollMainScrollViewTo(Int32 x, Int32 y)
        {
            if (this.mMainScrollView != null)
            {
                this.mMainScrollView.ScrollTo(x, y);
            }
        }
    }
}
