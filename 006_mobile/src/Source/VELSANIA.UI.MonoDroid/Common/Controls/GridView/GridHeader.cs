/*
 * The header row of the grid: it inflates the header layout into itself and builds one clickable
 * cell per column on the UI thread. Entity columns go into one container and all other columns
 * into another. The sort up/down images of each cell are kept by column key, so the arrows can be
 * refreshed from each column's SortRow. Clicking a cell raises ColumnHeaderClick and then
 * refreshes the arrows. Subclasses supply the cell layout and fill each cell. A scroll view that
 * the user cannot control is moved by HandleOnScrollTo.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace VELSANIA.UI.Common.Controls.GridView
{
	public abstract class BaseGridHeader : LinearLayout
	{
		protected Context mContext;
		private View mView = null;
		private GridHorizontalScrollView mScrollLayout;
		private Dictionary<string, SortHolder> mHeaderCells = new Dictionary<string, SortHolder>();
		private LinearLayout mEntityLayout;
		private LinearLayout mKeyValuesLayout;
		private int mGridHeaderCellLayoutRes;

		protected abstract int GetGridHeaderCellLayoutRes();
		protected abstract void PopulateGridHeaderCell(View cell, GridColumnData columnData);

		public event EventHandler<ColumnHeaderClickEventArgs> ColumnHeaderClick;

		public BaseGridHeader(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
			Initialize(context);
		}

		private void Initialize(Context context)
		{
			mContext = context;
			// This virtual call runs from the base constructor, before the subclass constructor
			// body. An override must therefore not depend on fields that the subclass constructor
			// sets.
			mGridHeaderCellLayoutRes = GetGridHeaderCellLayoutRes();

			mView = LayoutInflater.From(mContext).Inflate(Resource.Layout.grid_header, this);
			mScrollLayout = mView.FindViewById<GridHorizontalScrollView>(Resource.Id.GridHeader_HScroll);
			// The scroll view is disabled and cannot take focus, so the user cannot scroll it
			// directly. Its position is driven through HandleOnScrollTo.
			mScrollLayout.Focusable = mScrollLayout.FocusableInTouchMode = false;
			mScrollLayout.Enabled = false;
			mScrollLayout.LogTag = "MainScroll";
			mEntityLayout = mView.FindViewById<LinearLayout>(Resource.Id.GridHeader_Entity);
			mKeyValuesLayout = mView.FindViewById<LinearLayout>(Resource.Id.GridHeader_KeyValues);
		}

		public void SetColumns(IEnumerable<GridColumnData> columns)
		{
			((Activity)mContext).RunOnUiThread(()=>
			{
				mHeaderCells.Clear();
				mEntityLayout.RemoveAllViews();
				mKeyValuesLayout.RemoveAllViews();

				foreach (var col in columns)
				{
					LinearLayout cell = (LinearLayout)LayoutInflater.From(mContext).Inflate(mGridHeaderCellLayoutRes, null);
					PopulateGridHeaderCell(cell, col);
					// The cell width comes from col.Width, so the column widths must already be
					// computed when this runs.
					cell.LayoutParameters = new ViewGroup.LayoutParams(col.Width, ViewGroup.LayoutParams.WrapContent);
					cell.Click += delegate
					{
						// The event is raised before the arrows are refreshed from the same
						// columns. A handler that updates SortRow synchronously therefore has its
						// change shown straight away.
						OnColumnHeaderClick(new ColumnHeaderClickEventArgs(col));
						UpdateSortCursors(columns);
					};

					if (col.IsEntity)
					{
						mEntityLayout.AddView(cell);
					}
					else
					{
						mKeyValuesLayout.AddView(cell);
					}

					var sortUpImage = cell.FindViewById<ImageView>(Resource.Id.GridHeader_Sort_Up);
					var sortDownImage = cell.FindViewById<ImageView>(Resource.Id.GridHeader_Sort_Down);
					// If two columns share a key, only the first cell's images are kept, and the
					// later cell's arrows are never updated.
					if (!mHeaderCells.ContainsKey(col.Key))
						mHeaderCells.Add(col.Key, new SortHolder (sortUpImage, sortDownImage));
				}

				UpdateSortCursors(columns);
			});
		}

		public void UpdateSortCursors(IEnumerable<GridColumnData> columns)
		{
			foreach (var col in columns)
			{
				if (mHeaderCells.ContainsKey(col.Key))
				{
					var holder = mHeaderCells[col.Key];
					var sortUpImage = holder.SortUpImage;
					var sortDownImage = holder.SortDownImage;
					// A SortRow of true shows only the up arrow and false only the down arrow.
					// Null hides both.
					if (col.SortRow.HasValue)
					{
						if (col.SortRow.Value)
						{
							sortUpImage.Visibility = ViewStates.Visible;
							sortDownImage.Visibility = ViewStates.Gone;
						}
						else
						{
							sortUpImage.Visibility = ViewStates.Gone;
							sortDownImage.Visibility = ViewStates.Visible;
						}
					}
					else
					{
						sortUpImage.Visibility = ViewStates.Gone;
						sortDownImage.Visibility = ViewStates.Gone;
					}
				}
			}
		}

		public void HandleOnScrollTo(HorizontalScrollView source, int x, int y)
		{
			mScrollLayout.HandleOnScrollTo(source, x, y);
		}

		protected void OnColumnHeaderClick(ColumnHeaderClickEventArgs e)
		{
			// Without subscribers the event is null, and a click does nothing beyond the arrow
			// refresh.
			if (ColumnHeaderClick != null)
			{
				ColumnHeaderClick(this, e);
			}
		}

		private class SortHolder
		{
			public ImageView SortUpImage { get; set; }

			public ImageView SortDownImage { get; set; }

			public SortHolder(ImageView sortUpImage, ImageView sortDownImage)
			{
				SortUpImage = sortUpImage;
				SortDownImage = sortDownImage;
			}
		}
	}
}
