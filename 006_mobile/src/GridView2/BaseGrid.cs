/*
 * A LinearLayout that inflates a column header, a horizontal scroll view and a list from one
 * layout, then keeps them moving together sideways. Initialize wires header column clicks and the
 * main scroll view's scroll events; a subclass then assigns Adapter, which links the adapter to
 * that scroll view and re-raises its row, cell and scroll events as the grid's own events. SetData
 * needs the adapter first. It can rebuild column infos and measured widths, hands data and columns
 * to the adapter, then sizes the header and an invisible spacer that sets the scrollable width.
 * List touches are shifted and forwarded to the scroll view, so a sideways drag on the rows
 * scrolls the whole grid.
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
using Java.Lang;
using Android.Util;

using System.ComponentModel;

using VELSANIA.UI.Common.Controls.GridView2.Column;

namespace VELSANIA.UI.Common.Controls.GridView2
{
	///<summary>
	///Reusable grid that can be used in different dialogs in VELSANIA application
	/// Inherit this class to create larger scale grids
	///</summary>
	public abstract class BaseGrid : LinearLayout
	{
		/// <summary>
		/// Kept from Initialize and used for every later column header and inflater this grid
		/// creates.
		/// </summary>
		private Context mContext = null;

		private BaseGridHeader mGridHeader = null;
		private GridListView mGridList = null;
		private GridHorizontalScrollView mMainScrollView = null;

		private BaseGridAdapter mAdapter = null;

		private View mView = null;

		/// <summary>
		/// Its width is set to the first column's width, so the fixed leading part of the header
		/// lines up with the first cell of each row.
		/// </summary>
		private View mEntityHeader;

		/// <summary>
		/// Initialize an instance of BaseGrid
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="attrs">Attributes.</param>
		public BaseGrid(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			// Initialize runs here, so the scroll view, list and header exist before the Adapter
			// setter uses them.
			Initialize(context);
		}

		public BaseGridAdapter Adapter
		{
			get
			{
				return mAdapter;
			}
			protected set
			{
				// The old adapter is detached first; otherwise a replaced adapter would keep
				// receiving scroll offsets and keep raising clicks into this grid.
				if (mAdapter != null)
				{
					mMainScrollView.OnScrollTo -= mAdapter.HandleOnScrollTo;
					mAdapter.RowClick -= Adapter_RowClick;
					mAdapter.CellClick -= Adapter_CellClick;
					mAdapter.ScrollChange -= Adapter_ScrollChange;
				}

				mAdapter = value;

				if (mGridList != null)
				{
					mGridList.Adapter = value;
				}

				if (mAdapter != null)
				{
					// From here on, the main scroll view pushes each horizontal offset into the
					// adapter, which stores it and relays it to every row scroller it has created.
					mMainScrollView.OnScrollTo += mAdapter.HandleOnScrollTo;
					mAdapter.RowClick += Adapter_RowClick;
					mAdapter.CellClick += Adapter_CellClick;
					mAdapter.ScrollChange += Adapter_ScrollChange;
				}
			}
		}

		public event EventHandler<ColumnHeaderClickEventArgs> ColumnHeaderClick;
		public event EventHandler<CellClickEventArgs> CellClick;
		public event EventHandler<RowClickEventArgs> ItemClick;
		public event EventHandler<ScrollChangedEventArgs> ScrollChanged;

		/// <summary>
		/// Returns 0 if the scroll view was not found in the layout.
		/// </summary>
		public int GetScrollX()
		{
			if (mMainScrollView != null)
			{
				return this.mMainScrollView.ScrollX;
			}
			else return 0;
		}

		public int GetScrollY()
		{
			if (mMainScrollView != null)
			{
				return this.mMainScrollView.ScrollY;
			}
			else return 0;
		}

		/// <summary>
		/// Initialize the grid
		/// </summary>
		/// <param name="context">Context.</param>
		public void Initialize(Android.Content.Context context)
		{
			this.mContext = context;

			// Passing this grid as root attaches the inflated children to it, so the lookups below
			// search this grid's own layout.
			mView = LayoutInflater.From(mContext).Inflate(Resource.Layout.grid2, this);

			this.mGridHeader = mView.FindViewById<BaseGridHeader>(Resource.Id.SGH_GridHeader);
			this.mMainScrollView = mView.FindViewById<GridHorizontalScrollView>(Resource.Id.Grid_HScroll);
			this.mGridList = mView.FindViewById<GridListView>(Resource.Id.List_KeyValues);
			this.mEntityHeader = mView.FindViewById(Resource.Id.Grid_Txt_Entity_Header);

			this.mGridHeader.ColumnHeaderClick += (object obj, ColumnHeaderClickEventArgs e) =>
			{
				OnColumnHeaderClick(e);
			};

			mMainScrollView.OnScrollTo += HandleMainScrollView_ScrollChanged;

			// Each list touch is shifted by the gap between the list's and the scroll view's X
			// positions, which puts it in the scroll view's coordinates, and is then fed to the
			// scroll view. The shift is applied to the same event object the list goes on to
			// handle itself.
			mGridList.OnTouch += (ev) =>
			{
				ev.OffsetLocation(mGridList.GetX() - mMainScrollView.GetX(), 0);
				mMainScrollView.OnTouchEvent(ev);
			};
		}

		/// <summary>
		/// The header follows the main scroll view to the same x before ScrollChanged is raised, so
		/// listeners see a header that already matches.
		/// </summary>
		private void HandleMainScrollView_ScrollChanged(HorizontalScrollView source, int x, int y)
		{
			this.mGridHeader.HandleOnScrollTo(source, x, y);

			if (this.ScrollChanged != null)
			{
				this.ScrollChanged(this, new ScrollChangedEventArgs(x, y));
			}
		}
			
		private void Adapter_RowClick(RowClickEventArgs e)
		{
			if (this.ItemClick != null)
			{
				this.ItemClick(this, e);
			}
		}

		/// <summary>
		/// Only tappable cells surface as CellClick; a tap reported on a non-tappable cell is
		/// raised as a click on its whole row instead, looked up through the adapter by the
		/// position captured when the row was bound.
		/// </summary>
		private void Adapter_CellClick(CellClickEventArgs e)
		{
			if (e.CellData.EnableTap)
			{
				if (this.CellClick != null)
				{
					this.CellClick(this, e);
				}
			}
			else
			{
				var javaObj = mAdapter.GetItem(e.Position);
				var row = JavaTypeConverter.ToNetObject<Core.Grid.GridRowData>(javaObj);

				if (this.ItemClick != null)
				{
					this.ItemClick(this, new RowClickEventArgs(row));
				}
			}
		}
			
		/// <summary>
		/// Default setup makes one text column per entry of data.Columns, keyed like the row cells;
		/// subclasses can override it to pick other column kinds, but MeasureColumnWidth then still
		/// expects one entry per data column, in the same order.
		/// </summary>
		protected virtual void InitializeColumnInfo(Core.Grid.GridDataSet data)
		{
			foreach (var col in data.Columns)
			{
				var key = col.Key;
				mColumnInfos.Add(col.Key, new TextColumnInfo(new ColumnHeader(mContext), col.Value) { Key = col.Key });
			}
		}

		/// <summary>
		/// Keyed by column key; the first entry is treated as the fixed entity column by SetHeader,
		/// SetScroll and the adapter's row binding.
		/// </summary>
		protected Dictionary<string, BaseColumnInfo> mColumnInfos = new Dictionary<string, BaseColumnInfo>();

		/// <summary>
		/// A row scroller that moved itself pushes the main scroll view to its offset, which then
		/// spreads to the header and the other rows.
		/// </summary>
		private void Adapter_ScrollChange(object sender, View.ScrollChangeEventArgs e)
		{
			mMainScrollView.ScrollTo(e.ScrollX, e.ScrollY);
		}

		/// <summary>
		/// Each column becomes as wide as its widest cell across all sections and rows, or its
		/// header if wider: cells of 80 and 120 with a header of 100 give 120. Columns are matched
		/// to mColumnInfos by index, so ElementAt throws if there are fewer infos than data
		/// columns.
		/// </summary>
		private void MeasureColumnWidth(Core.Grid.GridDataSet data)
		{
			var columnHeader = new ColumnHeader(mContext);
			for (int index = 0; index < data.Columns.Count; index++)
			{
				var columnInfo = mColumnInfos.ElementAt(index);
				var columnWidth = 0;
				foreach (var section in data.Sections)
				{
					foreach (var row in section.Value.Rows)
					{
						var width = columnInfo.Value.GetMeasuredWidth(LayoutInflater.From(mContext), row.Value.Cells[columnInfo.Key]);
						columnWidth = width > columnWidth ? width : columnWidth;
					}
				}
				
				// One ColumnHeader instance is reused to measure every header text.
				var headerWidth = columnHeader.GetMeasuredWidth(LayoutInflater.From(mContext), columnInfo.Value.Data);
				columnInfo.Value.Width = columnWidth > headerWidth ? columnWidth : headerWidth; 
			}
		}

		/// <summary>
		/// Set the data to be displayed on the grid
		/// </summary>
		/// <param name="data">Data.</param>
		public void SetData(Core.Grid.GridDataSet data, bool initializeColumn = true)
		{
			if (mAdapter == null)
			{
				throw new System.Exception("Adapter must be assigned");
			}

			// With false, the current columns, widths, header and spacer stay as they are and only
			// the rows are refreshed.
			if (initializeColumn)
			{
				mColumnInfos.Clear();
				InitializeColumnInfo(data);
				MeasureColumnWidth(data);
			}

			// The adapter receives this same dictionary instance, so later changes to mColumnInfos
			// are seen the next time rows are bound.
			mAdapter.SetData(data, mColumnInfos);

			if (initializeColumn)
			{
				SetHeader(mColumnInfos);
				SetScroll(mColumnInfos);
			}

			// Every SetData resets the sort indicator to ascending on the first column. An empty
			// column set yields the default pair, which the comparison detects, and then nothing
			// is marked.
			var sortcolumn = this.mColumnInfos.FirstOrDefault();

			if (!sortcolumn.Equals(new KeyValuePair<string, BaseColumnInfo>()))
			{
				this.mGridHeader.UpdateSortCursors(sortcolumn.Key, ListSortDirection.Ascending);
			}
		}

		public void UpdateSortCursors(string key, ListSortDirection sortDirection)
		{
			this.mGridHeader.UpdateSortCursors(key, sortDirection);
		}

		/// <summary>
		/// The spacer's width is the sum of every column but the first, which stays fixed outside
		/// the scroll area; widths 100, 80 and 60 give 140. That width is what the main scroll view
		/// can scroll across.
		/// </summary>
		private void SetScroll(Dictionary<string, BaseColumnInfo> columns)
		{
			var scrollerIndicatorHolder = mView.FindViewById<LinearLayout>(Resource.Id.Grid_Table);
			scrollerIndicatorHolder.RemoveAllViews();

			var scrollerIndicator = new TextView(mContext);

			var totalWidth = 0;
			var isFirst = true;
			foreach (var column in columns)
			{
				if (isFirst)
				{
					isFirst = false;
					continue;
				}
				totalWidth += column.Value.Width;
			}
			scrollerIndicator.SetWidth(totalWidth);

			scrollerIndicatorHolder.AddView(scrollerIndicator);
		}

		/// <summary>
		/// With no columns, the entity header shrinks to 0 and the header is made invisible, which
		/// still keeps its layout space.
		/// </summary>
		public void SetHeader(Dictionary<string, BaseColumnInfo> columnInfos)
		{
			if (columnInfos.Count > 0)
			{
				this.mEntityHeader.LayoutParameters.Width = columnInfos.First().Value.Width;

				this.mGridHeader.SetColumns(columnInfos);
				this.mGridHeader.Visibility = ViewStates.Visible;
			}
			else
			{
				this.mEntityHeader.LayoutParameters.Width = 0;

				this.mGridHeader.SetColumns(columnInfos);
				this.mGridHeader.Visibility = ViewStates.Invisible;
			}
		}

		protected void OnColumnHeaderClick(ColumnHeaderClickEventArgs e)
		{
			if (this.ColumnHeaderClick != null)
			{
				this.ColumnHeaderClick(this, e);
			}
		}

		/// <summary>
		/// Does nothing if the scroll view was not found.
		/// </summary>
		public void ScrollMainScrollViewTo(int x, int y)
		{
			if (this.mMainScrollView != null)
				this.mMainScrollView.ScrollTo(x, y);
		}
	}
}
