/*
 * A list view that raises OnTouch with each touch event after its own handling, so another view
 * can react to the same gesture. The list's own result is returned unchanged.
 */
using Android.Content;
using Android.Util;
using Android.Views;

namespace VELSANIA.Plugins.Survey.UI
{
    public class SurveyListView : global::Android.Widget.ListView
    {
        public delegate void OnTouchDelegate(MotionEvent ev);

        public event OnTouchDelegate OnTouch;

        public SurveyListView(Context context) : base(context)
        {
            Initialize();
        }

        public SurveyListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        private void Initialize()
        {

        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            var value = base.OnTouchEvent(e);

            if (OnTouch != null)
            {
                OnTouch(e);
            }

            return value;
        }
    }
}
