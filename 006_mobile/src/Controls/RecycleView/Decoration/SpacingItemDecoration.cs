/*
 * Gives each RecyclerView item an equal inner gap and separate outer margins along the list's four
 * edges. GetItemOffsets reads the orientation and span count from the layout manager on its first
 * call, then works out the item's span size and span index, and SetSpacings starts every side at
 * half the inner spacing before the edge checks swap in the outer values. In a vertical list the
 * spans run across as columns, so left and right come from the span index and top and bottom come
 * from the item's position; a horizontal list swaps the two axes.
 */
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;

namespace VELSANIA.UI.Common.Controls.RecycleView.Decoration
{
    public class SpacingItemDecoration : RecyclerView.ItemDecoration
    {
        /// <summary>
        /// Outer margins used in place of the half spacing for items that touch each list edge;
        /// they are read on every offset pass, so changing them affects later layouts.
        /// </summary>
        public int FirstColumnLeftSpacing { get; set; }
        public int FirstRowTopSpacing { get; set; }
        public int LastColumnRightSpacing { get; set; }
        public int LastRowBottomSpacing { get; set; }

        /// <summary>
        /// Same value as LinearLayoutManager.Vertical; it decides which axis holds the spans and is
        /// the fallback when no orientation can be read.
        /// </summary>
        private const int VERTICAL = 1;
        private int mSpacing;
        private int mHalfSpacing;
        /// <summary>
        /// A value of -1 means not yet read; both values are filled on the first GetItemOffsets
        /// call and kept for every later item.
        /// </summary>
        private int mOrientation = -1;
        private int mSpanCount = -1;

        // spacingPx: inner cell spacing
        public SpacingItemDecoration(int spacingPx, int firstColumnLeftSpacing, int firstRowTopSpacing, int lastColumnRightSpacing, int lastRowBottomSpacing)
        {
            mSpacing = spacingPx;
            // Each item gets half the gap on each side, so two neighbours add up to the full
            // spacing; odd values round down, so 15 gives 7 per side and 14 between items.
            mHalfSpacing = mSpacing / 2;
            FirstColumnLeftSpacing = firstColumnLeftSpacing;
            FirstRowTopSpacing = firstRowTopSpacing;
            LastColumnRightSpacing = lastColumnRightSpacing;
            LastRowBottomSpacing = lastRowBottomSpacing;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            base.GetItemOffsets(outRect, view, parent, state);

            if (mOrientation == -1)
            {
                mOrientation = GetOrientation(parent);
            }
            if (mSpanCount == -1)
            {
                mSpanCount = GetTotalSpan(parent);
            }

            // Uses the adapter's full item count rather than the attached views, so the last-row
            // checks compare against the real end of the data.
            int childCount = parent.GetLayoutManager().ItemCount;
            int childIndex = parent.GetChildAdapterPosition(view);
            int itemSpanSize = GetItemSpanSize(parent, childIndex);
            int spanIndex = GetItemSpanIndex(parent, childIndex);

            // An unrecognised layout manager yields -1 spans; such items keep the base offsets
            // unchanged.
            if (mSpanCount < 1)
            {
                return;
            }

            SetSpacings(outRect, parent, childCount, childIndex, itemSpanSize, spanIndex);

        }

        protected void SetSpacings(Rect outRect, RecyclerView parent, int childCount, int childIndex, int itemSpanSize, int spanIndex)
        {
            outRect.Top = mHalfSpacing;
            outRect.Bottom = mHalfSpacing;
            outRect.Left = mHalfSpacing;
            outRect.Right = mHalfSpacing;

            // The edge checks run after the defaults, so an item in a corner gets both of its
            // outer values.
            if (IsTopEdge(parent, childCount, childIndex, itemSpanSize, spanIndex))
            {
                outRect.Top = FirstRowTopSpacing;
            }
            if (IsLeftEdge(parent, childCount, childIndex, itemSpanSize, spanIndex))
            {
                outRect.Left = FirstColumnLeftSpacing;
            }
            if (IsRightEdge(parent, childCount, childIndex, itemSpanSize, spanIndex))
            {
                outRect.Right = LastColumnRightSpacing;
            }
            if (IsBottomEdge(parent, childCount, childIndex, itemSpanSize, spanIndex))
            {
                outRect.Bottom = LastRowBottomSpacing;
            }

        }

        protected int GetTotalSpan(RecyclerView parent)
        {
            RecyclerView.LayoutManager mgr = parent.GetLayoutManager();
            // GridLayoutManager is a subclass of LinearLayoutManager, so it must be tested before
            // the linear branch, or every grid would report one span.
            if (mgr is GridLayoutManager)
            {
                return ((GridLayoutManager)mgr).SpanCount;
            }
            else
            if (mgr is StaggeredGridLayoutManager)
            {
                return ((StaggeredGridLayoutManager)mgr).SpanCount;
            }
            else
            if (mgr is LinearLayoutManager)
            {
                return 1;
            }
            return -1;
        }

