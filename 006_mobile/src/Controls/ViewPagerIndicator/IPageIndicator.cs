/*
 * Page indicator that listens to a ViewPager's page changes. It can be bound with an optional
 * starting page and hands page events on to another listener.
 */
using Android.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Widget;

using String = System.String;

namespace VELSANIA.UI.Common.Controls.ViewPagerIndicator
{
    public interface IPageIndicator : ViewPager.IOnPageChangeListener
    {
        void SetViewPager(ViewPager view);
        void SetViewPager(ViewPager view, int initialPosition);
        void SetCurrentItem(int item);
        void SetOnPageChangeListener(ViewPager.IOnPageChangeListener listener);
        void NotifyDataSetChanged();
    }
}
