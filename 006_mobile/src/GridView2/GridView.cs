/*
 * ListView that hands each touch to OnTouch subscribers before its own handling; the grid uses
 * this to forward sideways drags to its main scroll view.
 */
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;

namespace VELSANIA.UI.Common.Controls.GridView2
{
	[Register("com.VELSANIA.UI.Common.Controls.GridView2.GridListView")]
	public class GridListView : ListView
	{
		private int mTouchSlop;

		public delegate void OnTouchDelegate(MotionEvent ev);
		public event OnTouchDelegate OnTouch;

		public GridListView(Android.Content.Context context) : base(context)
		{
			Initialize();
		}

		public GridListView(Android.Content.Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
		}

		private void Initialize()
		{
			ViewConfiguration configuration = ViewConfiguration.Get(this.Context);
			mTouchSlop = configuration.ScaledTouchSlop;
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			// Subscribers run first and may change the event, and the base list handling then sees
			// the changed event.
			if (OnTouch != null)
			{
				OnTouch(e);
			}

			return base.OnTouchEvent(e);
		}

	}
}
