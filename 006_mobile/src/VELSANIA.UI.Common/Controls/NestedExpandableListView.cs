/*
 * Sets the expandable list's measured height to an estimate of all its group rows plus the rows of
 * expanded groups, keeping the width from the base measurement. The estimate measures only the
 * first group view and each expanded group's first child, then multiplies by the row counts. A
 * separator of 1dp, converted to pixels, is added for every row.
 */
using Android.Content;
using Android.Util;
using Android.Widget;


namespace VELSANIA.UI.Common.Controls
{
    public class NestedExpandableListView : ExpandableListView
    {
        private Context mContext;
        private readonly int mSeparatorHeight = 1;

        public NestedExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            mContext = context;
        }


        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // The base pass supplies MeasuredWidth; only the height is overridden afterwards.
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            // An adapter must be set before layout, because its counts and views are read
            // directly.
            IExpandableListAdapter adapter = ExpandableListAdapter;

            int groupCount = adapter.GroupCount;

            int groupViewHeight = 0;
            if (groupCount > 0)
            {
                var groupView = adapter.GetGroupView(0, false, null, null);
                // A measure spec of 0 is UNSPECIFIED for both axes, so the view reports its
                // natural size. Every group is assumed to be as tall as group 0.
                groupView.Measure(0, 0);
                groupViewHeight = groupView.MeasuredHeight;
            }

            // For example, 3 groups of 48px at density 2 give separators of 2px, so the height is
            // 3 * 50 = 150.
            int totalHeight = groupCount * (groupViewHeight + DpToPx(mSeparatorHeight));

            for (int i = 0; i < groupCount; i++)
            {
                if (IsGroupExpanded(i))
                {
                    int childCount = adapter.GetChildrenCount(i);
                    if (childCount > 0)
                    {
                        var childView = adapter.GetChildView(i, 0, false, null, null);
                        childView.Measure(0, 0);
                        int childViewHeight = childView.MeasuredHeight;

                        // Continuing the example, an expanded group with 4 children of 40px adds 4
                        // * 42 = 168, for a total of 318.
                        totalHeight += childCount * (childViewHeight + DpToPx(mSeparatorHeight));
                    }
                }
            }

            SetMeasuredDimension(MeasuredWidth, totalHeight);
        }


        private int DpToPx(int dp) {
            float density = mContext.Resources.DisplayMetrics.Density;
            // Adding 0.5 before truncating rounds to the nearest pixel; for example, 1dp at
            // density 1.5 gives 2.
            return (int)(dp * density + 0.5f);
        }
    }
}
