using System;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;

namespace VELSANIA.UI.RichObject.InlineDetail
{
    /// <summary>
    /// The constructor binds no views, so TextTitle stays null until a caller assigns it.
    /// </summary>
    public class RichedObjectDetailPageErrorRowHolder : RecyclerView.ViewHolder
    {

		/// <summary>
		/// Gets or sets the text title.
		/// </summary>
		/// <value>The text title.</value>
        public TextView TextTitle;

        /// <summary>
        /// Initializes a new instance of the <see cref="MOB.UI.RichObject.InlineDetail.RichedObjectDetailPageErrorRowHolder"/> class.
        /// </summary>
        /// <param name="itemView">Item view.</param>
        /// <param name="clickListener">Click listener.</param>
        public RichedObjectDetailPageErrorRowHolder(View itemView, Action<View, int> clickListener)
            : base(itemView)
        {
        }
    }
}
