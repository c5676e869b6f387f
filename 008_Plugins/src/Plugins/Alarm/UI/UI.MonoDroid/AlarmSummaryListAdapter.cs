using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using VELSANIA.Plugins.Alarm.Core.Model;
using VELSANIA.UI;

namespace VELSANIA.Plugins.Alarm.UI
{
    public class AlarmSummaryListAdapter : BaseAdapter<AlarmDetailView>
    {
        private List<AlarmDetailView> mItems;
        private Android.App.Activity mContext;

        public AlarmSummaryListAdapter(Android.App.Activity context)
        {
            mContext = context;
            mItems = new List<AlarmDetailView>();
        }

        public void SetData(List<AlarmDetailView> items)
        {
            mItems = items;
            NotifyDataSetChanged();
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override AlarmDetailView this[int position]
        {
            get { return mItems[position]; }
        }

        public override int Count
        {
            get { return mItems.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            AlarmDetailView alarm = mItems[position];
            View view = convertView ?? mContext.LayoutInflater.Inflate(Resource.Layout.alarm_summary_list_row, null);

            view.FindViewById<ImageView>(Resource.Id.AlarmSummaryListRow_Img_Type).SetImageResource(VELSANIA.UI.Resource.Drawable.GetResourceId(alarm.AlarmIcon));
            view.FindViewById<TextView>(Resource.Id.AlarmSummaryListRow_Txt_Name).Text = alarm.DisplayName;
            view.FindViewById<TextView>(Resource.Id.AlarmSummaryListRow_Txt_Location).Text = alarm.LocationName;
            view.FindViewById<TextView>(Resource.Id.AlarmSummaryListRow_Txt_Description).Text = alarm.Description;

            return view;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return JavaTypeConverter.ToJavaObject(mItems[position]);
        }
    }
}
