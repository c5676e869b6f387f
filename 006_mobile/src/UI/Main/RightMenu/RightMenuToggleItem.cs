/*
 * Renders a section of right menu rows that each carry a check control, and keeps the rows'
 * IsChecked values in step with what the user sets. Each inflated row gets a listener bound to its
 * own view. When the control changes, HandleRowCheckedChanged reads the holder from the view's
 * Tag, updates the row data at the holder's current RowIndex and raises RowCheckedChanged.
 */
using System;
using System.Collections.Generic;
using Android.Widget;
using Android.Views;
using Android.Content;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.Main.RightMenu
{
	public abstract class RightMenuToggleItem<TValue> : ListItem<RightMenuRowToggleInfo<TValue>, RightMenuRowToggleHolder>
	{
		public event Action<object, RowCheckedChangedEventArgs<TValue>> RowCheckedChanged;

        #region RightMenuToggleRowIconListener

        /// <summary>
        /// Keeps the row view rather than a row index because a recycled view shows different rows
        /// over time; the index is read from the view's holder when the change happens.
        /// </summary>
        class RightMenuToggleRowIconListener : Java.Lang.Object, CompoundButton.IOnCheckedChangeListener
		{
			RightMenuToggleItem<TValue> mParent;
			View mParentView;

			public RightMenuToggleRowIconListener(RightMenuToggleItem<TValue> parent, View parentView)
			{
				mParent = parent;
				mParentView = parentView;
			}

			public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
			{
				mParent.HandleRowCheckedChanged(mParentView, isChecked);
			}
		}

        #endregion

        public RightMenuToggleItem() : base() { }
		public RightMenuToggleItem(string header, List<RightMenuRowToggleInfo<TValue>> items) : base(header, items) { }

		public override View GetItemView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent)
		{
			RightMenuRowToggleHolder h;
			RightMenuRowToggleInfo<TValue> item = GetItem(rowIndex);

			if (convertView == null)
			{
				convertView = LayoutInflater.From(context).Inflate(Resource.Layout.right_menu_toggle_list_row, null);
				h = new RightMenuRowToggleHolder();
				h.Position = position;
				h.SectionIndex = sectionIndex;
				h.RowIndex = rowIndex;
				h.Image1 = convertView.FindViewById<ImageView>(Resource.Id.right_menu_row_icon);
				h.Text1 = convertView.FindViewById<TextView>(Resource.Id.right_menu_row_text);
				h.CompoundView1 = convertView.FindViewById<CompoundButton>(Resource.Id.right_menu_row_compoundview1);
				// Checked is set before the listener is attached, so the initial state of a new
				// view raises no event.
				h.CompoundView1.Checked = item.IsChecked;
				h.CompoundView1.SetOnCheckedChangeListener(new RightMenuToggleRowIconListener(this, convertView));

				convertView.Tag = h;
			}
			else
			{
				h = (RightMenuRowToggleHolder)convertView.Tag;
				h.Position = position;
				h.SectionIndex = sectionIndex;
				h.RowIndex = rowIndex;
				// RowIndex is updated before Checked, so if changing Checked fires the listener,
				// it resolves to the new row, whose IsChecked already equals the value being
				// written.
				h.CompoundView1.Checked = item.IsChecked;
			}

			if (item.LeftIconResId == -1)
			{
				h.Image1.Visibility = ViewStates.Gone;
				h.Image1.SetImageDrawable(null);
			}
			else 
			{
				h.Image1.Visibility = ViewStates.Visible;
				h.Image1.SetImageResource(item.LeftIconResId);
			}

			h.Text1.Text = item.GetText(context);

			return convertView;
		}

		/// <summary>
		/// The event's Position is the row index within this section, not the adapter position.
		/// Subscribers receive the row view as sender and the updated row data.
		/// </summary>
		void HandleRowCheckedChanged(object sender, bool isChecked)
		{
			RightMenuRowToggleHolder h = (sender as View).Tag as RightMenuRowToggleHolder;
			RightMenuRowToggleInfo<TValue> data = GetItem(h.RowIndex);

			data.IsChecked = isChecked;

			if (RowCheckedChanged != null)
			{
                RowCheckedChanged(sender, new RowCheckedChangedEventArgs<TValue>() { Position = h.RowIndex, Data = data });
			}
		}
	}

    #region Event Arg Classes

    public class RowCheckedChangedEventArgs<TValue> : EventArgs
    {
        public int Position { get; set; }

        public RightMenuRowToggleInfo<TValue> Data { get; set; }
    }

    #endregion
}
