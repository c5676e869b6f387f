/*
 * A horizontal scroller whose OnScrollTo event reports every scroll change, so linked views can be
 * moved in step through HandleOnScrollTo. It neither intercepts touches nor reports them as
 * consumed, so another view must feed it events by calling OnTouchEvent. It remembers the last
 * scroll target set outside a changed layout and returns to that offset after each layout.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Java.Lang;
using Android.Widget;

namespace VELSANIA.Plugins.Survey.UI
{
    public class SurveyHorizontalScrollView : HorizontalScrollView
    {
        public delegate void OnScrollToHandler(SurveyHorizontalScrollView source, int x, int y);

        public event OnScrollToHandler OnScrollTo;

        private int mScrollX;
        private int mScrollY;
        private bool mLayoutChanging;

        public SurveyHorizontalScrollView(Android.Content.Context context) : base(context)
        {
            Initialize();
        }

        public SurveyHorizontalScrollView(Android.Content.Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        private void Initialize()
        {
        }
        
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            // Returning false leaves every touch with the children, such as the list inside it.
            return false;
        }

        //eat the touch events
        public override bool OnTouchEvent(MotionEvent e)
        {
            try
            {
                base.OnTouchEvent(e);
            }
            catch (IllegalArgumentException)
            {
                
            }

            // An IllegalArgumentException from the base handler is swallowed, and false is
            // returned so the event always counts as unconsumed.
            return false;
        }

        protected override void OnScrollChanged(int x, int y, int oldX, int oldY)
        {
            base.OnScrollChanged(x, y, oldX, oldY);

            OnScrollTo?.Invoke(this, x, y);
        }
        
        public void HandleOnScrollTo(SurveyHorizontalScrollView source, int x, int y)
        {
            // Its own events and matching x offsets are skipped, which stops two linked scroll
            // views from echoing each other.
            if (source != this && ScrollX != x)
            {
                ScrollTo(x, y);
            }
        }

        //this method gets call on scrolling to and when the layout is changing
        public override void ScrollTo(int x, int y)
        {
            base.ScrollTo(x, y);

            // Offsets applied while a changed layout is in progress are not remembered, so they
            // cannot overwrite the user's last position.
            if (!mLayoutChanging)
            {
                mScrollX = x;
                mScrollY = y;
            }
        }

        //need ot know when the layout is changing, otherwise our last scrolled to position
        //gets overwritten and scrolling back should put you right back where you were
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            mLayoutChanging = changed;
            base.OnLayout(changed, left, top, right, bottom);
            mLayoutChanging = false;
            
            // After every layout, the view scrolls back to the last remembered offset.
            ScrollTo(mScrollX, mScrollY);
        }
    }
}
