using Android.Widget;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.RichObject.Detail
{
	/// <summary>
	/// Riched object detail page error row holder.
	/// </summary>
	public class RichedObjectDetailPageErrorRowHolder : BaseAdapterItemHolder
	{
		/// <summary>
		/// The text title.
		/// </summary>
		public TextView TextTitle;
	}
}
