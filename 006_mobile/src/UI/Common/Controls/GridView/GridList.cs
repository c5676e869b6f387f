/*
 * Shows a GridDataSet as an Android list. GridList inflates a layout holding a ListView and wires
 * it to a GridListAdapter, which builds one row view per visible row. Each row shows the first
 * column's text as a title with up to two icons, then up to four label and value pairs from the
 * next columns, in the order Columns enumerates them. Row views are recycled with a holder stored
 * in the view's Tag, and taps report the row's visible position through OnItemClicked.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.UI.Common.Controls.GridView;

namespace VELSANIA.UI.Common.Controls.GridView
{
    public class GridList : LinearLayout
    {
        private View mView;
        private ListView mList;
        private bool mShowIcon;


        public bool ShowIcon
        {
            get
            {
                return mShowIcon;
            }
            set
            {
                if (mShowIcon != value)
                {
                    mShowIcon = value;
                    // The adapter reads ShowIcon when it binds each row view; this setter does not
                    // refresh views already shown.
                    mAdapter.ShowIcon = value;
                }
            }
        }
        /// <summary>
        /// Write-only; the callback is stored on the adapter and receives the visible position of a
        /// tapped row.
        /// </summary>
        public Action<int> OnItemClicked
        {
            set
            {
                ((GridListAdapter)mList.Adapter).OnItemClicked = value;
            }
        }

        public GridList(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize(context);
        }

        protected Context mContext;

        private GridListAdapter mAdapter;

        /// <summary>
        /// Inflating with this as root attaches the layout to the control, so the ListView is found
        /// inside it. The adapter starts with an empty GridDataSet, so Count is zero before
        /// SetData.
        /// </summary>
        private void Initialize(Context context)
        {
            mContext = context;
            mView = LayoutInflater.From(mContext).Inflate(Resource.Layout.glist, this);
            mList = mView.FindViewById<ListView>(Resource.Id.list);
            mAdapter = new GridListAdapter(context);
            mList.Adapter = mAdapter;
        }

        public GridListAdapter Adapter
        {
            get
            {
                return mList.Adapter as GridListAdapter;
            }
        }

        public void SetData(GridDataSet dataSet)
        {
            // The adapter is set in Initialize. Passing it the data set is followed by a
            // data-changed notification, so the ListView rebinds.
            if (mList.Adapter != null)
            {
                ((GridListAdapter)mList.Adapter).SetData(ref dataSet);
            }
        }
    }

    public class GridListAdapter : BaseAdapter<GridRowData>
    {
        private Context mContext;
        private GridDataSet mDataSet;

        public Action<int> OnItemClicked;
        public bool ShowIcon { get; set; }

        /// <summary>
        /// The data set is kept by reference, so later sorting or filtering on it changes what
        /// Count and the indexer return. A data-changed notification is what makes the ListView
        /// redraw.
        /// </summary>
        public void SetData(ref GridDataSet dataSet)
        {
            mDataSet = dataSet;
            NotifyDataSetChanged();
        }

        public GridListAdapter(Context context)
        {
            mContext = context;
            mDataSet = new GridDataSet();
        }

        public override int Count
        {
            get
            {
                return mDataSet.RowCount;
            }
        }
        /// <summary>
        /// position is a visible position and is passed to VisibleRow.
        /// </summary>
        public override GridRowData this[int position]
        {
            get
            {
                return mDataSet.VisibleRow(position);
            }
        }

        public override long GetItemId(int position)
        {
            // The id is just the visible position, so a row's id changes when sorting or filtering
            // moves it.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            // A new view gets its holder and click listener once. A recycled convertView keeps
            // both, so only the fields below are rebound.
            if (view == null)
            {
                view = LayoutInflater.From(mContext).Inflate(Resource.Layout.glist_row, parent, false);
                var holder = GetGridListRowHolder(view);
                view.SetOnClickListener(new GridListRowListener(this, view));
                view.Tag = holder;
            }

            var viewHolder = (GridListRowHolder)view.Tag;

            // Updated on every bind because a recycled view can show a different row; the click
            // handler reads it.
            viewHolder.RowIndex = position;

            var dataSetColumns = mDataSet.Columns;
            GridRowData rowData = this[position];
            var columnEnumerator = dataSetColumns.GetEnumerator();

            // Statuses other than these three leave the background as it was, which on a recycled
            // view is the previous row's background.
            switch (rowData.Status)
            {
                case ObjStatus.LOCKED:
                    view.SetBackgroundResource(Resource.Drawable.app_list_selector_theme);
                    break;
                case ObjStatus.ERROR:
                    view.SetBackgroundColor(Color.Red);
                    break;
                case ObjStatus.NORMAL:
                    view.SetBackgroundResource(Resource.Drawable.app_list_selector);
                    break;
            }

            // Column order here is the enumeration order of the Columns dictionary. The first
            // column feeds the title and icons, the next four feed the label and value pairs, and
            // any further columns are not shown. Each row must hold a cell for every shown column,
            // since cells are read with the dictionary indexer.
            columnEnumerator.MoveNext();
            KeyValuePair<string, GridColumnData> currColumn = columnEnumerator.Current;
            GridCellData cell = null;
            rowData.Cells.TryGetValue(currColumn.Key, out cell);

            // An icon appears only when ShowIcon is on and the cell's icon is not NO_ICON.
            // Otherwise the view is set to Gone, so a recycled view does not keep another row's
            // icon.
            if (ShowIcon && cell.HasIcon1)
            {
                viewHolder.Icon1.SetImageResource(cell.Icon1);
                viewHolder.Icon1.Visibility = ViewStates.Visible;
            }
            else
            {
                viewHolder.Icon1.Visibility = ViewStates.Gone;
            }

            if (ShowIcon && cell.HasIcon2)
            {
                viewHolder.Icon2.SetImageResource(cell.Icon2);
                viewHolder.Icon2.Visibility = ViewStates.Visible;
            }
            else
            {
                viewHolder.Icon2.Visibility = ViewStates.Gone;
            }

            viewHolder.Title.Text = rowData.Cells[currColumn.Key].Text;

            // Each slot is hidden when the columns run out. With three columns, slots 1 and 2 show
            // and slots 3 and 4 are Gone.
            if (columnEnumerator.MoveNext())
            {
                currColumn = columnEnumerator.Current;
                viewHolder.Label1.Text = currColumn.Value.DisplayName;
                viewHolder.Value1.Text = rowData.Cells[currColumn.Key].Text;
                viewHolder.Container1.Visibility = ViewStates.Visible;
            }
            else
            {
                viewHolder.Container1.Visibility = ViewStates.Gone;
            }

            if (columnEnumerator.MoveNext())
            {
                currColumn = columnEnumerator.Current;
                viewHolder.Label2.Text = currColumn.Value.DisplayName;
                viewHolder.Value2.Text = rowData.Cells[currColumn.Key].Text;
                viewHolder.Container2.Visibility = ViewStates.Visible;
            }
            else
            {
                viewHolder.Container2.Visibility = ViewStates.Gone;
            }

            if (columnEnumerator.MoveNext())
            {
                currColumn = columnEnumerator.Current;
                viewHolder.Label3.Text = currColumn.Value.DisplayName;
                viewHolder.Value3.Text = rowData.Cells[currColumn.Key].Text;
                viewHolder.Container3.Visibility = ViewStates.Visible;
            }
            else
            {
                viewHolder.Container3.Visibility = ViewStates.Gone;
            }

            if (columnEnumerator.MoveNext())
            {
                currColumn = columnEnumerator.Current;
                viewHolder.Label4.Text = currColumn.Value.DisplayName;
                viewHolder.Value4.Text = rowData.Cells[currColumn.Key].Text;
                viewHolder.Container4.Visibility = ViewStates.Visible;
            }
            else
            {
                viewHolder.Container4.Visibility = ViewStates.Gone;
            }

            return view;
        }

        private GridListRowHolder GetGridListRowHolder(View view)
        {
            var holder = new GridListRowHolder();
            holder.Icon1 = view.FindViewById<ImageView>(Resource.Id.Grid_List_Icon1);
            holder.Icon2 = view.FindViewById<ImageView>(Resource.Id.Grid_List_Icon2);
            holder.Title = view.FindViewById<TextView>(Resource.Id.Grid_List_Title);
            holder.Container1 = view.FindViewById(Resource.Id.Grid_List1);
            holder.Container2 = view.FindViewById(Resource.Id.Grid_List2);
            holder.Container3 = view.FindViewById(Resource.Id.Grid_List3);
            holder.Container4 = view.FindViewById(Resource.Id.Grid_List4);
            holder.Label1 = view.FindViewById<TextView>(Resource.Id.Grid_List_Label1);
            holder.Label2 = view.FindViewById<TextView>(Resource.Id.Grid_List_Label2);
            holder.Label3 = view.FindViewById<TextView>(Resource.Id.Grid_List_Label3);
            holder.Label4 = view.FindViewById<TextView>(Resource.Id.Grid_List_Label4);
            holder.Value1 = view.FindViewById<TextView>(Resource.Id.Grid_List_Value1);
            holder.Value2 = view.FindViewById<TextView>(Resource.Id.Grid_List_Value2);
            holder.Value3 = view.FindViewById<TextView>(Resource.Id.Grid_List_Value3);
            holder.Value4 = view.FindViewById<TextView>(Resource.Id.Grid_List_Value4);

            return holder;
        }

        private string GetLabel(GridDataSet dataSet, string key)
        {
            return dataSet.Columns[key].DisplayName;
        }

        private void HandleRowClick(object sender, EventArgs e)
        {
            // sender is the row view, whose Tag holds the holder set in GetView, so RowIndex is
            // the position last bound to it.
            GridListRowHolder viewHolder = ((sender as View).Tag as GridListRowHolder);
            OnItemClicked?.Invoke(viewHolder.RowIndex);
        }

        private class GridListRowHolder : BaseAdapterItemHolder
        {
            public ImageView Icon1;
            public ImageView Icon2;
            public TextView Title;
            public View Container1;
            public View Container2;
            public View Container3;
            public View Container4;
            public TextView Label1;
            public TextView Label2;
            public TextView Label3;
            public TextView Label4;
            public TextView Value1;
            public TextView Value2;
            public TextView Value3;
            public TextView Value4;
        }

        /// <summary>
        /// Derives from Java.Lang.Object so it can implement the Java listener interface. It
        /// reports the row view captured at creation, which is the view the listener was set on.
        /// </summary>
        private class GridListRowListener : Java.Lang.Object, View.IOnClickListener
        {
            private GridListAdapter mParent;
            private View mParentView;

            public GridListRowListener(GridListAdapter parent, View parentView)
                : base()
            {
                mParent = parent;
                mParentView = parentView;
            }

            public void OnClick(View v)
            {
                mParent.HandleRowClick(mParentView, EventArgs.Empty);
            }
        }
    }
}
