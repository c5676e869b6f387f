namespace VELSANIA.UI.Common.Controls
{
	/// <summary>
	/// A row of a selection list: what it shows, the value it stands for (Tag), and whether it is (and was) selected.
	/// </summary>
	public class ListItemSelectable<T>
	{
		public string Id { get; set; }
		public string Caption { get; set; }
		public string SubCaption { get; set; }
		public T Tag { get; set; }
		public bool IsSelected { get; set; }
		public bool IsPreviousSelected { get; set; }
	}
}
