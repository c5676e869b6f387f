/*
 * Callback asked to begin a swipe on the given view holder.
 */
using Android.Support.V7.Widget;

namespace VELSANIA.UI.Common.Controls.RecycleView.Gesture
{
    public interface IOnStartSwipeListener
    {
        void OnStartSwipe(RecyclerView.ViewHolder viewHolder);
    }
}
