/*
 * Adapter callbacks for an item dragged to a new position or swiped away.
 */
namespace VELSANIA.UI.Common.Controls.RecycleView.Gesture
{
    public interface IItemTouchHelperAdapter
    {
        bool OnItemMove(int fromPosition, int toPosition);
        void OnItemDismiss(int position);
    }
}
