/*
 * Keeps a remembered row in view when the list is resized, for example when its visible height
 * shrinks. A SelectedKvPosition of -1 turns this off; otherwise OnSizeChanged scrolls that row so
 * its top sits one row height below the top of the list, using the first visible child's height as
 * that row height.
 */
using Android.Content;
using Android.Util;
using Java.Lang.Reflect;
using Android.Views;

namespace VELSANIA.Plugins.Survey.UI
{
    public class SurveyDetailListView : global::Android.Widget.ListView
    {
        public int SelectedKvPosition { get; set; }

        public SurveyDetailListView(Context context) : base(context)
        {
            Initialize();
        }

        public SurveyDetailListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        private void Initialize()
        {
            // -1 means no row is tracked, so OnSizeChanged returns early until a caller sets a
            // position.
            SelectedKvPosition = -1;
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            if (SelectedKvPosition == -1)
            {
                return;
            }

            var view = GetChildAt(0);

            if (view == null)
            {
                return;
            }

            var itemHeight = view.Height;

            //capture the selected item
            if (SelectedKvPosition > LastVisiblePosition)
            {
                SetSelectionFromTop(SelectedKvPosition, itemHeight);
            }
            else
            {
                // This is the row under the middle of the new bottom edge; a tracked row at or
                // beyond it would sit at or below that edge, so it is moved up.
                var firstVisible = PointToPosition(w / 2, h);

                if (SelectedKvPosition >= firstVisible)
                {
                    SetSelectionFromTop(SelectedKvPosition, itemHeight);
                }
            }
        }
    }
}
