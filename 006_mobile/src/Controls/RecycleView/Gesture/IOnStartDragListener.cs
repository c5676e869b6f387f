/*
 * Callback asked to begin a drag on the given view holder.
 */
using Android.Support.V7.Widget;

namespace VELSANIA.UI.Common.Controls.RecycleView.Gesture
{
    public interface IOnStartDragListener
    {
        void OnStartDrag(RecyclerView.ViewHolder viewHolder);
    }
}
