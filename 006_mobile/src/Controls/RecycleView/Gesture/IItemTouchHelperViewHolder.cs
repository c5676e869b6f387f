/*
 * View holder callbacks for when a touch gesture picks up or releases the item.
 */
namespace VELSANIA.UI.Common.Controls.RecycleView.Gesture
{
    public interface IItemTouchHelperViewHolder
    {
        void OnItemSelected();
        void OnItemClear();
    }
}