        protected int GetItemSpanSize(RecyclerView parent, int childIndex)
        {
            RecyclerView.LayoutManager mgr = parent.GetLayoutManager();
            if (mgr is GridLayoutManager)
            {
                // The span size comes from the grid's lookup, which lets one item stretch across
                // several spans.
                return ((GridLayoutManager)mgr).GetSpanSizeLookup().GetSpanSize(childIndex);
            }
            else
            if (mgr is StaggeredGridLayoutManager)
            {
                return 1;
            }
            else
            if (mgr is LinearLayoutManager)
            {
                return 1;
            }
            return -1;
        }

        protected int GetItemSpanIndex(RecyclerView parent, int childIndex)
        {
            RecyclerView.LayoutManager mgr = parent.GetLayoutManager();
            if (mgr is GridLayoutManager)
            {
                return ((GridLayoutManager)mgr).GetSpanSizeLookup().GetSpanIndex(childIndex, mSpanCount);
            }
            else
            if (mgr is StaggeredGridLayoutManager)
            {
                // No lookup is used for staggered grids, so the index is worked out by wrapping
                // the position: item 7 with 3 spans sits in span 1.
                return childIndex % mSpanCount;
            }
            else
            if (mgr is LinearLayoutManager)
            {
                return 0;
            }
            return -1;
        }

        protected int GetOrientation(RecyclerView parent)
        {
            RecyclerView.LayoutManager mgr = parent.GetLayoutManager();
            if (mgr is LinearLayoutManager)
            {
                return ((LinearLayoutManager)mgr).Orientation;
            }
            else
            if (mgr is GridLayoutManager)
            {
                return ((GridLayoutManager)mgr).Orientation;
            }
            else
            if (mgr is StaggeredGridLayoutManager)
            {
                return ((StaggeredGridLayoutManager)mgr).Orientation;
            }
            return VERTICAL; // default as vertical
        }

        /// <summary>
        /// In a vertical list the left edge is span 0; in a horizontal list it is the first line of
        /// items, found the same way as the top row of a vertical list.
        /// </summary>
        protected bool IsLeftEdge(RecyclerView parent, int childCount, int childIndex, int itemSpanSize, int spanIndex)
        {
            if (mOrientation == VERTICAL)
            {
                return spanIndex == 0;
            }
            else
            {
                return childIndex == 0 || IsFirstItemEdgeValid(childIndex < mSpanCount, parent, childIndex);
            }
        }

        protected bool IsRightEdge(RecyclerView parent, int childCount, int childIndex, int itemSpanSize, int spanIndex)
        {
            if (mOrientation == VERTICAL)
            {
                // An item touches the far edge when it ends on the last span, for example span
                // index 1 with size 2 in a 3-span grid.
                return (spanIndex + itemSpanSize) == mSpanCount;
            }
            else
            {
                return IsLastItemEdgeValid(childIndex >= childCount - mSpanCount, parent, childCount, childIndex, spanIndex);
            }
        }

        protected bool IsTopEdge(RecyclerView parent, int childCount, int childIndex, int itemSpanSize, int spanIndex)
        {
            if (mOrientation == VERTICAL)
            {
                return childIndex == 0 || IsFirstItemEdgeValid(childIndex < mSpanCount, parent, childIndex);
            }
            else
            {
                return spanIndex == 0;
            }
        }

        protected bool IsBottomEdge(RecyclerView parent, int childCount, int childIndex, int itemSpanSize, int spanIndex)
        {
            if (mOrientation == VERTICAL)
            {
                return IsLastItemEdgeValid(childIndex >= childCount - mSpanCount, parent, childCount, childIndex, spanIndex);
            }
            else
            {
                return (spanIndex + itemSpanSize) == mSpanCount;
            }
        }

        /// <summary>
        /// Adds the span sizes from this item back to item 0 and accepts the item only if all of
        /// them fit in the first line. With 3 spans and sizes 2, 1, 1, item 1 sums to 3 and is on
        /// the first line, while item 2 sums to 4 and wraps to the next one.
        /// </summary>
        protected bool IsFirstItemEdgeValid(bool isOneOfFirstItems, RecyclerView parent, int childIndex)
        {
            int totalSpanArea = 0;
            if (isOneOfFirstItems)
            {
                for (int i = childIndex; i >= 0; i--)
                {
                    totalSpanArea = totalSpanArea + GetItemSpanSize(parent, i);
                }
            }
            return isOneOfFirstItems && totalSpanArea <= mSpanCount;
        }

        /// <summary>
        /// Adds the span sizes from this item to the end and accepts the item only if they fit in
        /// what is left of its line. With 7 items of size 1 and 3 spans, item 6 at span 0 has 1 ≤ 3
        /// and is last, while item 4 at span 1 has 3 &gt; 2 and is not.
        /// </summary>
        protected bool IsLastItemEdgeValid(bool isOneOfLastItems, RecyclerView parent, int childCount, int childIndex, int spanIndex)
        {
            int totalSpanRemaining = 0;
            if (isOneOfLastItems)
            {
                for (int i = childIndex; i < childCount; i++)
                {
                    totalSpanRemaining = totalSpanRemaining + GetItemSpanSize(parent, i);
                }
            }
            return isOneOfLastItems && totalSpanRemaining <= mSpanCount - spanIndex;
        }
    }
}
