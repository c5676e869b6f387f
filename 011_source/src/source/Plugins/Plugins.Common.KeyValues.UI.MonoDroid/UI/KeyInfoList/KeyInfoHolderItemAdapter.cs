/*
 * Supplies rows for an Android list that shows key-info holders and selectable key-info items with
 * one shared row layout. A position below the holder count resolves to a holder, and any other
 * position indexes the item list with that same position, while Count comes only from the item
 * list. GetView fetches the entry through GetItem, converts it back to the .NET type and fills a
 * name, a description and a checkbox. The checkbox is hidden for holders and shown read-only for
 * items.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using Android.Views;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using Android.Runtime;

namespace VELSANIA.Plugins.Common.KeyValues.UI
{
	public class KeyInfoHolderItemAdapter : BaseAdapter
	{
		private Context mContext;
		private List<IKeyInfoHolder> mHolderItems;
		private List<KeyInfoItem> mItems;
		private bool mHasHolder;

		public KeyInfoHolderItemAdapter (Context context, 
			List<IKeyInfoHolder> holderItems, List<KeyInfoItem> items) 
		{
			mContext = context;
			mItems = items; 
			mHolderItems = holderItems;
			// Holders are used only when the list is non-null and non-empty. With two holders and
			// five items, positions 0 and 1 show holders and positions 2 to 4 show items 2 to 4.
			mHasHolder = holderItems != null && holderItems.Count > 0;
		}

		public override long GetItemId (int position)
		{
			return position;
		}

		public override Java.Lang.Object GetItem (int position)
		{
			if (mHasHolder && mHolderItems != null && position < mHolderItems.Count)
				return JavaTypeConverter.ToJavaObject<IKeyInfoHolder>(mHolderItems[position]);
			// An out-of-range position yields null, which GetView turns into a row with empty text
			// and an unchecked box.
			if (position < 0 || position >= mItems.Count)
				return null;
			return JavaTypeConverter.ToJavaObject<KeyInfoItem>(mItems[position]);
		}

		public override int Count
		{
			get
			{
				return mItems.Count;
			}
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			Java.Lang.Object javaObj = GetItem(position);

			View row = convertView;
			// Recycled rows keep whatever state they had, so each branch below sets every property
			// it relies on, including the checkbox visibility.
			if (row == null)
			{
				row = LayoutInflater.From (mContext).Inflate (Resource.Layout.key_info_list_row, null);
			}

            TextView txtName = (TextView)row.FindViewById (Resource.Id.key_info_list_row_txt_name);
            TextView txtDescription = (TextView)row.FindViewById (Resource.Id.key_info_list_row_txt_description);
			CheckBox chkSelect = (CheckBox)row.FindViewById (Resource.Id.key_info_list_row_chk_select);

            if (mHasHolder && mHolderItems != null && position < mHolderItems.Count)
            {
				IKeyInfoHolder notifyStateData = JavaTypeConverter.ToNetObject<IKeyInfoHolder>(javaObj);

				chkSelect.Visibility = ViewStates.Gone;
                
				if (notifyStateData != null)
				{
					txtName.Text = notifyStateData.DisplayName;
                    txtDescription.Text = notifyStateData.GetSelectedSummary();
				}
				else
				{
					txtName.Text = string.Empty;
                    txtDescription.Text = string.Empty;
				}
            }
            else
            {
				KeyInfoItem item = JavaTypeConverter.ToNetObject<KeyInfoItem>(javaObj);

				// The children are made non-focusable and the checkbox non-clickable so taps go to
				// the list row itself, and the checkbox only mirrors IsSelected.
				txtName.Focusable = false;
				txtName.FocusableInTouchMode = false;
				txtDescription.Focusable = false;
				txtDescription.FocusableInTouchMode = false;
				chkSelect.Clickable = false;
				chkSelect.Focusable = false ;
				chkSelect.FocusableInTouchMode = false;
				chkSelect.Visibility = ViewStates.Visible;

				if (item != null)
				{
					txtName.Text = item.DisplayName;
					txtDescription.Text = item.Description;
					chkSelect.Checked = item.IsSelected;
				}
				else
				{
					txtName.Text = string.Empty;
					txtDescription.Text = string.Empty;
					chkSelect.Checked = false;
				}
			}
				
            return row;
		}
	}
}
