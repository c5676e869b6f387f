using Android.Content;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Common.KeyValues.UI
{
    public class KeyInfoHolderAdapter : BaseAdapter
    {
        private Context mContext;
        private List<IKeyInfoHolder> mHolders;

        public KeyInfoHolderAdapter(Context context, List<IKeyInfoHolder> holders)
        {
            mContext = context;
            mHolders = holders;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            if (position < 0 || position >= mHolders.Count)
            {
                return null;
            }
            return new JavaHolder(mHolders[position]);
        }

        public override int Count => mHolders.Count;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var holder = mHolders[position];
            View view = convertView;
            if (view == null)
            {
                view = LayoutInflater.From(mContext).Inflate(Resource.Layout.key_info_list_row, null);
            }

            view.FindViewById<TextView>(Resource.Id.key_info_list_row_txt_name).Text = holder.DisplayName;
            view.FindViewById<TextView>(Resource.Id.key_info_list_row_txt_description).Text = holder.GetSelectedSummary();
            view.FindViewById<CheckBox>(Resource.Id.key_info_list_row_chk_select).Visibility = ViewStates.Gone;
            return view;
        }
    }
}
