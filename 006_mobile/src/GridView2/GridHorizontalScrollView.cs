/*
 * Horizontal scroll view that drives the grid's shared sideways offset: each scroll change is
 * published through OnScrollTo, and it never reports a touch as intercepted or consumed, so its
 * children and the list keep receiving them. It remembers the last offset set outside layout and
 * reapplies it after every layout pass. It also records whether a finished gesture travelled far
 * enough to count as a scroll.
 */
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Util;
using System;

namespace VELSANIA.UI.Common.Controls.GridView2
{
	[Register("com.VELSANIA.UI.Common.Controls.GridView2.GridHorizontalScrollView")]
	public class GridHorizontalScrollView : HorizontalScrollView
	{
		public delegate void OnScrollToHandler(HorizontalScrollView source, int x, int y);
		public event OnScrollToHandler OnScrollTo;

		private static readonly bool DEBUG = false;
		/// <summary>
		/// Marks that no Down position is being tracked.
		/// </summary>
		private const float NA = -1;
		private const float LIMIT_X = 10;
		private bool mHasScrolled = false;
		private float mX;

		public GridHorizontalScrollView(Context context) : base(context)
		{
			Initialize();
		}

		public GridHorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
		}

		private void Initialize()
		{
			mX = NA;
		}

		public override bool OnInterceptTouchEvent(MotionEvent ev)
		{
			if (DEBUG)
				Console.WriteLine(string.Format("OnInterceptTouchEvent"));

			// The base implementation still sees every event, but false is returned so touches
			// keep reaching the children.
			base.OnInterceptTouchEvent(ev);

			return false;
		}

		/// <summary>
		/// Reading returns the last result and resets it, so a second read gives false until
		/// another Up arrives.
		/// </summary>
		public bool HasScrolled
		{
			get
			{
				bool result = mHasScrolled;
				mHasScrolled = false;
				return result;
			}
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			base.OnTouchEvent(e);

			switch (e.Action)
			{
				case MotionEventActions.Down:
					mX = e.GetX();
					break;

				case MotionEventActions.Cancel:
					mX = NA;
					break;

				case MotionEventActions.Up:
					// An Up counts as a scroll when no Down was tracked or the finger moved over
					// 10 pixels sideways: Down at 100 and Up at 115 gives true, Up at 105 gives
					// false.
					mHasScrolled = (mX == NA) || Math.Abs(e.GetX() - mX) > LIMIT_X;
					mX = NA;
					break;
			}

			return false;
		}


		private bool mLayoutChanging = false;
		private int mScrollX = 0;
		private int mScrollY = 0;

		protected override void OnScrollChanged(int x, int y, int oldX, int oldY)
		{
			base.OnScrollChanged(x, y, oldX, oldY);

			if (OnScrollTo != null)
			{

				OnScrollTo(this, x, y);
			}
		}

		/// <summary>
		/// Handles the Horizontal-ScrollView ScrollChanged event. It scroll current HorizontalScrollView when HorizontalScrollView changed.
		/// </summary>
		/// <param name="source">Source.</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		public void HandleOnScrollTo(HorizontalScrollView source, int x, int y)
		{
			// Ignoring its own events, and offsets it already has, stops ScrollTo from firing
			// OnScrollChanged in an endless back-and-forth.
			if ((source != this) && (this.ScrollX != x))
			{
				this.ScrollTo(x, y);
			}
		}

		public override void ScrollTo(int x, int y)
		{
			base.ScrollTo(x, y);

			// we rely on the fact the View.scrollBy calls scrollTo.
			if (!mLayoutChanging)
			{
				mScrollX = x;
				mScrollY = y;
			}
		}

		protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
		{
			mLayoutChanging = changed;
			base.OnLayout(changed, left, top, right, bottom);
			mLayoutChanging = false;
			// Reapplies the remembered offset once layout has finished.
			ScrollTo(mScrollX, mScrollY);
		}
	}
}
