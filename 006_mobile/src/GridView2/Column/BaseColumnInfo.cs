using Android.Views;
using VELSANIA.Core.Grid;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.UI.Common.Controls.GridView2.Column
{
	/// <summary>
	/// A column of a grid: its key, width and metadata, and how its cells are made and measured.
	/// </summary>
	public abstract class BaseColumnInfo
	{
		protected BaseColumnInfo(ObjMetadata data)
		{
			Data = data;
		}

		public string Key { get; set; }

		public int Width { get; set; }

		public ObjMetadata Data { get; private set; }

		public abstract View CreateView(LayoutInflater inflater);

		public virtual BaseCellViewHolder CreateViewHolder(View view)
		{
			return new BaseCellViewHolder(view);
		}

		public abstract int GetMeasuredWidth(LayoutInflater inflater, GridCellData cell);
	}
}
