/*
 * Holds the views of a list row with a status view, a title, a description and a switch, and
 * forwards row taps and switch changes to callbacks given at construction, each with the item view
 * and current adapter position. The constructor only stores the callbacks; Initialize attaches the
 * event handlers and Uninitialize detaches them, so the two calls must be paired or each event is
 * reported twice.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json.Linq;
using System;
using Android.Graphics;

namespace VELSANIA.UI.RichObject.InlineDetail
{
	public class RichedObjectAdapterBooleanViewHolder : RecyclerView.ViewHolder
	{
		private Action<View, int> mClickListener;
		private Action<View, int, bool> mCheckChangedListener;

		public View ViewStatus { get; set; }
		public TextView TextTitle { get; set; }
        public TextView TextContent { get; set; }
        public SwitchCompat Switch { get; set; }

        public RichedObjectAdapterBooleanViewHolder(View itemView, Action<View, int> clickListener, Action<View, int, bool> checkChangedListener) : base(itemView)
        {
			ViewStatus = itemView.FindViewById(Resource.Id.list_edit_row_boolean_status);
            TextTitle = itemView.FindViewById<TextView>(Resource.Id.list_edit_row_boolean_title);
            TextContent = itemView.FindViewById<TextView>(Resource.Id.list_edit_row_boolean_desc);
            Switch = itemView.FindViewById<SwitchCompat>(Resource.Id.list_edit_row_boolean_switch);
			mClickListener = clickListener;
			mCheckChangedListener = checkChangedListener;
		}

		private void Switch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			// A null callback is allowed and makes the event do nothing.
			if (mCheckChangedListener == null) return;
			mCheckChangedListener(ItemView, AdapterPosition, e.IsChecked);
		}

		private void ItemView_Click(object sender, EventArgs e)
		{
			if (mClickListener == null) return;
			mClickListener(ItemView, AdapterPosition);
		}

		public void Initialize()
		{
			ItemView.Click += ItemView_Click;
			// Android raises CheckedChange for changes made in code too, so setting Switch.Checked
			// after this line is also reported to the listener.
			Switch.CheckedChange += Switch_CheckedChange;
		}

		public void Uninitialize()
		{
			ItemView.Click -= ItemView_Click;
            Switch.CheckedChange -= Switch_CheckedChange;
		}
	}
}
