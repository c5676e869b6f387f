using System;
using Android.Views;

namespace VELSANIA.UI.RichObject.InlineDetail
{
    /// <summary>
    /// Carries the clicked view and its adapter position to click handlers.
    /// </summary>
    public class RichedObjectDetailAdapterClickEventArgs : EventArgs
    {
		/// <summary>
		/// Gets or sets the view.
		/// </summary>
		/// <value>The view.</value>
        public View View { get; set; }

        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        /// <value>The position.</value>
        public int Position { get; set; }
    }
}
