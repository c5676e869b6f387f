/*
 * Caches the icon, label and check control of a recycled toggle row. RowChecked is a separate
 * plain record of an icon, a text and a checked state.
 */
using Android.Views;
using Android.Widget;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.Main.RightMenu
{
	public class RightMenuRowToggleHolder : BaseAdapterItemHolder
	{
		public ImageView Image1;
		public TextView Text1;
		public CompoundButton CompoundView1;
	}

	public class RowChecked
	{
		public int IconResId { get; set; }
		public string Text { get; set; }
		public bool IsChecked { get; set; }
	}
}
