using System;

using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V7.Widget;
using Android.Support.V4.Content;
using Android.Views;

namespace VELSANIA.UI.Common.Controls.RecycleView.Decoration
{
    //DividerItemWithLastRowNoDecoration extends RecyclerView.ItemDecoration with write horizontal and vertical divider in recycleview.
	public class DividerItemWithLastRowNoDecoration : RecyclerView.ItemDecoration
	{
		/// <summary>
		/// The theme attribute that supplies the default divider drawable, read back at index 0.
		/// </summary>
		private static readonly int[] ATTRS = new int[] {
			Android.Resource.Attribute.ListDivider
		};
		public static readonly int HORIZONTAL_LIST = LinearLayoutManager.Horizontal;
		public static readonly int VERTICAL_LIST = LinearLayoutManager.Vertical;

		//get the divider's drawable from system have attr values with default
		public DividerItemWithLastRowNoDecoration(Context context, int orientation)
		{
			// Reads the theme's list divider drawable, then recycles the typed array right away as
			// the platform requires.
			TypedArray a = context.ObtainStyledAttributes(ATTRS);
			Drawable d = a.GetDrawable(0);
			a.Recycle();
			Initialize(orientation, d);
		}

		//get the divider's drawable from drawableId
		public DividerItemWithLastRowNoDecoration(Context context, int orientation, int drawableId)
		{
			Drawable drawable = ContextCompat.GetDrawable(context, drawableId);
			Initialize(orientation, drawable);
		}

		private Drawable mDivider;
		private int mOrientation;

		void Initialize(int orientation, Drawable drawable)
		{
			mDivider = drawable;

			SetOrientation(orientation);
		}

		public void SetOrientation(int orientation)
		{
			// Only the two LinearLayoutManager orientations are accepted; any other value throws
			// before the field is changed.
			if (orientation != HORIZONTAL_LIST && orientation != VERTICAL_LIST)
			{
				throw new ArgumentException("invalid orientation");
			}
			mOrientation = orientation;
		}

		//draw the divider 
		public override void OnDraw(Canvas c, RecyclerView parent, RecyclerView.State state)
		{
			base.OnDraw(c, parent, state);
			// Any orientation other than vertical lays the dividers out side by side.
			if (mOrientation == VERTICAL_LIST)
			{
				DrawVertical(c, parent);
			}
			else
			{
				DrawHorizontal(c, parent);
			}
		}

		//draw the vertical divider
		public void DrawVertical(Canvas c, RecyclerView parent)
		{
			int left = parent.PaddingLeft;
			int right = parent.Width - parent.PaddingRight;

			int childCount = parent.ChildCount;

			// Stops one short of the last child, so the last visible item gets no divider; with
			// zero or one child nothing is drawn.
			for (int i = 0; i < childCount - 1; i++)
			{
				var child = parent.GetChildAt(i);

				//in third party's jar ViewGroup.MarginLayoutParams is changed as ViewGroup.LayoutParams will cause the app crash, so I add a this kind of coding.
				//ViewGroup.MarginLayoutParams.LeftMargin ,bottom or right will have a change when you overwrite  the method GetItemOffsets()

				ViewGroup.MarginLayoutParams verticalLayout = (ViewGroup.MarginLayoutParams)child.LayoutParameters;

				// The divider starts just below the child's bottom margin and is as tall as the
				// drawable.
				int top = child.Bottom + verticalLayout.BottomMargin;
				int bottom = top + mDivider.IntrinsicHeight;

				mDivider.SetBounds(left, top, right, bottom);
				mDivider.Draw(c);
			}
		}

		//draw the horizontal divider
		public void DrawHorizontal(Canvas c, RecyclerView parent)
		{
			int top = parent.PaddingTop;
			int bottom = parent.Height - parent.PaddingBottom;

			var childCount = parent.ChildCount;
			for (int i = 0; i < childCount - 1; i++)
			{
				View child = parent.GetChildAt(i);
				//in third party's jar ViewGroup.MarginLayoutParams is changed as ViewGroup.LayoutParams will cause the app crash, so I add a this kind of coding.
				//ViewGroup.MarginLayoutParams.LeftMargin ,bottom or right will have a change when you overwrite  the method GetItemOffsets()
				ViewGroup.MarginLayoutParams horizontalLayout = (ViewGroup.MarginLayoutParams)child.LayoutParameters;
				// The divider starts just after the child's right margin.
				int left = child.Right + horizontalLayout.RightMargin;
				int right = left + mDivider.IntrinsicHeight;

				mDivider.SetBounds(left, top, right, bottom);
				mDivider.Draw(c);
			}
		}

		//set the every item's  bounds
		public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
		{
			base.GetItemOffsets(outRect, view, parent, state);

			if (mOrientation == VERTICAL_LIST)
			{
				// Reserves room for the divider under every item so it does not overlap the next
				// one.
				outRect.Set(0, 0, 0, mDivider.IntrinsicHeight);
			}
			else
			{
				outRect.Set(0, 0, mDivider.IntrinsicWidth, 0);
			}
		}
	}
}
