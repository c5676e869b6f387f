/*
 * After a resize, this list view scrolls a selected key-value row back into view; a
 * SelectedKvPosition of -1, the initial value, means no row is selected.
 */
using Android.Content;
using Android.Util;
using Android.Widget;

namespace VELSANIA.Plugins.Climate.UI
{
	public class ClimateDetailListView : ListView
	{
		public int SelectedKvPosition { get; set; }

		public ClimateDetailListView (Context context) : base (context)
		{
			Initialize ();
		}

		public ClimateDetailListView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Initialize ();
		}

		private void Initialize()
		{
			SelectedKvPosition = -1;
		}

		protected override void OnSizeChanged (int w, int h, int oldw, int oldh)
		{
			base.OnSizeChanged (w, h, oldw, oldh);

			if (SelectedKvPosition == -1) {
				return;
			}

			var c = GetChildAt (0);
			if (c == null) {
				return;
			}

			// we had a height forming issue so a view might not be created at this point
			var cellHeight = c.Height;
			// A row below the last visible row, or at or after the row under the bottom-centre
			// point, is placed one row height below the top.
			if (SelectedKvPosition > LastVisiblePosition) {
				SetSelectionFromTop (SelectedKvPosition, cellHeight);
				return;
			}

			var firstFullyVisiblePosition = PointToPosition (w/2, h);
			if (SelectedKvPosition >= firstFullyVisiblePosition) {
				SetSelectionFromTop (SelectedKvPosition, cellHeight);
			}
		}
	}
}
