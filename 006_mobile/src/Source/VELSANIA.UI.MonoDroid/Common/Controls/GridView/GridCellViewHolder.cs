using Android.Views;
using Android.Widget;

namespace VELSANIA.UI.Common.Controls.GridView
{
	/// <summary>
	/// The views of a grid cell: its text and two icons.
	/// </summary>
	public class GridCellViewHolder : IGridCellViewHolder
	{
		public ViewGroup CellContainer { get; set; }
		public TextView CellText { get; set; }
		public ImageView CellImage1 { get; set; }
		public ImageView CellImage2 { get; set; }
	}
}
