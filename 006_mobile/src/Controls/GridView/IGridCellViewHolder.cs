/*
 * Lets a grid cell view holder expose the container that its cell content is placed in.
 */
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.Support.V7.Widget;

namespace VELSANIA.UI.Common.Controls.GridView
{
    public interface IGridCellViewHolder
    {
        ViewGroup CellContainer { get; set; }
    }
}
