/*
 * Caches a detail row's title and content text views so recycled rows skip lookups.
 */
using Android.Widget;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.Main.ChangeLog.Detail
{
	public class ChangeLogObjectDetailPageRowHolder : BaseAdapterItemHolder
	{
		public TextView TextTitle;
		public TextView TextContent;
	}
}
