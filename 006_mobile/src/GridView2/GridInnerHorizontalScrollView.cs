/*
 * Row-level horizontal scroller that follows the grid's shared offset: HandleManualScrollTo moves
 * it to offsets coming from any other scroller, while touches are handled by the base class but
 * reported as not consumed.
 */
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Util;
using Java.Lang;
using System;

namespace VELSANIA.UI.Common.Controls.GridView2
{
	[Register("com.VELSANIA.UI.Common.Controls.GridView2.GridInnerHorizontalScrollView")]
	public class GridInnerHorizontalScrollView : HorizontalScrollView
	{
		private static readonly bool DEBUG = false;

		public GridInnerHorizontalScrollView(Context context) : base(context) 
		{			
		}

		public GridInnerHorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) 
		{			
		}
			
		/// <summary>
		/// Unlike the main scroll view, the base interception result is returned unchanged.
		/// </summary>
		public override bool OnInterceptTouchEvent(MotionEvent ev)
		{
			if (DEBUG)
				Console.WriteLine(string.Format("Inner: OnInterceptTouchEvent"));

			return base.OnInterceptTouchEvent(ev);
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			// The base class still handles the event, yet false is returned so the touch is
			// reported as not consumed.
			var result = base.OnTouchEvent(e);

			if (DEBUG)
				Console.WriteLine(string.Format("Inner: OnTouchEvent"));

			return false;
		}

		/// <summary>
		/// Handles the Inner-HorizontalScrollView ScrollChanged event. It scroll current HorizontalScrollView when Header-HorizontalScrollView changed.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		public void HandleManualScrollTo(HorizontalScrollView sender, int x, int y)
		{                     
			// Skips the scroller that produced the offset, since it is already there.
			if (sender != this)
			{
				this.ScrollTo(x, y);
			}
		}
	}
}
