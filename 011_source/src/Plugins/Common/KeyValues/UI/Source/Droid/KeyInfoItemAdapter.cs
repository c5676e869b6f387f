/*
 * Binds a list of KeyInfoItem objects to an Android list, where each row shows the item's display
 * name, its description and a selection checkbox. GetView gets the item through GetItem, which
 * wraps it as a Java object, and then unwraps it again before filling the row. A position outside
 * the list yields null and a row with empty texts and an unchecked box. A row view passed back as
 * convertView is reused instead of inflating the layout again.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Common.KeyValues.UI
{
    public class KeyInfoItemAdapter : BaseAdapter
    {
        private Context mContext;
        private List<KeyInfoItem> mItems;

        public KeyInfoItemAdapter(Context context,List<KeyInfoItem> items)
        {
            mContext = context;
            mItems = items;
        }

        public override long GetItemId(int position)
        {
            // The position doubles as the id, so an id only identifies an item while the list
            // order stays the same.
            return position;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // For a 5-item list, positions 0 to 4 are valid, and -1 or 5 return null.
            if (position < 0 || position>=mItems.Count)
            {
                return null;
            }
            return JavaTypeConverter.ToJavaObject(mItems[position]);
        }

        public override int Count => mItems.Count;

        public override global::Android.Views.View GetView(int position, global::Android.Views.View convertView, ViewGroup parent)
        {
            var item = GetItem(position);
            var keyInfoItem = JavaTypeConverter.ToNetObject<KeyInfoItem>(item);
            View view = convertView;
            if (view==null)
            {
                // Inflated with a null parent, so the row is created without being attached here.
                view = LayoutInflater.From(mContext).Inflate(Resource.Layout.key_info_list_row,null);
            }

            TextView name = view.FindViewById<TextView>(Resource.Id.key_info_list_row_txt_name);
            TextView description = view.FindViewById<TextView>(Resource.Id.key_info_list_row_txt_description);
            CheckBox checkbox = view.FindViewById<CheckBox>(Resource.Id.key_info_list_row_chk_select);
            // The texts and the checkbox are made non-focusable and the checkbox non-clickable so
            // taps reach the list's ItemClick, where the fragment toggles the checkbox itself.
            name.Focusable = false;
            name.FocusableInTouchMode = false;
            description.Focusable = false;
            description.FocusableInTouchMode = false;
            checkbox.Clickable = false;
            checkbox.Focusable = false;
            checkbox.FocusableInTouchMode = false;
            checkbox.Visibility = ViewStates.Visible;
            if (keyInfoItem != null)
            {
                name.Text = keyInfoItem.DisplayName;
                description.Text = keyInfoItem.Description;
                checkbox.Checked = keyInfoItem.IsSelected;
            }
            else
            {
                name.Text = string.Empty;
                description.Text = string.Empty;
                checkbox.Checked = false;
            }
            return view;
        }

    }
}
