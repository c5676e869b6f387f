/*
 * Feeds a RecyclerView with a list of selectable objects, each row showing a caption, a subcaption
 * and a tick in one of three states. Selection flags live in the list items themselves; the
 * adapter only reads them when binding. A tap on a row goes from the ItemHolder's click handler to
 * RowClicked and then to ItemRowClicked with the row's adapter position, so the subscriber changes
 * the flags and refreshes the adapter.
 */
using System.Collections.Generic;
using System;
using Android.Views;
using Android.Widget;
using VELSANIA.UI.Common.Controls;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.UI.RichObject.InlineDetail.Inputs
{




    class ObjectInputAdapter : RecyclerView.Adapter, IObjectInputAdapter
    {

        /// <summary>
        /// Item row clicked
        /// </summary>
        /// <remarks>When clicked position and position instance below base data source</remarks>
        public event Action<int> ItemRowClicked;

        /// <summary>
        /// The holder reads AdapterPosition at click time, so a tap reports the row's current place
        /// even after the list has shifted; the value is -1 if the row is no longer in the adapter.
        /// </summary>
        class ItemHolder : RecyclerView.ViewHolder
        {
            public View Layout { get; private set; }
            public ImageView ImageTick { get; private set; }
            public TextView TxtCaption { get; private set; }
            public TextView TxtSubCaption { get; private set; }

            public ItemHolder(View view, Action<int> holderClicked)
                : base(view)
            {
                Layout = view.FindViewById(Resource.Id.inputdialog_object_row_layout);

                ImageTick = view.FindViewById<ImageView>(Resource.Id.inputdialog_object_row_tick);
                TxtCaption = view.FindViewById<TextView>(Resource.Id.inputdialog_object_row_caption);
                TxtSubCaption = view.FindViewById<TextView>(Resource.Id.inputdialog_object_row_subcaption);

                view.Click += (sender, e) => holderClicked(AdapterPosition);

            }
        }

        public enum ViewType
        {
            Row
        }

        private List<ListItemSelectable<SimpleObjectData>> mDatas;
        public List<ListItemSelectable<SimpleObjectData>> Datas
        {
            get { return mDatas; }
            set
            {
                // A null list becomes an empty one so ItemCount always has a list to count.
                // NotifyDataSetChanged runs only when a different list instance is assigned, so
                // changes made inside the current list need their own notification.
                if (value == null)
                {
                    value = new List<ListItemSelectable<SimpleObjectData>>();
                }

                if (mDatas != value)
                {
                    mDatas = value;
                    NotifyDataSetChanged();
                }
            }
        }




        public ObjectInputAdapter(List<ListItemSelectable<SimpleObjectData>> datas)
        {
            Datas = datas;
        }

        /// <summary>
        /// Every position uses the single Row view type.
        /// </summary>
        public override int GetItemViewType(int position)
        {

            return (int)ViewType.Row;
            
        }

        public override int ItemCount
        {
            get
            {
                return Datas.Count;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            int viewType = GetItemViewType(position);


            switch ((ViewType)viewType)
            {
                case ViewType.Row:

                    var rowHolder = holder as ItemHolder;
                    
                    
                    var data = Datas[position];

                    rowHolder.TxtCaption.Text = data.Caption;
                    rowHolder.TxtSubCaption.Text = data.SubCaption;

                    UpdateUiChecked(rowHolder.ImageTick, position);

                    // Numbering is one-based: position 0 gets ObjectSelectionScreen_Chk_Obj1.
                    rowHolder.Layout.ContentDescription = string.Format("ObjectSelectionScreen_Chk_Obj{0}", position + 1);

                    break;

                default:
                    break;
            }

        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {

            View view = null;
            RecyclerView.ViewHolder holder = null;

            switch ((ViewType)viewType)
            {
                case ViewType.Row:

                    view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.inputdialog_object_row, parent, false);
                    holder = new ItemHolder(view, RowClicked);
                    break;

                default:
                    break;
            }

            // Returns null for any view type other than Row.
            return holder;

        }

        private void UpdateUiChecked(ImageView checkbox, int position)
        {

            // IsSelected wins when both flags are set; the "previous" tick shows only for items
            // that are not selected now but have IsPreviousSelected set.
            if (Datas[position].IsSelected)
            {
                checkbox.SetImageResource(Resource.Drawable.btn_check_on);
            }
            else
            {
                if (Datas[position].IsPreviousSelected)
                {
                    
                    checkbox.SetImageResource(Resource.Drawable.btn_check_previous);
                }
                else
                {
                    checkbox.SetImageResource(Resource.Drawable.btn_check_off);
                }
                
            }

        }

        /// <summary>
        /// row clicked
        /// </summary>
        private void RowClicked(int position)
        {
            // With no subscribers, the tap is ignored.
            ItemRowClicked?.Invoke(position);
                
        }



        /// <summary>
        /// Carries a clicked position; ItemRowClicked itself passes a plain int.
        /// </summary>
        public class ObjectItemClickedEventArgs : EventArgs
        {
            /// <summary>
            /// When clicked position and position instance below base data source
            /// </summary>
            public int Position { get; set; }

            public ObjectItemClickedEventArgs(int position)
            {
                Position = position;
            }

        }




    }
}
