/*
 * Holders look up their child views once and turn view events into adapter callbacks that carry
 * the holder's AdapterPosition, read at event time so a reused holder reports the row it currently
 * shows. Header and default holders wire their click once in the constructor; the string holder
 * keeps its callbacks and attaches or detaches its handlers only through Initialize and
 * Uninitialize, which the adapter calls around each bind.
 */
using System;
using Android.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Text;

namespace VELSANIA.UI.RichObject.InlineDetail
{
    /// <summary>
    /// Header holder.
    /// 标题栏Holder
    /// </summary>
    public class HeaderRowHolder : RecyclerView.ViewHolder
    {
        public TextView TextTitle;
        public HeaderRowHolder(View itemView, Action<View, int> clickListener)
            : base(itemView)
        {
            TextTitle = itemView.FindViewById<TextView>(Resource.Id.List_Header_Txt);

            // AdapterPosition is read when the click happens, not captured here, since
            // RecyclerView rebinds this holder to other positions.
            itemView.Click += (sender, e) => clickListener(itemView, this.AdapterPosition);
        }
    }
    /// <summary>
    /// Default holder for riched object, numeric, date, datetime, time and enum rows.
    /// </summary>
    public class RichedObjectAdapterDefaultViewHolder : RecyclerView.ViewHolder
    {
        /// <summary>
        /// Status strip the adapter colours to show whether a required value is filled.
        /// </summary>
        public View ViewStatus { get; set; }
        public TextView TextTitle { get; set; }
        public TextView TextContent { get; set; }
        public ImageView ImgRight { get; set; }

        public RichedObjectAdapterDefaultViewHolder(View itemView, Action<View, int> clickListener)
            : base(itemView)
        {
            ViewStatus = itemView.FindViewById(Resource.Id.list_edit_row_default_status);
            TextTitle = itemView.FindViewById<TextView>(Resource.Id.list_edit_row_default_title);
            TextContent = itemView.FindViewById<TextView>(Resource.Id.list_edit_row_default_maintext);
            ImgRight = itemView.FindViewById<ImageView>(Resource.Id.list_edit_row_default_imgright);

            itemView.Click += (sender, e) => clickListener(itemView, this.AdapterPosition);
        }
    }
    /// <summary>
    /// String holder.
    /// 文本Holder
    /// </summary>
    public class RichedObjectAdapterStringViewHolder : RecyclerView.ViewHolder
    {
        public View ViewStatus { get; set; }
        public TextView TextTitle { get; set; }
        public TextView TextDisplay { get; set; }
        public EditText TextEdit { get; set; }
        public ImageView ImgRight { get; set; }

        /// <summary>
        /// Callbacks are kept in fields so the named handlers below can be removed and added again
        /// on every bind.
        /// </summary>
        Action<RichedObjectAdapterStringViewHolder, int> mClickListener;
        Action<RichedObjectAdapterStringViewHolder, int, View.FocusChangeEventArgs> mEditFocusListener;
        Action<RichedObjectAdapterStringViewHolder, int, TextChangedEventArgs> mTextChangedListener;

        public RichedObjectAdapterStringViewHolder(View itemView,
            Action<RichedObjectAdapterStringViewHolder, int> clickListener,
            Action<RichedObjectAdapterStringViewHolder, int, View.FocusChangeEventArgs> editFocusListener,
            Action<RichedObjectAdapterStringViewHolder, int, TextChangedEventArgs> textChangedListener)
            : base(itemView)
        {
            mClickListener = clickListener;
            mTextChangedListener = textChangedListener;
            mEditFocusListener = editFocusListener;

            ViewStatus = itemView.FindViewById(Resource.Id.list_edit_row_string_status);
            TextTitle = itemView.FindViewById<TextView>(Resource.Id.list_edit_row_string_title);
            TextEdit = itemView.FindViewById<EditText>(Resource.Id.list_edit_row_string_text);
            TextDisplay = itemView.FindViewById<TextView>(Resource.Id.list_edit_row_string_text_display);
            ImgRight = itemView.FindViewById<ImageView>(Resource.Id.list_edit_row_string_imgright);
        }

        /// <summary>
        /// Must follow Uninitialize on each bind; calling it twice without that adds the handlers
        /// again, and one edit or click would reach the adapter several times. The click handler is
        /// attached only to rows that are clickable at this moment.
        /// </summary>
        public void Initialize()
        {
            TextEdit.FocusChange += TextEdit_FocusChanged;
            TextEdit.TextChanged += TextEdit_TextChanged;
            
            if (this.ItemView.Clickable)
            {
                this.ItemView.Click += ItemView_Click;
            }
        }

        /// <summary>
        /// Removes all three handlers so the adapter can change the row's text and state without
        /// firing its own callbacks.
        /// </summary>
        public void Uninitialize()
        {
            TextEdit.FocusChange -= TextEdit_FocusChanged;
            TextEdit.TextChanged -= TextEdit_TextChanged;
            this.ItemView.Click -= ItemView_Click;
        }

        /// <summary>
        /// The three handlers differ only in what they forward; each passes this holder and its
        /// current AdapterPosition.
        /// </summary>
        private void TextEdit_FocusChanged(object sender, View.FocusChangeEventArgs e)
        {
            mEditFocusListener?.Invoke(this, this.AdapterPosition, e);
        }

        private void TextEdit_TextChanged(object sender, TextChangedEventArgs e)
        {
            mTextChangedListener?.Invoke(this, this.AdapterPosition, e);
        }

        private void ItemView_Click(object sender, System.EventArgs e)
        {
            mClickListener?.Invoke(this, this.AdapterPosition); 
        }
    }
}
