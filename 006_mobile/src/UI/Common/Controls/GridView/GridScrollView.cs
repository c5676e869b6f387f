/*
 * Main horizontal scroller of the grid. It lets touches reach its children and tracks whether a
 * gesture moved far enough to count as a scroll. It broadcasts each scroll change through
 * OnScrollTo and restores its last requested offset after every layout pass.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Common.Util;

namespace VELSANIA.UI.Common.Controls.GridView
{
    public class GridHorizontalScrollView : HorizontalScrollView
    {
        private static readonly bool DEBUG = false;

        public string LogTag { get; set; }

        private const float NA = -1;
        /// <summary>
        /// Horizontal distance in pixels between Down and Up beyond which a gesture counts as a
        /// scroll.
        /// </summary>
        private const float LIMIT_X = 10;

        private float mX;
        private bool mHasScrolled = false;

        private int mScrollX;
        private int mScrollY = 0;

        private bool mLayoutChanging = false;

        public delegate void OnScrollToHandler(HorizontalScrollView source, int x, int y);
        public event OnScrollToHandler OnScrollTo;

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
                D.LogD("{0} scroll on intercept touch - {1}", this.LogTag, ev.Action);

            // The base class still sees the event, but returning false leaves touches with the
            // child list, which forwards them back through OnTouchEvent.
            base.OnInterceptTouchEvent(ev);

            return false;
        }

        /// <summary>
        /// Read-once: returns the flag and clears it.
        /// </summary>
        public bool HasScrolled
        {
            get
            {
                var result = mHasScrolled;
                mHasScrolled = false;

                return result;
            }
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (DEBUG)
                D.LogD("{0} scroll on touch - {1} ({2},{3})", this.LogTag, e.Action, e.GetX(), e.GetY());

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

                    // An Up without a recorded Down counts as a scroll. Example: Down at 100 and
                    // Up at 108 is a move of 8, which is no scroll, while Up at 115 is a move of
                    // 15, which is a scroll.
                    mHasScrolled = mX == NA || Math.Abs(e.GetX() - mX) > LIMIT_X;
                    mX = NA;

                    break;
            }

            return false;
        }

        protected override void OnScrollChanged(int x, int y, int oldX, int oldY)
        {
            if (DEBUG)
                D.LogD("{0} scroll on scroll changed. ({1},{2})", this.LogTag, x, y);

            base.OnScrollChanged(x, y, oldX, oldY);

            if (this.OnScrollTo != null)
            {
                this.OnScrollTo(this, x, y);
            }
        }

        public void HandleOnScrollTo(HorizontalScrollView sender, int x, int y)
        {
            if (sender != this && this.ScrollX != x)
            {
                this.ScrollTo(x, y);
            }
        }

        /// <summary>
        /// Stores the offset except while a changed layout is in progress, so offsets set during
        /// that layout pass do not replace the requested one.
        /// </summary>
        public override void ScrollTo(int x, int y)
        {
            base.ScrollTo(x, y);

            if (!this.mLayoutChanging)
            {
                this.mScrollX = x;
                this.mScrollY = y;
            }
        }

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            this.mLayoutChanging = changed;
            base.OnLayout(changed, left, top, right, bottom);
            this.mLayoutChanging = false;

            // Reapplies the stored offset, 0,0 until one is set, after every layout.
            this.ScrollTo(this.mScrollX, this.mScrollY);
        }
    }
}
