/*
 * Wraps a fragment's view with previous and next buttons and a progress label. The fragment's own
 * view, built by a DefaultFragmentViewWrapper, is placed above the footer of the wizard layout.
 * Button clicks are forwarded to the fragment, and its CanNextChanged and CanPreviousChanged
 * events keep the buttons' enabled state in step.
 */
using System;
using Android.Widget;
using Android.Views;
using Android.OS;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI
{
    public class WizardFragmentViewWrapper : IFragmentViewWrapper
    {
        private Main.BaseFragment mFragment;
        private IFragmentViewWrapper mBaseFragmentViewWrapper;

        private Button mBtnNext;

        private Button mBtnPrevious;

        public WizardFragmentViewWrapper(Main.BaseFragment fragment)
        {
            this.mFragment = fragment;

            // Subscribed in the constructor, before any button exists, so both handlers check for
            // null and the buttons take their first state in CreateView.
            this.mFragment.CanNextChanged += () =>
            {
                if (mBtnNext != null)
                {
                    mBtnNext.Enabled = mFragment.CanNext;
                }
            };

            this.mFragment.CanPreviousChanged += () =>
            {
                if (mBtnPrevious != null)
                {
                    mBtnPrevious.Enabled = mFragment.CanPrevious;
                }
            };

            mBaseFragmentViewWrapper = new DefaultFragmentViewWrapper(this.mFragment);
        }

        public virtual View CreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle, int resId)
        {
			// The cast requires the root of wizard_wrapper_view to be a RelativeLayout.
			RelativeLayout rootWrapperView = (RelativeLayout)inflater.Inflate(Resource.Layout.wizard_wrapper_view, null);

            View realContentView = mBaseFragmentViewWrapper.CreateView(inflater, viewGroup, bundle, resId);

            // Full width and content height; the Above rule added below keeps the content clear of
            // wizard_footer.
            RelativeLayout.LayoutParams realContentViewLayoutParam = new RelativeLayout.LayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.WrapContent);

            mBtnPrevious = rootWrapperView.FindViewById<Button>(Resource.Id.wizard_btn_previous);
            mBtnPrevious.Text = Strings.Wizard_Previous;
            mBtnPrevious.Click += (object sender, EventArgs e) =>
            {
                this.mFragment.PreviousClicked();
            };
            // Reads the fragment's current state, because any change event raised before this
            // point found no button to update.
            mBtnPrevious.Enabled = mFragment.CanPrevious;

            mBtnNext = rootWrapperView.FindViewById<Button>(Resource.Id.wizard_btn_next);
            mBtnNext.Text = Strings.Wizard_Next;
            mBtnNext.Click += (object sender, EventArgs e) =>
            {
                this.mFragment.NextClicked();
            };
            mBtnNext.Enabled = mFragment.CanNext;

            TextView progress = rootWrapperView.FindViewById<TextView>(Resource.Id.wizard_progress);
            progress.Text = Strings.Wizard_Progress;

            realContentViewLayoutParam.AddRule(LayoutRules.Above, Resource.Id.wizard_footer);
            rootWrapperView.AddView(realContentView, realContentViewLayoutParam);

            return rootWrapperView;
        }
    }
}
