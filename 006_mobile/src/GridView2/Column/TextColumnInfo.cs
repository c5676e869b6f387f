using Android.Views;
using Android.Widget;
using VELSANIA.Core.Grid;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.UI.Common.Controls.GridView2.Column
{
	/// <summary>
	/// A column of text cells.
	/// </summary>
	public class TextColumnInfo : BaseColumnInfo
	{
		public TextColumnInfo(ColumnHeader header, ObjMetadata data) : base(data)
		{
		}

		public override View CreateView(LayoutInflater inflater)
		{
			return inflater.Inflate(Resource.Layout.grid2_text_cell, null);
		}

		public override int GetMeasuredWidth(LayoutInflater inflater, GridCellData cell)
		{
			var text = CreateView(inflater).FindViewById<TextView>(Resource.Id.GridCell_Txt_Content);
			return (int)text.Paint.MeasureText(cell.Value ?? string.Empty);
		}
	}
}
