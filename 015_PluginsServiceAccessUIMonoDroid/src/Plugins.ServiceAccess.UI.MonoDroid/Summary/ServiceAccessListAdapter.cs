using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using VELSANIA.Plugins.ServiceAccess.Core.Model;
using VELSANIA.UI;

namespace VELSANIA.Plugins.ServiceAccess.UI
{
    /// <summary>
    /// The controllers by location: a header row (Name == LocationName) before the controllers of each location.
    /// </summary>
    public class ServiceAccessListAdapter : BaseAdapter<ControllersView>
    {
        private const int HEADER_ROW = 0;
        private const int CONTROLLER_ROW = 1;

        private List<ControllersView> mItems;
        private Android.App.Activity mContext;

        public ServiceAccessListAdapter(Android.App.Activity context)
        {
            mContext = context;
            mItems = new List<ControllersView>();
        }

        public void SetData(List<ControllersView> items)
        {
            mItems = items;
            NotifyDataSetChanged();
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override ControllersView this[int position]
        {
            get { return mItems[position]; }
        }

        public override int Count
        {
            get { return mItems.Count; }
        }

        public override int ViewTypeCount
        {
            get { return 2; }
        }

        public override int GetItemViewType(int position)
        {
            return mItems[position].Name == mItems[position].LocationName ? HEADER_ROW : CONTROLLER_ROW;
        }

        public override bool IsEnabled(int position)
        {
            return GetItemViewType(position) == CONTROLLER_ROW;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ControllersView data = mItems[position];
            View view = convertView;
            if (GetItemViewType(position) == HEADER_ROW)
            {
                if (view == null)
                {
                    view = mContext.LayoutInflater.Inflate(Resource.Layout.list_header_row, null);
                }
                view.FindViewById<TextView>(Resource.Id.List_Header_Txt).Text = data.LocationName;
                return view;
            }

            if (view == null)
            {
                view = mContext.LayoutInflater.Inflate(Resource.Layout.serviceaccess_list_row, null);
            }
            view.FindViewById<TextView>(Resource.Id.ServiceAccess_ControllerName).Text = data.Name;
            return view;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return JavaTypeConverter.ToJavaObject(mItems[position]);
        }
    }
}
