/*
 * Feeds profile rows to a ListView: each row shows a radio button labelled with the profile's
 * display name, or its Uri when the name is empty, plus edit and delete buttons. Row taps are
 * passed on as events that carry the row's position, which the fragment consumes.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using VELSANIA.Core.Main.Profile.Model;

namespace VELSANIA.UI.Main.Profile
{
	public class ProfileSelectorListAdapter : BaseAdapter
	{
		public event Action<View, BaseAdapter, int> OnEditButtonTapped;
		public event Action<View, BaseAdapter, int> OnDeleteButtonTapped;
		public event Action<View, BaseAdapter, int> OnRadioSelected;

		private Context mContext;
		private ServerProfileTable[] mData;
		/// <summary>
		/// Position of the checked row; -1 leaves every row unchecked.
		/// </summary>
		private int mSelectedIndex;

		public override int Count {
			get { return mData.Length; }
		}

		public ProfileSelectorListAdapter(Context context, ServerProfileTable[] profiles, int selectedIndex) 			
		{
			mContext = context;
			mData = profiles;
			mSelectedIndex = selectedIndex;
		}

		public void SelectRow(int position) {
			mSelectedIndex = position;
		}

		/// <summary>
		/// Wraps the profile as a Java object; receivers convert it back with
		/// JavaTypeConverter.ToNetObject.
		/// </summary>
		public override Java.Lang.Object GetItem(int position)
		{
			return JavaTypeConverter.ToJavaObject<ServerProfileTable> (mData [position]);
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		/// <summary>
		/// The position comes from the row's Tag when the event fires, so a recycled row reports
		/// the item it currently shows.
		/// </summary>
		private void NotifyEvent(View rowView, Action<View, BaseAdapter, int> evtAction)
		{
			int position = JavaTypeConverter.ToNetObject<int> (rowView.Tag);
			if (evtAction != null) {
				evtAction (rowView, this, position);
			}			
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			// Handlers are attached only when a row is first inflated; recycled rows keep them,
			// which avoids stacking duplicates.
			if (convertView == null) {				
				convertView = LayoutInflater.FromContext(mContext).Inflate (Resource.Layout.profile_selector_list_row, null);

				RadioButton radio = convertView.FindViewById<RadioButton> (Resource.Id.profile_selector_radio_selection);
				radio.CheckedChange += (object sender, global::Android.Widget.CompoundButton.CheckedChangeEventArgs e) => {					
					// Only checking fires OnRadioSelected; unchecking is ignored.
					if (e.IsChecked) {
						NotifyEvent (convertView, OnRadioSelected);
					}
				};

				var editButton = convertView.FindViewById<ImageButton> (Resource.Id.profile_selector_btn_edit);
				editButton.Click += (object sender, EventArgs e) => {					
					NotifyEvent (convertView, OnEditButtonTapped);

				};
				var deleteButton = convertView.FindViewById<ImageButton> (Resource.Id.profile_selector_btn_delete);
				deleteButton.Click += (object sender, EventArgs e) => {					
					NotifyEvent (convertView, OnDeleteButtonTapped);
				};
			}

			// The Tag is updated before Checked is set, so any change handler raised by that
			// assignment reads the new position.
			convertView.Tag = JavaTypeConverter.ToJavaObject<int>(position);

			// Get the record
			RadioButton radioBtn = convertView.FindViewById<RadioButton> (Resource.Id.profile_selector_radio_selection);

			var item = mData[position];
			radioBtn.Text = string.IsNullOrEmpty (item.DisplayName) ? item.Uri : item.DisplayName;
		
			// Exactly one row, the one at mSelectedIndex, is checked after a redraw.
			radioBtn.Checked = position == mSelectedIndex;

			return convertView;
		}

	}

}
