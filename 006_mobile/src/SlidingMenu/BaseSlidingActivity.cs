using System;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;

namespace android.slidingmenu.lib
{
    /// <summary>
    /// The app's navigation frame: one content fragment at a time in the content frame, switched by SwitchContent (a new
    /// root clears the back stack, any other change is put on it), with a left and a right menu beside it.
    /// </summary>
    public abstract class BaseSlidingActivity : FragmentActivity
    {
        public enum EChangeFragmentType
        {
            // A new root: the back stack is cleared
            Root,
            RIGHT,
            BackToHome,
            NewRootFragment,
            Start,

            // On top of the current content: back returns to it
            AddBack,
            ADD_TO_BACK_STACK,
            AddToBackStack,
            addToBackStack,
            PUSH,
            Detail,
            RightMenu,
            SlidingMenu,
            ReplaceBack,
            NewFragment,
            NonObjectRootDetail,
            Reorder,
            Horizontal,
            InternalBackward,
            ToSecondary,
            RightToLeft,
            Again,
            Hide,
            Frontfragment,
            eFade,
            eKeep,
            eOverlay,
            eRightMenu,
            eAddDialog
        }

        public BaseSlidingActivity()
        {
        }

        protected BaseSlidingActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public bool EnableActionBarSlide { get; set; }

        /// <summary>
        /// The content fragment shown now.
        /// </summary>
        public ISlidingFragment Content { get; set; }

        public SlidingMenu LeftMenu { get; private set; }
        public SlidingMenu RightMenu { get; private set; }

        public Fragment LeftMenuFragment => LeftMenu.MenuFragment;
        public Fragment RightMenuFragment => RightMenu.MenuFragment;

        protected abstract ISlidingFragment GetRootFragment();

        protected virtual bool IsContentValid(ISlidingFragment fragment)
        {
            return fragment != null;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var root = (ViewGroup)LayoutInflater.Inflate(VELSANIA.UI.Resource.Layout.content_frame, null);
            SetContentView(root);
            var content = root.FindViewById(VELSANIA.UI.Resource.Id.content_frame);
            LeftMenu = CreateMenu(root, content, VELSANIA.UI.Resource.Layout.menu_frame_left);
            RightMenu = CreateMenu(root, content, VELSANIA.UI.Resource.Layout.menu_frame_right);
            LeftMenu.SetOther(RightMenu);
            RightMenu.SetOther(LeftMenu);
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (!IsContentValid(Content))
            {
                SwitchContent(GetRootFragment(), EChangeFragmentType.Root);
            }
        }

        public void SwitchContent(ISlidingFragment fragment)
        {
            SwitchContent(fragment, EChangeFragmentType.AddBack);
        }

        public virtual void SwitchContent(ISlidingFragment fragment, EChangeFragmentType type)
        {
            LeftMenu.ShowAbove();
            RightMenu.ShowAbove();

            var manager = SupportFragmentManager;
            if (type <= EChangeFragmentType.Start)
            {
                while (manager.BackStackEntryCount > 0)
                {
                    manager.PopBackStackImmediate();
                }
            }
            var transaction = manager.BeginTransaction().Replace(VELSANIA.UI.Resource.Id.content_frame, (Fragment)fragment);
            if (type > EChangeFragmentType.Start)
            {
                transaction.AddToBackStack(null);
            }
            transaction.Commit();
            Content = fragment;
        }

        /// <summary>
        /// The content's left menu, if it has one (a content that gives none keeps the one there is).
        /// </summary>
        public virtual void ShowHideLeftMenu(ISlidingFragment fragment)
        {
            ShowHideMenu(LeftMenu, fragment.HasLeftMenu, fragment.HasLeftMenu ? fragment.GetLeftMenuFragment() : null, VELSANIA.UI.Resource.Id.menu_frame_left);
        }

        public virtual void ShowHideRightMenu(ISlidingFragment fragment)
        {
            ShowHideMenu(RightMenu, fragment.HasRightMenu, fragment.HasRightMenu ? fragment.GetRightMenuFragment() : null, VELSANIA.UI.Resource.Id.menu_frame_right);
        }

        public override void OnBackPressed()
        {
            if (LeftMenu.IsMenuShowing || RightMenu.IsMenuShowing)
            {
                LeftMenu.ShowAbove();
                RightMenu.ShowAbove();
            }
            else if (Content == null || !Content.OnBackPressed())
            {
                base.OnBackPressed();
            }
        }

        private SlidingMenu CreateMenu(ViewGroup root, View content, int layout)
        {
            var menu = new SlidingMenu(this, content);
            LayoutInflater.Inflate(layout, menu, true);
            root.AddView(menu);
            return menu;
        }

        private void ShowHideMenu(SlidingMenu menu, bool hasMenu, Fragment fragment, int frame)
        {
            if (fragment != null && fragment != menu.MenuFragment)
            {
                menu.ShowAbove();
                SupportFragmentManager.BeginTransaction().Replace(frame, fragment).Hide(fragment).Commit();
                menu.MenuFragment = fragment;
            }
            menu.SlidingEnabled = hasMenu && menu.MenuFragment != null;
            if (!menu.SlidingEnabled)
            {
                menu.ShowAbove();
            }
        }
    }
}
