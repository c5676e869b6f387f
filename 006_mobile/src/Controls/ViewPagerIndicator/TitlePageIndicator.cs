using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace VELSANIA.UI.Common.Controls.ViewPagerIndicator
{
    /// <summary>
    /// Shows the title of the pager's current page.
    /// </summary>
    public class TitlePageIndicator : BasePageIndicator
    {
        private readonly TextView mTitle;

        public TitlePageIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            mTitle = new TextView(context);
            AddView(mTitle);
        }

        public override void NotifyDataSetChanged()
        {
            mTitle.Text = Titles == null || Pager.Adapter.Count == 0 ? string.Empty : Titles.GetTitle(Pager.CurrentItem);
        }

        public override void SetCurrentItem(int item)
        {
            base.SetCurrentItem(item);
            NotifyDataSetChanged();
        }

        /// <summary>
        /// The line under the title is drawn by the platform.
        /// </summary>
        public void SetFooterColor(Color color)
        {
        }
    }
}
