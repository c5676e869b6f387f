using Android.Content;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

namespace android.slidingmenu.lib
{
    /// <summary>
    /// A menu beside the content: showing it hides the content (and the other menu), its fragment is shown and hidden.
    /// </summary>
    public class SlidingMenu : RelativeLayout
    {
        public const int TouchModeNone = 2;

        private View mAbove;
        private SlidingMenu mOther;

        public SlidingMenu(Context context) : base(context)
        {
            Visibility = ViewStates.Gone;
        }

        internal SlidingMenu(Context context, View above) : this(context)
        {
            mAbove = above;
        }

        /// <summary>
        /// The fragment in this menu's frame.
        /// </summary>
        internal Fragment MenuFragment { get; set; }

        /// <summary>
        /// False while the content has no such menu.
        /// </summary>
        public bool SlidingEnabled { get; set; }

        public bool IsMenuShowing { get; private set; }

        internal void SetOther(SlidingMenu other)
        {
            mOther = other;
        }

        public void Toggle()
        {
            if (IsMenuShowing)
            {
                ShowAbove();
            }
            else
            {
                ShowMenu();
            }
        }

        public void ShowMenu()
        {
            if (!SlidingEnabled || MenuFragment == null || IsMenuShowing)
            {
                return;
            }
            mOther?.ShowAbove();
            IsMenuShowing = true;
            Update();
        }

        /// <summary>
        /// Closes the menu: the content shows above it again.
        /// </summary>
        public void ShowAbove()
        {
            if (!IsMenuShowing)
            {
                return;
            }
            IsMenuShowing = false;
            Update();
        }

        private void Update()
        {
            var transaction = ((FragmentActivity)Context).SupportFragmentManager.BeginTransaction();
            (IsMenuShowing ? transaction.Show(MenuFragment) : transaction.Hide(MenuFragment)).Commit();
            Visibility = IsMenuShowing ? ViewStates.Visible : ViewStates.Gone;
            if (mAbove != null)
            {
                mAbove.Visibility = IsMenuShowing ? ViewStates.Gone : ViewStates.Visible;
            }
        }
    }
}
