/*
 * List view that raises OnTouch with each touch event before normal list handling. This lets the
 * grid forward the same touches to its main scroll view.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace VELSANIA.UI.Common.Controls.GridView
{
    public class GridListView : ListView
    {
        private static readonly bool DEBUG = false;

        public GridListView(Context context) : base(context)
        {
            Initialize();
        }

        public GridListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        private void Initialize()
        {

        }

        public delegate void OnTouchDelegate(MotionEvent ev);
        public event OnTouchDelegate OnTouch;

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (DEBUG)
                global::Common.Util.D.LogD("List on touch - {0} ({1},{2})", e.Action, e.GetX(), e.GetY());

            // Handlers see the event first, and the list still processes it afterwards.
            if (OnTouch != null)
                OnTouch(e);
            return base.OnTouchEvent(e);
        }
    }
}
