/*
 * Binds a list of registration rows to a ListView. Each row view shows the item's Action and Value
 * as text, inflating dashboard_reg_summary_row only when no recycled view is given. GetItem wraps
 * an item as a Java object so a click handler can convert it back, and item ids are simply
 * positions. The parameterless constructor leaves the list null, so Count and GetView need SetData
 * first.
 */
using System;
using System.Collections.Generic;
using Java.Interop;

using Android.App;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Common.KeyValues.UI
{
    public class DashboardKvRegSummaryItemAdapter : BaseAdapter<RegistrationsCacheTable>
    {
        private List<RegistrationsCacheTable> mRegistrations;
        private Activity mContext;

        public DashboardKvRegSummaryItemAdapter() : base()
        {
        }

        public DashboardKvRegSummaryItemAdapter(Activity context) : base()
        {
            mContext = context;
            mRegistrations = new List<RegistrationsCacheTable>();
        }

        public DashboardKvRegSummaryItemAdapter(Activity context, List<RegistrationsCacheTable> items) : base()
        {
            mContext = context;
            mRegistrations = items;
        }

        /// <summary>
        /// Keeps the given list itself and tells the ListView to redraw.
        /// </summary>
        public void SetData(List<RegistrationsCacheTable> items)
        {
            mRegistrations = items;
            NotifyDataSetChanged();
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override RegistrationsCacheTable this[int position]
        {
            get { return mRegistrations[position]; }
        }

        public override int Count
        {
            get { return mRegistrations.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = mRegistrations[position];
            // Reuses the recycled row and only overwrites its two texts.
            View view = convertView;
            if (view == null)
                view = mContext.LayoutInflater.Inflate(Resource.Layout.dashboard_reg_summary_row, null);
            
            view.FindViewById<TextView>(Resource.Id.dashboard_reg_keyvalue).Text = item.Action.ToString();
            view.FindViewById<TextView>(Resource.Id.dashboard_reg_value).Text = item.Value.ToString();

            return view;
        }

        private void HandleRowClick(object sender, EventArgs e)
        {

        }

        public override Java.Lang.Object GetItem(int position)
        {
            return JavaTypeConverter.ToJavaObject<RegistrationsCacheTable>(mRegistrations[position]);
        }
    }
}
