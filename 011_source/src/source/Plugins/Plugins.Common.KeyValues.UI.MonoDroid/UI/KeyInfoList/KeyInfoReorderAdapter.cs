/*
 * Backs a RecyclerView that lets the user drag key-info entries into a new order. Each row holder
 * watches touches on its reorder image and reports the start and end of a drag to the adapter,
 * which raises them again as ItemStartReorder and ItemEndReorder. Moves reported through the
 * touch-helper interface are forwarded as ItemMoved, and changing Datas is left to whoever
 * subscribes.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using Android.Views;
using VELSANIA.UI.Common.Controls.RecycleView.Gesture;
using Android.Widget;

namespace VELSANIA.Plugins.Common.KeyValues.UI
{
    internal class KeyInfoReorderAdapter : RecyclerView.Adapter, IItemTouchHelperAdapter
    {
        #region Properties

        public event Action<ItemHolder, int> ItemStartReorder;

        public event Action<ItemHolder, int> ItemEndReorder;

        public event Action<int, int> ItemMoved;

        public List<KeyInfoItem> Datas { get; set; }

        public override int ItemCount
        {
            get
            {
                // A null list counts as empty, so the view can be attached before any data
                // arrives.
                if (Datas == null)
	                return 0;
                return Datas.Count;
            }
        }

        #endregion

        #region Utility Methods
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            KeyInfoItem data = Datas [position];
            ItemHolder itemHolder = holder as ItemHolder;
            // A recycled holder already has the touch handler attached. Removing it before adding
            // it again keeps exactly one subscription, so one touch never reports two reorder
            // starts.
            itemHolder.Uninitialize ();
            itemHolder.TxtName.Text = data.DisplayName;
            // The description carries the position, for example keyinfos_reorder_3 for the fourth
            // row.
            itemHolder.ReorderImage.ContentDescription = string.Format ("keyinfos_reorder_{0}", position);
            itemHolder.Initialize ();
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = LayoutInflater.From (parent.Context).Inflate (Resource.Layout.key_info_reorder_list_row, parent, false);
            // Every holder gets the adapter's relay methods, which raise the events only when
            // someone has subscribed.
            return new ItemHolder (view, ReorderStart, ReorderEnd);
        }

        private void ReorderStart(ItemHolder viewHolder, int position)
        {
            if (ItemStartReorder != null)
                ItemStartReorder.Invoke (viewHolder, position);
        }

        private void ReorderEnd(ItemHolder viewHolder, int position)
        {
            if (ItemEndReorder != null)
                ItemEndReorder.Invoke (viewHolder, position);
        }

        public void OnItemDismiss (int position)
        {
            NotifyItemRemoved (position);
        }

        public bool OnItemMove (int fromPosition, int toPosition)
        {
            if (ItemMoved != null)
                ItemMoved (fromPosition, toPosition);
            // Returning true accepts the move. The swap in Datas is done by the ItemMoved
            // subscriber.
            return true;
        }

        #endregion

        #region Internal Classes

        internal class ItemHolder : RecyclerView.ViewHolder, IItemTouchHelperViewHolder
        {
            public static readonly int NONE_POSITION = -1;

            private Action<ItemHolder,int> mReorderStartListener;
            private Action<ItemHolder,int> mReorderEndListener;

            private int mOriginalPosition = NONE_POSITION;

            public TextView TxtName {get; private set;}
            public ImageView ReorderImage {get; private set;}

            public ItemHolder(View view, Action<ItemHolder,int> reorderStartListener, Action<ItemHolder,int> reorderEndListener) : base(view) 
            {
                TxtName = view.FindViewById<TextView> (Resource.Id.KeyInfoReorderListRow_Txt_Name);
                ReorderImage = view.FindViewById<ImageView> (Resource.Id.KeyInfoReorderListRow_Img);
                mReorderStartListener = reorderStartListener;
                mReorderEndListener = reorderEndListener;
            }

            public void Initialize()
            {
                ReorderImage.Touch += ReorderImage_Touch;
            }

            public void Uninitialize()
            {
                ReorderImage.Touch -= ReorderImage_Touch;
            }

            private void ReorderImage_Touch (object sender, View.TouchEventArgs e)
            {
                // AdapterPosition is negative while the holder has no current position, such as
                // during a pending layout, so those touches are ignored.
                if (AdapterPosition >= 0) 
                {
                    // Only the press reports a reorder start. Later move and up events are ignored
                    // here.
                    if (e.Event.ActionMasked == MotionEventActions.Down)
                    {
                        mOriginalPosition = AdapterPosition;
                        mReorderStartListener.Invoke (this, AdapterPosition);
                    }
                }
            }

            public void OnItemSelected()
            {
            }

            /// <summary>
            /// Resets the stored start position and reports the end of the reorder with the
            /// holder's position at that moment.
            /// </summary>
            public void OnItemClear()
            {
                mOriginalPosition = NONE_POSITION;
                mReorderEndListener (this, AdapterPosition);
            }
        }
        #endregion
    }
}
