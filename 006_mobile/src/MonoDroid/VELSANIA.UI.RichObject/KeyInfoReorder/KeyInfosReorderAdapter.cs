/*
 * Feeds a RecyclerView that lets the user reorder selected key infos by dragging a handle image on
 * each row. Each row holder turns a touch-down on its handle into a start callback and the touch
 * helper's OnItemClear into an end callback. The adapter re-raises these as ItemStartReorder and
 * ItemEndReorder. Moves reported through OnItemMove are re-raised as ItemMoved. The adapter itself
 * never changes Datas, so reordering the list is left to whoever handles ItemMoved.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.UI.Common.Controls.RecycleView.Gesture;

namespace VELSANIA.UI.RichObject.KeyInfoReorder
{
	class KeyInfosReorderAdapter : RecyclerView.Adapter, IItemTouchHelperAdapter
	{
		public List<BaseSelectedKeyInfosView> Datas { set; get; }

		public event Action<ItemHolder, int> ItemStartReorder;
		public event Action<ItemHolder, int> ItemEndReorder;
		public event Action<int, int> ItemMoved;

		/// <summary>
		/// A null Datas shows as an empty list.
		/// </summary>
		public override int ItemCount { get { return Datas != null ? Datas.Count : 0; } }

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			var item = Datas[position];
			var itemHolder = holder as ItemHolder;
			// Unhooking before hooking keeps a recycled holder from collecting an extra Touch
			// handler on each bind.
			itemHolder.Uninitialize();

			itemHolder.TxtName.Text = item.DisplayName;
			// Keeping this around for debugging purposes
			itemHolder.ReorderImage.ContentDescription = string.Format("keyinfos_reorder_{0}", position);
			itemHolder.Initialize();
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.property_reorder_list_row, parent, false);
			return new ItemHolder(view, ReorderStart, ReorderEnd);
		}

		private void ReorderStart(ItemHolder viewHolder, int position)
		{
			if (ItemStartReorder != null) ItemStartReorder(viewHolder, position);
		}

		private void ReorderEnd(ItemHolder viewHolder, int position)
		{
			if (ItemEndReorder != null) ItemEndReorder(viewHolder, position);
		}

		public void OnItemDismiss(int position)
		{
			// This only notifies the view, and the entry stays in Datas.
			NotifyItemRemoved(position);
		}

		public bool OnItemMove(int fromPosition, int toPosition)
		{
			if (ItemMoved != null)
			{
				ItemMoved(fromPosition, toPosition);
			}
			// Every move is reported as accepted, whether or not anyone handles ItemMoved.
			return true;
		}

		internal class ItemHolder : RecyclerView.ViewHolder, IItemTouchHelperViewHolder
		{
			public TextView TxtName { get; private set; }

			public ImageView ReorderImage { get; private set; }

			public static readonly int NONE_POSITION = -1;

			private int mOriginalPosition = NONE_POSITION;

			private Action<ItemHolder, int> mReorderStartListener;
			private Action<ItemHolder, int> mReorderEndListener;

			public ItemHolder(Android.Views.View view, Action<ItemHolder, int> reorderStartListener, Action<ItemHolder, int> reorderEndListener)
				: base(view)
			{
				TxtName = view.FindViewById<TextView>(Resource.Id.ReorderKeyInfoListRow_Txt_Name);
				ReorderImage = view.FindViewById<ImageView>(Resource.Id.ReorderKeyInfoListRow_Img);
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

			private void ReorderImage_Touch(object sender, Android.Views.View.TouchEventArgs e)
			{
				// Touches are ignored while the holder has no adapter position (-1), for example
				// while a layout is pending.
				if (AdapterPosition >= 0)
				{
					if (e.Event.ActionMasked == Android.Views.MotionEventActions.Down)
					{
						mOriginalPosition = AdapterPosition;
						mReorderStartListener(this, AdapterPosition);
					}
				}
			}

			public void OnItemSelected()
			{

			}

			public void OnItemClear()
			{
				mOriginalPosition = NONE_POSITION;
				mReorderEndListener(this, AdapterPosition);
			}
		}
	}
}
