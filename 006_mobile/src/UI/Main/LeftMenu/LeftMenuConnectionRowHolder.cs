/*
 * Caches one connection row's icon, two texts and progress bar, so they're looked up only once.
 */
using Android.Widget;

using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.Main.LeftMenu
{
	public class LeftMenuConnectionRowHolder : BaseAdapterItemHolder
	{
		public ImageView Image1;
		public TextView Text1;
		public TextView Text2;
		public ProgressBar Progress;

		public LeftMenuConnectionRowHolder()
		{
		}
	}
}
