/*
 * Row-level horizontal scroller that follows a shared offset instead of acting on gestures itself.
 * It lets the base class see touches but reports them as unhandled. HandleManualScrollTo moves it
 * to an offset that came from another scroller.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Common.Util;

namespace VELSANIA.UI.Common.Controls.GridView
{
    public class GridInnerHorizontalScrollView : HorizontalScrollView
    {
        private static readonly bool DEBUG = false;

        public string LogTag { get; set; }

        public GridInnerHorizontalScrollView(Context context) : base(context)
        {
        }

        public GridInnerHorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            if (DEBUG)
                D.LogD("{0} Inner scroll on intercept touch - {1}", this.LogTag, ev.Action);

            return base.OnInterceptTouchEvent(ev);
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (DEBUG)
                D.LogD("{0} Inner scroll on touch - {1}", this.LogTag, e.Action);

            var handled = base.OnTouchEvent(e);

            // Returns false, so the touch counts as unconsumed even after the base class has
            // processed it.
            return false;
        }

        protected override void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
            if (DEBUG)
                D.LogD("{0} Inner scroll on scroll changed. ({1},{2})", this.LogTag, l, t);

            base.OnScrollChanged(l, t, oldl, oldt);
        }

        public void HandleManualScrollTo(HorizontalScrollView sender, int x, int y)
        {
            // Skips the scroller that produced the offset, so its own change does not scroll it
            // again.
            if (!(sender == this))
            {
                this.ScrollTo(x, y);
            }
        }
    }
}
