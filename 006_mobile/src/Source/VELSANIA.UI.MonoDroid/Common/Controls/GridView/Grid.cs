/*
 * A grid control that uses a GridAdapter for its cells and gives its base class the id of the
 * header view.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using VELSANIA.UI.Common.Controls.GridView;

namespace VELSANIA.UI.Common.Controls.GridView
{
	public class Grid : BaseGrid<GridCellViewHolder>
	{
		private bool mShowIcon;
		public bool ShowIcon
		{
			get
			{
				return mShowIcon;
			}
			set
			{
				// Only an actual change is passed on to the adapter.
				if (mShowIcon != value)
				{
					mShowIcon = value;
					Adapter.ShowIcon = value;
				}
			}
		}

		public Grid(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
			Adapter = new GridAdapter(context);
		}

		protected override int GetGridHeaderResId()
		{
			return Resource.Id.SGH_GridHeader;
		}
	}
}
