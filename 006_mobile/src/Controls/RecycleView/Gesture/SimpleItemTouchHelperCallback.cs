using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;

namespace VELSANIA.UI.Common.Controls.RecycleView.Gesture
{
    /// <summary>
    /// Drag and swipe of a list's rows, handed on to its adapter: a row moved (reorder) or swiped away, and the
    /// row let go.
    /// </summary>
    public class SimpleItemTouchHelperCallback : ItemTouchHelper.Callback
    {
        private readonly IItemTouchHelperAdapter mAdapter;

        public SimpleItemTouchHelperCallback(IItemTouchHelperAdapter adapter)
        {
            mAdapter = adapter;
        }

        public override bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder source, RecyclerView.ViewHolder target)
        {
            return mAdapter.OnItemMove(source.AdapterPosition, target.AdapterPosition);
        }

        public override void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction)
        {
            mAdapter.OnItemDismiss(viewHolder.AdapterPosition);
        }

        public override void ClearView(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
        {
            base.ClearView(recyclerView, viewHolder);
            (viewHolder as IItemTouchHelperViewHolder)?.OnItemClear();
        }
    }
}
