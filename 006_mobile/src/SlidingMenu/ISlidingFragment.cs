namespace android.slidingmenu.lib
{
    /// <summary>
    /// A content fragment of a BaseSlidingActivity: it says whether it has a left and a right menu and gives them.
    /// </summary>
    public interface ISlidingFragment
    {
        bool HasLeftMenu { get; }
        bool HasRightMenu { get; }

        Android.Support.V4.App.Fragment GetLeftMenuFragment();
        Android.Support.V4.App.Fragment GetRightMenuFragment();

        /// <summary>
        /// The back key: true when the fragment handled it.
        /// </summary>
        bool OnBackPressed();

        void NotifyClosed();
    }
}
