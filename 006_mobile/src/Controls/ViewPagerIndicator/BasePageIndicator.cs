using Android.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Widget;

namespace VELSANIA.UI.Common.Controls.ViewPagerIndicator
{
    /// <summary>
    /// An indicator of a pager's pages (titles from its ITitleProvider adapter): it follows the pager's page changes and
    /// its adapter's data, and hands the page changes on to its own listener.
    /// </summary>
    public abstract class BasePageIndicator : LinearLayout, IPageIndicator
    {
        private ViewPager.IOnPageChangeListener mListener;

        protected BasePageIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected ViewPager Pager { get; private set; }

        protected ITitleProvider Titles
        {
            get { return Pager.Adapter as ITitleProvider; }
        }

        public abstract void NotifyDataSetChanged();

        public virtual void SetCurrentItem(int item)
        {
            Pager.CurrentItem = item;
        }

        public void SetViewPager(ViewPager view)
        {
            Pager?.RemoveOnPageChangeListener(this);
            Pager = view;
            Pager.AddOnPageChangeListener(this);
            Pager.Adapter.RegisterDataSetObserver(new AdapterObserver(this));
            NotifyDataSetChanged();
        }

        public void SetViewPager(ViewPager view, int initialPosition)
        {
            SetViewPager(view);
            SetCurrentItem(initialPosition);
        }

        public void SetOnPageChangeListener(ViewPager.IOnPageChangeListener listener)
        {
            mListener = listener;
        }

        public void OnPageScrollStateChanged(int state)
        {
            mListener?.OnPageScrollStateChanged(state);
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            mListener?.OnPageScrolled(position, positionOffset, positionOffsetPixels);
        }

        public void OnPageSelected(int position)
        {
            NotifyDataSetChanged();
            mListener?.OnPageSelected(position);
        }

        private class AdapterObserver : Android.Database.DataSetObserver
        {
            private readonly BasePageIndicator mIndicator;

            public AdapterObserver(BasePageIndicator indicator)
            {
                mIndicator = indicator;
            }

            public override void OnChanged()
            {
                mIndicator.NotifyDataSetChanged();
            }
        }
    }
}
