/*
 * Feeds a RecyclerView that shows one row per ObjMetadata display name and lets the user drag rows
 * by a handle image. A finger-down on the handle raises ItemStartReorder, and the touch helper's
 * OnItemClear raises ItemEndReorder. Moves reported by the touch helper are passed to ItemMoved
 * subscribers, and Datas is not changed here. Each holder reports back through two delegates
 * supplied when it is created.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Widget;
using VELSANIA.Core.ResourcesData.Model;
using Android.Views;
using VELSANIA.UI.Common.Controls.RecycleView.Gesture;

namespace VELSANIA.UI.RichObject.PropertyReorder
{
    class PropertyReorderAdapter : RecyclerView.Adapter, IItemTouchHelperAdapter
    {
        internal class ItemHolder : RecyclerView.ViewHolder, IItemTouchHelperViewHolder
        {
            public TextView TxtName { get; private set; }
            /// <summary>
            /// Value used for mOriginalPosition when no drag is under way; it is set on finger-down
            /// and reset in OnItemClear.
            /// </summary>
            public static readonly int NONE_POSITION = -1;
            private int mOriginalPosition = PropertyReorderAdapter.ItemHolder.NONE_POSITION;

            public ImageView ReorderImage { get; private set; }

            private Action<ItemHolder, int> mReorderStartListener;
            private Action<ItemHolder, int> mReorderEndListener;

            public ItemHolder(View view, Action<ItemHolder, int> reorderStartListener, Action<ItemHolder, int> reorderEndListener)
                : base(view)
            {
                this.TxtName = view.FindViewById<TextView>(Resource.Id.ReorderKeyInfoListRow_Txt_Name);
                this.ReorderImage = view.FindViewById<ImageView>(Resource.Id.ReorderKeyInfoListRow_Img);

                this.mReorderStartListener = reorderStartListener;
                this.mReorderEndListener = reorderEndListener;
            }
            public void Initialize()
            {
                this.ReorderImage.Touch += ReorderImage_Touch;
            }
            public void Uninitialize()
            {
                this.ReorderImage.Touch -= ReorderImage_Touch;
            }

            /// <summary>
            /// A negative AdapterPosition means the holder currently has no position in the
            /// adapter, so the touch is ignored. Only the initial finger-down starts a reorder; the
            /// rest of the gesture is left to the touch helper.
            /// </summary>
            void ReorderImage_Touch(object sender, View.TouchEventArgs e)
            {
                if (this.AdapterPosition < 0)
                {
                    return;
                }

                if (e.Event.ActionMasked == MotionEventActions.Down)
                {
                    this.mOriginalPosition = this.AdapterPosition;
                    this.mReorderStartListener(this, this.AdapterPosition);
                }
            }

            public void OnItemSelected()
            {
            }

            /// <summary>
            /// Called when the drag ends. It resets the stored position and reports the row's
            /// current position, which can differ from the starting one after moves.
            /// </summary>
            public void OnItemClear()
            {
                this.mOriginalPosition = PropertyReorderAdapter.ItemHolder.NONE_POSITION;
                this.mReorderEndListener(this, this.AdapterPosition);
            }
        }

        public event Action<ItemHolder, int> ItemStartReorder;
        public event Action<ItemHolder, int> ItemEndReorder;
        public event Action<int, int> ItemMoved;

        public List<ObjMetadata> Datas { get; set; }

        public override int ItemCount
        {
            get
            {
                // Zero when Datas is null, so an unset list shows no rows instead of failing.
                return this.Datas != null ? this.Datas.Count : 0;
            }
        }
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ObjMetadata data = this.Datas[position];
            ItemHolder holder1 = holder as ItemHolder;

            // A recycled holder is bound again, so the touch handler is removed before being
            // added. Otherwise each rebind would subscribe it once more and fire the start event
            // several times.
            holder1.Uninitialize();

            holder1.TxtName.Text = data.DisplayName;

            // Gives each handle a label that depends on its position, for example
            // keyinfos_reorder_2 for the third row.
            holder1.ReorderImage.ContentDescription = String.Format("keyinfos_reorder_{0}", position);

            holder1.Initialize();
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemLayoutView = LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.property_reorder_list_row, parent, false);

            var holder = new ItemHolder(itemLayoutView, ReorderStart, ReorderEnd);

            return holder;
        }

        void ReorderStart(ItemHolder viewHolder, int position)
        {
            this.ItemStartReorder?.Invoke(viewHolder, position);
        }
        void ReorderEnd(ItemHolder viewHolder, int position)
        {
            this.ItemEndReorder?.Invoke(viewHolder, position);
        }

        /// <summary>
        /// Notifies the view of the removal only; Datas keeps its item.
        /// </summary>
        public void OnItemDismiss(int position)
        {
            this.NotifyItemRemoved(position);
        }

        /// <summary>
        /// Returns true so the touch helper treats the move as accepted. For example, a drag from 0
        /// to 1 raises ItemMoved(0, 1).
        /// </summary>
        public bool OnItemMove(int fromPosition, int toPosition)
        {
            this.ItemMoved?.Invoke(fromPosition, toPosition);

            return true;
        }
    }
}
