using Android.Content;
using Android.Util;

namespace VELSANIA.UI.Common.Controls.GridView2
{
	/// <summary>
	/// A grid of text cells.
	/// </summary>
	public class Grid : BaseGrid
	{
		public Grid(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Adapter = new BaseGridAdapter(context);
		}
	}
}
