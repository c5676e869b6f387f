using System;
using System.Collections.Generic;
using System.ComponentModel;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using VELSANIA.UI.Common.Controls.GridView2.Column;

namespace VELSANIA.UI.Common.Controls.GridView2
{
	/// <summary>
	/// The grid's column headers (the first column fixed, the others scrolled with the rows); a tap on one asks to sort
	/// by it, and the sorted column shows its direction.
	/// </summary>
	public class BaseGridHeader : LinearLayout
	{
		private readonly Dictionary<string, View> mHeaderCells = new Dictionary<string, View>();
		private GridHorizontalScrollView mScrollLayout;
		private LinearLayout mEntityLayout;
		private LinearLayout mKeyValuesLayout;

		public event EventHandler<ColumnHeaderClickEventArgs> ColumnHeaderClick;

		public BaseGridHeader(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			var view = LayoutInflater.From(context).Inflate(Resource.Layout.grid2_header, this);
			mScrollLayout = view.FindViewById<GridHorizontalScrollView>(Resource.Id.GridHeader_HScroll);
			mEntityLayout = view.FindViewById<LinearLayout>(Resource.Id.GridHeader_Entity);
			mKeyValuesLayout = view.FindViewById<LinearLayout>(Resource.Id.GridHeader_KeyValues);
		}

		public void SetColumns(Dictionary<string, BaseColumnInfo> columns)
		{
			mHeaderCells.Clear();
			mEntityLayout.RemoveAllViews();
			mKeyValuesLayout.RemoveAllViews();
			var header = new ColumnHeader(Context);
			foreach (var column in columns.Values)
			{
				var cell = header.CreateView(LayoutInflater.From(Context), column.Data);
				cell.LayoutParameters = new ViewGroup.LayoutParams(column.Width, ViewGroup.LayoutParams.WrapContent);
				cell.Click += (sender, e) => ColumnHeaderClick?.Invoke(this, new ColumnHeaderClickEventArgs(column));
				(mHeaderCells.Count == 0 ? mEntityLayout : mKeyValuesLayout).AddView(cell);
				mHeaderCells[column.Key] = cell;
			}
		}

		public void UpdateSortCursors(string key, ListSortDirection sortDirection)
		{
			foreach (var cell in mHeaderCells)
			{
				bool sorted = cell.Key == key;
				cell.Value.FindViewById(Resource.Id.GridHeader_Sort_Up).Visibility = sorted && sortDirection == ListSortDirection.Ascending ? ViewStates.Visible : ViewStates.Gone;
				cell.Value.FindViewById(Resource.Id.GridHeader_Sort_Down).Visibility = sorted && sortDirection == ListSortDirection.Descending ? ViewStates.Visible : ViewStates.Gone;
			}
		}

		public void HandleOnScrollTo(HorizontalScrollView source, int x, int y)
		{
			mScrollLayout.ScrollTo(x, y);
		}
	}
}
