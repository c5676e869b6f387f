using Android.Content;
using Android.Util;
using Android.Widget;

namespace VELSANIA.UI.Common.Controls.ViewPagerIndicator
{
    /// <summary>
    /// A tab for each page of the pager; a tap on a tab shows its page.
    /// </summary>
    public class TabPageIndicator : BasePageIndicator
    {
        public TabPageIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override void NotifyDataSetChanged()
        {
            RemoveAllViews();
            for (int i = 0; i < Pager.Adapter.Count; i++)
            {
                int position = i;
                var tab = new TextView(Context) { Text = Titles?.GetTitle(i), Clickable = true, Selected = i == Pager.CurrentItem };
                tab.Click += (sender, e) => SetCurrentItem(position);
                AddView(tab);
            }
        }
    }
}
