/*
 * Feeds the grid's list by flattening a data set of sections and rows into list positions, and
 * binds each row view from the column infos the grid passes in. Count, GetItem, GetActualPosition
 * and GetItemViewType share one mapping in which a section can take a header slot before its rows,
 * switched by NeedDisplaySection. Each row view has its own inner horizontal scroller. The adapter
 * stores the last shared offset from HandleOnScrollTo, applies it when a row is bound, and relays
 * offsets through OnScrollTo to every scroller it has created. Clicks on rows and on tappable
 * cells leave through listeners that are created at bind time and raise RowClick and CellClick.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using Java.Lang;
using Android.Graphics;
using VELSANIA.UI.Common.Controls.GridView2.Column;

namespace VELSANIA.UI.Common.Controls.GridView2
{
	/// <summary>
	/// Base grid adapter.
	/// </summary>
	public class BaseGridAdapter : BaseAdapter
	{
		#region Events
		/// <summary>
		/// Occurs when scroll change.
		/// </summary>
		public event EventHandler<View.ScrollChangeEventArgs> ScrollChange;
		/// <summary>
		/// Occurs when row click.
		/// </summary>
		public event Action<RowClickEventArgs> RowClick;
		/// <summary>
		/// Occurs when cell click.
		/// </summary>
		public event Action<CellClickEventArgs> CellClick;
		/// <summary>
		/// Occurs when scroll to.
		/// </summary>
		public event GridHorizontalScrollView.OnScrollToHandler OnScrollTo;
		#endregion
		protected Context mContext;
		protected LayoutInflater mInflater;
		private Core.Grid.GridDataSet mData;

		/// <summary>
		/// Last offset received from the main scroll view; new and recycled rows are snapped to it
		/// when bound, so they start aligned with the rest of the grid.
		/// </summary>
		private int mScrollX = 0;
		private int mScrollY = 0;

		/// <summary>
		/// After SetData this is the grid's own dictionary; it starts empty so that binding before
		/// SetData finds no columns.
		/// </summary>
		protected Dictionary<string, BaseColumnInfo> mColumnInfos;
		
		public BaseGridAdapter(Context c)
		{
			mContext = c;
			mInflater = LayoutInflater.From(c);
			// An empty data set lets Count and GetItem run before SetData is called.
			mData = new Core.Grid.GridDataSet();
			mColumnInfos = new Dictionary<string, BaseColumnInfo>();
		}		
				
		/// <summary>
		/// NotifyDataSetChanged makes the list ask again for Count and rebind its visible rows
		/// against the new data and columns.
		/// </summary>
		public void SetData(Core.Grid.GridDataSet data, Dictionary<string, BaseColumnInfo> columnInfos)
		{
			mData = data;
			this.mColumnInfos = columnInfos;
			this.NotifyDataSetChanged();
		}

		/// <summary>
		/// Sums the rows of every section, plus one header slot per section when headers are shown:
		/// sections of 3 and 2 rows give 5, or 7 with headers.
		/// </summary>
		public override int Count
		{
			get
			{
				int size = 0;
				for (int i = 0; i < mData.SectionsCount(); i++)
				{
					if (NeedDisplaySection())
						size++;
					size += mData.RowsCount(i);
				}

				return size;
			}
		}

		/// <summary>
		/// The default false maps positions straight onto rows, with no header slots.
		/// </summary>
		protected virtual bool NeedDisplaySection()
		{
			return false;
		}


		/// <summary>
		/// A header slot returns the wrapped section data and a row slot returns wrapped row data,
		/// so callers must know which kind a position holds.
		/// </summary>
		public override Java.Lang.Object GetItem(int position)
		{
			if (NeedDisplaySection())
			{
				int section, row;
				GetActualPosition(position, out section, out row);

				if (row == -1)
				{
					return JavaTypeConverter.ToJavaObject<Core.Grid.GridSectionData>(mData.Sections.ElementAt(section).Value);
				}
				else
				{
					return JavaTypeConverter.ToJavaObject<Core.Grid.GridRowData>(mData.Sections.ElementAt(section).Value.Rows.ElementAt(row).Value);
				}
			}
			else
			{
				// Without headers, the sections are walked while counting rows already passed:
				// with sections of 3 and 2 rows, position 4 lands in the second section at row 4 -
				// 3 = 1. A position past the last row throws.
				int count = 0;
				for (int i = 0; i < mData.SectionsCount(); i++)
				{
					if (position < count + mData.RowsCount(i))
					{
						return JavaTypeConverter.ToJavaObject<Core.Grid.GridRowData>(mData.Sections.ElementAt(i).Value.Rows.ElementAt(position - count).Value);
					}
					count += mData.RowsCount(i);
				}

				throw new System.IndexOutOfRangeException();
			}
		}

		/// <summary>
		/// Each section occupies headerCount plus its row count in slots. With headers and sections
		/// of 3 and 2 rows, position 4 is the second section's header (row -1) and position 5 gives
		/// row 5 - 4 - 1 = 0. A position outside every section leaves both outputs at -1.
		/// </summary>
		protected void GetActualPosition(int position, out int section, out int row)
		{
			section = -1;
			row = -1;
			int sectionIndex = 0;
			int indexCount = 0;
			int headerCount = NeedDisplaySection() ? 1 : 0;
			for (int i = 0; i < mData.SectionsCount(); i++)
			{				
				var sectionItem = mData.Sections.ElementAt(i);

				if (indexCount <= position && position < indexCount + mData.RowsCount(i) + headerCount)
				{					
					if (headerCount == 1 && position == indexCount)
					{
						section = sectionIndex;
						row = -1;
					}
					else
					{
						section = sectionIndex; 
						row = position - indexCount - headerCount;
					}
					return;
				}
				indexCount += mData.RowsCount(i) + headerCount;
				sectionIndex++;
			}
		}

		/// <summary>
		/// The id is the list position itself, so it does not follow a row when the data is
		/// reordered.
		/// </summary>
		public override long GetItemId(int position)
		{
			return position;
		}

		/// <summary>
		/// Type 0 marks a section header slot and type 1 a row; without headers every position is a
		/// row.
		/// </summary>
		public override int GetItemViewType(int position)
		{
			if (NeedDisplaySection())
			{
				int section, row;
				GetActualPosition(position, out section, out row);

				if (row == -1)
				{				
					return 0;
				}
				else
				{
					return 1;
				}
			}
			else
			{
				return 1;
			}
		}

		/// <summary>
		/// Section and row are resolved once and passed to whichever builder the item type selects.
		/// </summary>
		public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
		{
			int section, row;
			GetActualPosition(position, out section, out row);

			switch (GetItemViewType(position)) {
				case 0:
					convertView = GetHeaderView(position, section, convertView, parent);
					break;
				case 1:
					convertView = GetRowView(position, section, row, convertView, parent);
					break;
				default:
					convertView = null;
					break;
			}

			return convertView;
		}

		/// <summary>
		/// Returns the recycled view unchanged, which is null when the list has none to offer.
		/// </summary>
		protected virtual View GetHeaderView(int position, int section, View convertView, ViewGroup parent)
		{
			return convertView;
		}

		/// <summary>
		/// The first use of a view inflates the row layout and caches its lookups in a holder
		/// stored on Tag; recycled views reuse that holder together with its cell views.
		/// </summary>
		protected virtual View GetRowView(int position, int section, int row, View convertView, ViewGroup parent)
		{
			GridRowViewHolder viewHolder;

			if (convertView == null)
			{
				viewHolder = new GridRowViewHolder();

				convertView = mInflater.Inflate(Resource.Layout.grid2_row, null);
              
				var scrollLayout = convertView.FindViewById<GridInnerHorizontalScrollView>(Resource.Id.GridRow_HScroll);
				scrollLayout.FocusableInTouchMode = false;
				scrollLayout.Focusable = false;
				scrollLayout.Enabled = false;

				// View.ScrollChange exists only from API 23; earlier versions use a tree observer
				// that reads this scroller's own offset whenever anything in the tree scrolls.
				if ((int)Android.OS.Build.VERSION.SdkInt >= 23)
				{
					scrollLayout.ScrollChange += ScrollLayout_ScrollChange;
				}
				else
				{
					scrollLayout.ViewTreeObserver.AddOnScrollChangedListener(new ScrollObserverListener(this, scrollLayout));
				}

				// Each new scroller stays subscribed for the adapter's lifetime, so subscriptions
				// grow with the number of row views created, not with the number of data rows.
				OnScrollTo += scrollLayout.HandleManualScrollTo;
				viewHolder.Scroller = scrollLayout;

				viewHolder.RowLayout = convertView.FindViewById<LinearLayout>(Resource.Id.GridRow_Lyt_Row);
				viewHolder.EntityLayout = convertView.FindViewById<LinearLayout>(Resource.Id.GridRow_Entity);
				viewHolder.KeyValuesLayout = convertView.FindViewById<LinearLayout>(Resource.Id.GridRow_KeyValues);

				convertView.Tag = viewHolder;
			}
			else
			{
				viewHolder = (GridRowViewHolder)convertView.Tag;
			}

			// The recycled view still holds the previous row's cells, and a view that already has
			// a parent cannot be added again, so both layouts are emptied before re-adding.
			viewHolder.EntityLayout.RemoveAllViews();
			viewHolder.KeyValuesLayout.RemoveAllViews();

			viewHolder.RowIndex = position;

			// GetItem here assumes the position holds a row; header positions are routed to
			// GetHeaderView instead.
			var rowData = JavaTypeConverter.ToNetObject<Core.Grid.GridRowData>(GetItem(position));

			PopulateGridRow(viewHolder, rowData);

			// The same listener kind goes on the row, entity and value areas, so a tap anywhere
			// not taken by a tappable cell raises RowClick with this row's data.
			viewHolder.RowLayout.SetOnClickListener(new RowClickListener(this, position, section, row, rowData.Id, rowData));
			viewHolder.EntityLayout.SetOnClickListener(new RowClickListener(this, position, section, row, rowData.Id, rowData));
			viewHolder.KeyValuesLayout.SetOnClickListener(new RowClickListener(this, position, section, row, rowData.Id, rowData));

			var isFirst = true;

			// One cell view per column key is created per holder and then reused. The first column
			// in mColumnInfos goes into the entity area and the rest into the value area, in
			// dictionary order.
			foreach (var data in mColumnInfos.Values)
			{
				if (!viewHolder.Cells.ContainsKey(data.Key))
				{
					var view = data.CreateView(mInflater);
					viewHolder.Cells[data.Key] = data.CreateViewHolder(view);
				}

				var cell = rowData.Cells[data.Key];

				// Tappable cells get a listener and become clickable. The others lose any listener
				// left from a previous row and stop being clickable, so their taps fall through to
				// the row.
				if (cell.EnableTap)
				{
					viewHolder.Cells[data.Key].View.SetOnClickListener(new CellClickListener(this, position, section, row, rowData.Id, cell));
					viewHolder.Cells[data.Key].View.Focusable = viewHolder.Cells[data.Key].View.Clickable = true;
				}
				else
				{
					viewHolder.Cells[data.Key].View.SetOnClickListener(null);
					viewHolder.Cells[data.Key].View.Focusable = viewHolder.Cells[data.Key].View.Clickable = false;
				}

				// Widths come from the grid's measurement, which keeps each cell aligned with its
				// header column.
				viewHolder.Cells[data.Key].View.LayoutParameters.Width = data.Width;
				viewHolder.Cells[data.Key].UpdateViewValue(cell, viewHolder.Cells[data.Key]);

				if (isFirst)
				{
					viewHolder.EntityLayout.AddView(viewHolder.Cells[data.Key].View);
					isFirst = false;
				}
				else
				{
					viewHolder.KeyValuesLayout.AddView(viewHolder.Cells[data.Key].View);
				}
			}

			// Applies the stored shared offset so a freshly bound row does not show the position
			// of the row it was recycled from.
			viewHolder.Scroller.ScrollTo(mScrollX, mScrollY);
			return convertView;
		}

		/// <summary>
		/// Raises ScrollChange, which the grid forwards to the main scroll view, then relays the
		/// offset to the other row scrollers; the mover skips itself. The stored offset is left
		/// untouched here and only changes through HandleOnScrollTo.
		/// </summary>
		private void ScrollLayout_ScrollChange(object sender, View.ScrollChangeEventArgs e)
		{
			if (ScrollChange != null)
				ScrollChange(sender, e);

			this.HandleManualScrollTo((HorizontalScrollView)sender, e.ScrollX, e.ScrollY);
		}

		/// <summary>
		/// Populates the grid row.
		/// </summary>
		/// <param name="viewHolder">View holder.</param>
		/// <param name="row">Row.</param>
		protected virtual void PopulateGridRow(GridRowViewHolder viewHolder, Core.Grid.GridRowData row)
		{
			// Chooses the row background by status; any status not listed leaves whatever
			// background the view already had.
			switch (row.Status)
			{
				case Core.Grid.RowStatus.STATUS_PENDING:
					viewHolder.RowLayout.SetBackgroundResource(Resource.Drawable.app_list_selector_offline);
					break;
				case Core.Grid.RowStatus.STATUS_ERROR:
					viewHolder.RowLayout.SetBackgroundResource(Resource.Drawable.app_list_selector_failed);
					break;
				case Core.Grid.RowStatus.STATUS_NONE:
					viewHolder.RowLayout.SetBackgroundResource(Resource.Drawable.app_list_selector);
					break;
			}
		}

		/// <summary>
		/// Handles the On Scroll To event for the Grid adapter.
		/// </summary>
		/// <param name="source">Source.</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		public void HandleOnScrollTo(HorizontalScrollView source, int x, int y)
		{
			mScrollX = x;
			mScrollY = y;

			if (OnScrollTo != null)
			{
				OnScrollTo(source, x, y);
			}
		}

		/// <summary>
		/// Relays the offset without storing it.
		/// </summary>
		public void HandleManualScrollTo(HorizontalScrollView source, int x, int y)
		{
			if (OnScrollTo != null)
			{
				OnScrollTo(source, x, y);
			}
		}

		/// <summary>
		/// Grid row view holder.
		/// </summary>
		protected class GridRowViewHolder : BaseAdapterItemHolder
		{
			public LinearLayout RowLayout { get; set; }
			public LinearLayout EntityLayout { get; set; }
			public LinearLayout KeyValuesLayout { get; set; }
			public Dictionary<string, BaseCellViewHolder> Cells { get; set; }

			public GridInnerHorizontalScrollView Scroller { get; set; }

			public GridRowViewHolder()
			{
				this.Cells = new Dictionary<string, BaseCellViewHolder>();
			}
		}

		/// <summary>
		/// Scroll observer listener.
		/// </summary>
		protected class ScrollObserverListener : Java.Lang.Object, ViewTreeObserver.IOnScrollChangedListener
		{
			private readonly BaseGridAdapter mParent;
			private readonly HorizontalScrollView mScrollView;

			public ScrollObserverListener(BaseGridAdapter parent, HorizontalScrollView scrollView)
			{
				this.mParent = parent;
				this.mScrollView = scrollView;
			}

			public void OnScrollChanged()
			{
				var scrollY = this.mScrollView.ScrollY;
				var scrollX = this.mScrollView.ScrollX;
				mParent.ScrollLayout_ScrollChange(this.mScrollView, new View.ScrollChangeEventArgs(mScrollView, scrollX, scrollY, -1, -1));
			}
		}

		#region On Click event Listener
		/// <summary>
		/// Holds the row data captured at bind time; only that data is put into the raised event.
		/// </summary>
		protected class RowClickListener : Java.Lang.Object, View.IOnClickListener
		{
			int mPosition;
			int mSection;
			int mRow;

			BaseGridAdapter mAdapter;
			string mId;
			Core.Grid.GridRowData mRowData;

			public RowClickListener(BaseGridAdapter adapter, int position, int section, int row, string id, Core.Grid.GridRowData rowData)
			{

				this.mAdapter = adapter;
				this.mPosition = position;
				this.mSection = section;
				this.mRow = row;
				this.mId = id;
				this.mRowData = rowData;
			}

			public void OnClick(View v)
			{
				if (mAdapter.RowClick != null)
				{
					mAdapter.RowClick(new RowClickEventArgs(mRowData));
				}
			}
		}

		/// <summary>
		/// Carries position, section, row, id and cell into the event; the grid uses the position
		/// to find the row when the cell is not tappable.
		/// </summary>
		protected class CellClickListener : Java.Lang.Object, View.IOnClickListener
		{
			int mPosition;
			int mSection;
			int mRow;

			BaseGridAdapter mAdapter;
			string mId;
			Core.Grid.GridCellData mCellData;

			public CellClickListener(BaseGridAdapter adapter, int position, int section, int row, string id, Core.Grid.GridCellData cellData)
			{
				this.mAdapter = adapter;
				this.mPosition = position;
				this.mSection = section;
				this.mRow = row;
				this.mId = id;
				this.mCellData = cellData;
			}

			public void OnClick(View v)
			{
				if (mAdapter.CellClick != null)
				{
					mAdapter.CellClick(new CellClickEventArgs(mPosition, mSection, mRow, mId, mCellData));
				}
			}
		}
		#endregion
	}
}
