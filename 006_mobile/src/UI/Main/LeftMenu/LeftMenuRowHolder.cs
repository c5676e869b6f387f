/*
 * Caches the child views of one left menu row so that recycled rows skip repeated FindViewById
 * lookups.
 */
using Android.Views;
using Android.Widget;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.Main.LeftMenu
{
	public class LeftMenuRowHolder : BaseAdapterItemHolder
	{
		public ImageView Icon;
		public TextView Text;
		public ViewGroup CounterContainer;
		public TextView CounterText;
	}
}
