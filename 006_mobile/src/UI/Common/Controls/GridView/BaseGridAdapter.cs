/*
 * Supplies grid rows to a list view and keeps each row's own horizontal scroller at one shared
 * offset. Subclasses provide the layouts, the width calculations and the cell filling. SetData
 * stores the data set, runs the three width calculations and refreshes the list. GetView builds or
 * reuses a row, keeps one cell view holder per column, fills it, and places it in the entity part
 * or the key-values part of the row. Every row scroll and every main-scroll move passes through
 * HandleManualScrollTo. It stores the offset for rows bound later and broadcasts it to all row
 * scrollers created so far.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Common.Util;
using VELSANIA.Core.ResourcesData.Model;
using System;
using System.Collections.Generic;
using HorizontalScrollView = Android.Widget.HorizontalScrollView;

namespace VELSANIA.UI.Common.Controls.GridView
{
    public abstract class BaseGridAdapter<TGridCellViewHolder> : BaseAdapter
        where TGridCellViewHolder : IGridCellViewHolder
    {
        private const int HEADER_PADDING_WIDTH = 15;
        private const int ROW_PADDING_WIDTH = 25;

        protected Context mContext;
        protected LayoutInflater mInflater;

        private GridDataSet mData;
        private int mRowHeaderLayoutRes;
        private int mRowKeyValuesLayoutRes;

        /// <summary>
        /// Cell widths keyed by column Name. The subclass width calculations fill it, and
        /// CreateCell reads it and needs an entry for every column it builds.
        /// </summary>
        protected Dictionary<string, CellWidth> mMaxColumnWidth;

        /// <summary>
        /// Last offset shared by all row scrollers. Each bound row applies it after layout.
        /// </summary>
        private int mX;
        private int mY;

        #region abstract methods

        protected abstract void CalculateColumnWidth(GridDataSet data);

        protected abstract void CalculateColumnHeaderWidth(GridDataSet data);

        protected abstract void CalculateRowHeaderColumnWidth(GridDataSet data);

        protected abstract int GetRowHeaderLayoutRes();

        protected abstract int GetRowKeyValuesLayoutRes();

        protected abstract TGridCellViewHolder CreateGridCellViewHolder(ViewGroup cellLayout, GridColumnData columnData);

        protected abstract void PopulateGridRowCell(int position, TGridCellViewHolder cellViewHolder, GridColumnData col, GridRowData rowData, GridCellData cellData);

        #endregion abstract methods

        #region events

        public event EventHandler<View.ScrollChangeEventArgs> ScrollChange;

        public event Action<RowClickEventArgs> RowClick;

        public event Action<CellClickEventArgs> CellClick;

        #endregion events

        #region properties

        public bool ShowIcon { get; set; }

        #endregion properties
        /// <summary>
        /// Every row view created by GetView subscribes its scroller here so it can follow offsets
        /// from elsewhere.
        /// </summary>
        public event GridHorizontalScrollView.OnScrollToHandler OnScrollTo;

        /// <summary>
        /// The two layout getters are virtual calls made before a derived constructor body runs, so
        /// overrides must not depend on state set there. The empty data set gives Count and GetView
        /// something to read before SetData is called.
        /// </summary>
        public BaseGridAdapter(Context c)
        {
            this.mContext = c;
            this.mInflater = LayoutInflater.From(c);

            this.mData = new GridDataSet();
            this.mMaxColumnWidth = new Dictionary<string, CellWidth>();
            this.mRowHeaderLayoutRes = this.GetRowHeaderLayoutRes();
            this.mRowKeyValuesLayoutRes = this.GetRowKeyValuesLayoutRes();
        }

        #region interface methods

        /// <summary>
        /// Sorts only when the data set has columns and contains columnKey, then rebinds the list
        /// and returns true. An unknown key leaves the order unchanged and returns false.
        /// </summary>
        public Boolean SortBy(String columnKey,
            Boolean accending,
            Boolean considerFirstColumn,
            String firstColumnKey,
            IComparer<IComparable> comparer,
            IComparer<IComparable> firstColumnComparer)
        {
            if (this.mData.Columns != null && this.mData.Columns.ContainsKey(columnKey))
            {
                this.mData.SortBy(columnKey, accending, considerFirstColumn, firstColumnKey, comparer, firstColumnComparer);
                this.NotifyDataSetChanged();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Header widths and row-header widths are calculated before the other column widths. The
        /// list is notified only after all three have run.
        /// </summary>
        public void SetData(ref GridDataSet data)
        {
            this.mData = data;
            this.CalculateColumnHeaderWidth(data);
            this.CalculateRowHeaderColumnWidth(data);
            this.CalculateColumnWidth(data);
            this.NotifyDataSetChanged();
        }

        #endregion interface methods

        public override int Count
        {
            get { return this.mData.RowCount; }
        }

        /// <summary>
        /// Wraps the visible row at position as a Java object. BaseGrid unwraps it again on a cell
        /// click.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return JavaTypeConverter.ToJavaObject<GridRowData>(this.mData.VisibleRow(position));
        }

        /// <summary>
        /// The id is the position itself, so it changes when rows are sorted.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// A new row gets a disabled, unfocusable scroller, a scroll hook suited to the platform
        /// version, a subscription to OnScrollTo, and one cell per current column. The holder is
        /// stored in Tag and recovered when the view is recycled.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            GridRowViewHolder viewHolder;

            if (convertView == null)
            {
                viewHolder = new GridRowViewHolder();
                convertView = mInflater.Inflate(Resource.Layout.grid_row, null);
                GridInnerHorizontalScrollView scroller = convertView.FindViewById<GridInnerHorizontalScrollView>(Resource.Id.GridRow_HScroll);

                /* scrollView doesn't respond to flyweight events */
                scroller.Focusable = scroller.FocusableInTouchMode = false;
                scroller.Enabled = false;

                // ScrollChange exists from API 23. Older versions use a view tree observer that
                // reports the scroller's current offset instead.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                {
                    scroller.ScrollChange += ScrollLayout_ScrollChange;
                }
                else
                {
                    scroller.ViewTreeObserver.AddOnScrollChangedListener(new ScrollObserverListener(this, scroller));
                }

                this.OnScrollTo += scroller.HandleManualScrollTo;
                viewHolder.Scroller = scroller;

                viewHolder.RowLayout = convertView.FindViewById<LinearLayout>(Resource.Id.GridRow_Lyt_Row);
                viewHolder.EntityLayout = convertView.FindViewById<LinearLayout>(Resource.Id.GridRow_Entity);
                viewHolder.KeyValuesLayout = convertView.FindViewById<LinearLayout>(Resource.Id.GridRow_KeyValues);

                foreach (GridColumnData col in this.mData.Columns.Values)
                {
                    ViewGroup cellLayout = this.CreateCell(col);
                    viewHolder.Cells[col.Name] = this.CreateGridCellViewHolder(cellLayout, col);
                }

                convertView.Tag = JavaTypeConverter.ToJavaObject(viewHolder);
            }
            else
            {
                viewHolder = JavaTypeConverter.ToNetObject<GridRowViewHolder>(convertView.Tag);
            }

            viewHolder.Scroller.LogTag = "Row " + position;

            // A recycled row still holds the cells of its previous binding, so both containers are
            // emptied and refilled in column order.
            viewHolder.EntityLayout.RemoveAllViews();
            viewHolder.KeyValuesLayout.RemoveAllViews();

            // Posted so the scroll runs after layout. Applying the shared offset lines a new or
            // recycled row up with the rows already on screen.
            convertView.Post(() => viewHolder.Scroller.ScrollTo(mX, mY));
            
            GridRowData rowData = this.mData.VisibleRow(position);
            this.PopulateGridRow(viewHolder, rowData);

            // All three row areas get their own listener for the same row data, so a tap on any of
            // them raises one row click.
            viewHolder.RowLayout.SetOnClickListener(new RowClickListener<TGridCellViewHolder>(this, position, rowData.Id, rowData));
            viewHolder.EntityLayout.SetOnClickListener(new RowClickListener<TGridCellViewHolder>(this, position, rowData.Id, rowData));
            viewHolder.KeyValuesLayout.SetOnClickListener(new RowClickListener<TGridCellViewHolder>(this, position, rowData.Id, rowData));

            foreach (GridColumnData col in this.mData.Columns.Values)
            {
                // Columns added after this view was first built get their cells here. Holders are
                // keyed by column Name.
                if (!viewHolder.Cells.ContainsKey(col.Name))
                {
                    ViewGroup cellLayout = this.CreateCell(col);
                    viewHolder.Cells[col.Name] = this.CreateGridCellViewHolder(cellLayout, col);
                }

                GridCellData cellData;
                // Cell data is looked up by column Key. A row with no value for the column gets an
                // empty GridCellData, so the cell is still populated.
                if (!rowData.Cells.TryGetValue(col.Key, out cellData))
                {
                    cellData = new GridCellData();
                }
                TGridCellViewHolder cellViewHolder = viewHolder.Cells[col.Name];
                this.PopulateGridRowCell(position, cellViewHolder, col, rowData, cellData);

                if (col.IsEntity)
                {
                    viewHolder.EntityLayout.AddView(viewHolder.Cells[col.Name].CellContainer);
                }
                else
                {
                    viewHolder.KeyValuesLayout.AddView(viewHolder.Cells[col.Name].CellContainer);
                }
            }

            return convertView;
        }

        /// <summary>
        /// Reports a row scroller's move to the grid through ScrollChange, then stores the offset
        /// and forwards it to the other rows.
        /// </summary>
        void ScrollLayout_ScrollChange(object sender, View.ScrollChangeEventArgs e)
        {
            if (this.ScrollChange != null)
            {
                this.ScrollChange(sender, e);
            }

            HandleManualScrollTo((HorizontalScrollView) sender, e.ScrollX, e.ScrollY);
        }

        /// <summary>
        /// Only READ, WARNING and UNREAD set a background. Any other status leaves the view's
        /// existing background, including one from a recycled row.
        /// </summary>
        protected virtual void PopulateGridRow(GridRowViewHolder viewHolder, GridRowData row)
        {
            switch (row.Status)
            {
                case ObjStatus.READ:
                    viewHolder.RowLayout.SetBackgroundResource(Resource.Drawable.app_list_selector_theme);
                    break;
                case ObjStatus.WARNING:
                    viewHolder.RowLayout.SetBackgroundColor(Android.Graphics.Color.Red);
                    break;
                case ObjStatus.UNREAD:
                    viewHolder.RowLayout.SetBackgroundResource(Resource.Drawable.app_list_selector);
                    break;
            }
        }

        /// <summary>
        /// The cell width is the Total of the column's CellWidth. A column Name with no calculated
        /// entry makes the dictionary lookup throw KeyNotFoundException.
        /// </summary>
        private ViewGroup CreateCell(GridColumnData col)
        {
            ViewGroup result;
            if (col.IsEntity)
            {
                result = (LinearLayout)mInflater.Inflate(this.mRowHeaderLayoutRes, null);
                result.LayoutParameters = new ViewGroup.LayoutParams(this.mMaxColumnWidth[col.Name].Total, ViewGroup.LayoutParams.WrapContent);
            }
            else
            {
                result = (LinearLayout)mInflater.Inflate(this.mRowKeyValuesLayoutRes, null);
                result.LayoutParameters = new ViewGroup.LayoutParams(this.mMaxColumnWidth[col.Name].Total, ViewGroup.LayoutParams.WrapContent);
            }

            return result;
        }

        /// <summary>
        /// The offset is stored before the broadcast so that rows bound later start at it. Each
        /// subscribed row scroller ignores the call when it is the source.
        /// </summary>
        public void HandleManualScrollTo(HorizontalScrollView source, int x, int y)
        {
            mX = x;
            mY = y;

            if (this.OnScrollTo != null)
            {
                this.OnScrollTo(source, x, y);
            }
        }

        /// <summary>
        /// Used below API 23 in place of ScrollChange. It reads the scroller's current offset and
        /// passes -1 as the old offsets, which the handlers here do not read.
        /// </summary>
        protected class ScrollObserverListener : Java.Lang.Object, ViewTreeObserver.IOnScrollChangedListener
        {
            readonly BaseGridAdapter<TGridCellViewHolder> mParent;
            readonly HorizontalScrollView mScrollView;

            public ScrollObserverListener(BaseGridAdapter<TGridCellViewHolder> parent, HorizontalScrollView scrollView)
            {
                this.mParent = parent;
                this.mScrollView = scrollView;
            }

            public void OnScrollChanged()
            {
                int mScrImpOldY = mScrollView.ScrollY;
                int mScrImpOldX = mScrollView.ScrollX;

                this.mParent.ScrollLayout_ScrollChange(this.mScrollView, new View.ScrollChangeEventArgs(mScrollView, mScrImpOldX, mScrImpOldY, -1, -1));
            }
        }

        /// <summary>
        /// Row view references kept in the row's Tag. Cells holds one cell view holder per column
        /// Name.
        /// </summary>
        public class GridRowViewHolder
        {
            public LinearLayout RowLayout { get; set; }

            public LinearLayout EntityLayout { get; set; }

            public LinearLayout KeyValuesLayout { get; set; }

            public Dictionary<string, TGridCellViewHolder> Cells { get; set; }

            public GridInnerHorizontalScrollView Scroller { get; set; }

            public GridRowViewHolder()
            {
                this.Cells = new Dictionary<string, TGridCellViewHolder>();
            }
        }

        /// <summary>
        /// Raises the adapter's RowClick with the row data captured when the row was bound.
        /// </summary>
        protected class RowClickListener<TCellViewHolder> : Java.Lang.Object, View.IOnClickListener
            where TCellViewHolder : IGridCellViewHolder
        {
            int mPosition;
            BaseGridAdapter<TCellViewHolder> mAdapter;
            string mId;
            GridRowData mRowData;

            public RowClickListener(BaseGridAdapter<TCellViewHolder> adapter, int position, String id, GridRowData rowData)
            {
                this.mAdapter = adapter;
                this.mPosition = position;
                this.mId = id;
                this.mRowData = rowData;
            }

            public void OnClick(View v)
            {
                if (this.mAdapter.RowClick != null)
                {
                    this.mAdapter.RowClick(new RowClickEventArgs(this.mRowData));
                }
            }
        }

        /// <summary>
        /// Raises the adapter's CellClick with the position, id and cell data captured at
        /// construction.
        /// </summary>
        protected class CellClickListener<TCellViewHolder> : Java.Lang.Object, View.IOnClickListener
            where TCellViewHolder : IGridCellViewHolder
        {
            int mPosition;
            BaseGridAdapter<TCellViewHolder> mAdapter;
            string mId;
            GridCellData mCellData;

            public CellClickListener(BaseGridAdapter<TCellViewHolder> adapter,
                int position, String id,
                GridCellData cellData)
            {
                this.mAdapter = adapter;
                this.mPosition = position;
                this.mId = id;
                this.mCellData = cellData;
            }

            public void OnClick(View v)
            {
                if (this.mAdapter.CellClick != null)
                {
                    this.mAdapter.CellClick(new CellClickEventArgs(this.mPosition, this.mId, this.mCellData));
                }
            }
        }

        /// <summary>
        /// Width parts of one column. Total is their sum, and CreateCell uses it as the cell width.
        /// </summary>
        protected class CellWidth
        {
            public int Image;
            public int ImageMargin;
            public int Text;
            public int TextMargin;

            public int Total
            {
                get { return Image + ImageMargin + Text + TextMargin; }
            }

            /// <summary>
            /// Only Text changes, so that Total becomes length. Example: Image 24, ImageMargin 4,
            /// TextMargin 8 and a length of 100 give Text 64.
            /// </summary>
            public void FitLength(int length)
            {
                if (length != this.Total)
                {
                    this.Text = length - this.Image - this.ImageMargin - this.TextMargin;
                }
            }
        }
    }
}
