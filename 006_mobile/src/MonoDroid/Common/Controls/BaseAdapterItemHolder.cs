namespace VELSANIA.UI.Common.Controls
{
	/// <summary>
	/// The views of an adapter's row, kept in the row view's Tag, with where the row is.
	/// </summary>
	public class BaseAdapterItemHolder : Java.Lang.Object
	{
		public int Position;
		public int SectionIndex;
		public int RowIndex;
	}
}
