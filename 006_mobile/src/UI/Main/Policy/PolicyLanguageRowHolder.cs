/*
 * Caches the title view of a recycled policy language row.
 */
using Android.Views;
using Android.Widget;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.Main.Policy
{
	public class PolicyLanguageRowHolder : BaseAdapterItemHolder
	{
		public TextView TextTitle;
	}
}
