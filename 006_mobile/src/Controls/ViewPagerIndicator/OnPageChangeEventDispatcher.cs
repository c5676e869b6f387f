using System;
using Android.Support.V4.View;

namespace VELSANIA.UI.Common.Controls.ViewPagerIndicator
{
    /// <summary>
    /// A pager's page change listener that raises its calls as events.
    /// </summary>
    public class OnPageChangeEventDispatcher : Java.Lang.Object, ViewPager.IOnPageChangeListener
    {
        public event Action<int> PageSelected;
        public event Action<int> PageScrollStateChanged;

        public void OnPageScrollStateChanged(int state)
        {
            PageScrollStateChanged?.Invoke(state);
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
        }

        public void OnPageSelected(int position)
        {
            PageSelected?.Invoke(position);
        }
    }
}
