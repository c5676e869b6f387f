using Android.Views;
using Android.Widget;
using VELSANIA.Core.Grid;

namespace VELSANIA.UI.Common.Controls.GridView2.Column
{
	/// <summary>
	/// The view of a grid cell; it shows the cell's value in its text.
	/// </summary>
	public class BaseCellViewHolder
	{
		public BaseCellViewHolder(View view)
		{
			View = view;
		}

		public View View { get; private set; }

		public virtual void UpdateViewValue(GridCellData cell, BaseCellViewHolder holder)
		{
			var text = holder.View as TextView ?? holder.View.FindViewById<TextView>(Resource.Id.GridCell_Txt_Content);
			text.Text = cell.Value;
		}
	}
}
