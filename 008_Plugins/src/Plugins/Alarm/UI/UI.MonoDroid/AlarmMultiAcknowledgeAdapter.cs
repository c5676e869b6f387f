/*
 * Binds AlarmMultiAcknowledgeData rows to list items: each row shows the alarm's icon, name,
 * location and description, plus a check image that reflects IsSelected. The fragment replaces the
 * backing list through SetData, which also triggers a redraw.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using VELSANIA.UI;

namespace VELSANIA.Plugins.Alarm.UI
{
    public class AlarmMultiAcknowledgeAdapter : BaseAdapter<AlarmMultiAcknowledgeData>
    {
        /// <summary>
        /// Held by reference, not copied, so checked-state changes that the caller makes on these
        /// items show on the next redraw.
        /// </summary>
        private List<AlarmMultiAcknowledgeData> mItems;
        private Android.App.Activity mContext;

        public AlarmMultiAcknowledgeAdapter(Android.App.Activity context)
        {
            mContext = context;
            mItems = new List<AlarmMultiAcknowledgeData>();
        }

        public AlarmMultiAcknowledgeAdapter(Android.App.Activity context, List<AlarmMultiAcknowledgeData> items)
        {
            mContext = context;
            mItems = items;
        }

        public void SetData(List<AlarmMultiAcknowledgeData> items)
        {
            mItems = items;
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Ids are just positions, so they shift when rows are added or removed.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override AlarmMultiAcknowledgeData this[int position]
        {
            get { return mItems[position]; }
        }

        public override int Count
        {
            get
            {
                return mItems.Count;
            }
        }

        /// <summary>
        /// Reuses convertView when the list offers one and inflates a new row only otherwise; every
        /// field is reassigned because a recycled row still shows its previous alarm.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            AlarmMultiAcknowledgeData data = mItems[position];
            View view = convertView;
            if (view == null)
            {
                view = mContext.LayoutInflater.Inflate(Resource.Layout.alarm_multi_ack_list_row, null);
            }

            view.FindViewById<ImageView>(Resource.Id.AlarmMultiAckListRow_Img_Type).SetImageResource(VELSANIA.UI.Resource.Drawable.GetResourceId(data.AlarmDetailView.AlarmIcon));
            view.FindViewById<TextView>(Resource.Id.AlarmMultiAckListRow_Txt_Name).Text = data.AlarmDetailView.DisplayName;
            view.FindViewById<TextView>(Resource.Id.AlarmMultiAckListRow_Txt_Location).Text = data.AlarmDetailView.LocationName;
            view.FindViewById<TextView>(Resource.Id.AlarmMultiAckListRow_Txt_Description).Text = data.AlarmDetailView.Description;
            if (data.IsSelected)
                view.FindViewById<ImageView>(Resource.Id.AlarmMultiAckListRow_Img_Check).SetImageResource(Resource.Drawable.btn_check_on);
            else
                view.FindViewById<ImageView>(Resource.Id.AlarmMultiAckListRow_Img_Check).SetImageResource(Resource.Drawable.btn_check_off);

            return view;
        }

        /// <summary>
        /// Wraps the item for the Java side of the adapter API; the typed indexer above returns the
        /// same item directly.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return JavaTypeConverter.ToJavaObject(mItems[position]);
        }
    }
}
