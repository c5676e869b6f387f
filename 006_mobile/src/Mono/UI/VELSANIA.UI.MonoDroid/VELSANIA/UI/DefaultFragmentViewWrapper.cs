/*
 * Builds a fragment's root view. With a title, the layout is stacked under a new title bar in a
 * black vertical LinearLayout and the bar is handed back to the fragment; without one, the
 * inflated layout is returned alone.
 */
using Android.Widget;
using Android.Views;
using Android.OS;
using Android.Graphics;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI
{
    public class DefaultFragmentViewWrapper : IFragmentViewWrapper
    {
		private Main.BaseFragment mFragment;

        public DefaultFragmentViewWrapper(Main.BaseFragment fragment)
        {
            this.mFragment = fragment;
        }

        public virtual View CreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle, int resId)
        {
			if (mFragment.HasTitle)
            {
                //タイトルバーと contenView からなるレイアウト
                LinearLayout rootWrapperView = new LinearLayout(mFragment.Context);
                rootWrapperView.Orientation = Orientation.Vertical;
                rootWrapperView.SetBackgroundColor(Color.Black);

                //タイトルバーを生成
                AppTitleBar titleBarView = new AppTitleBar(mFragment.Context, null);
                rootWrapperView.AddView(titleBarView);


                //mContetnViewを生成
				View contentView = inflater.Inflate(resId, null);
                // Added after the title bar, so the vertical order puts the bar on top.
                rootWrapperView.AddView(contentView);

                //タイトルバービューを保存
                mFragment.TitleBarView = titleBarView;

                return rootWrapperView;
            }
            else
            {
                // Inflating with a null root returns the layout's own root view, not yet attached
                // to any parent.
                return inflater.Inflate(resId, null);
            }
        }
    }
}
