/*
 * Caches the left icon, text and right icon views of a recycled right menu row.
 */
using Android.Views;
using Android.Widget;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.Main.RightMenu
{
	public class RightMenuHolder : BaseAdapterItemHolder
	{
		public ImageView LeftIcon;
		public ImageView RightIcon;
		public TextView Text;
	}
}
