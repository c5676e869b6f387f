/*
 * Shows a list of hyperlink key values in a ListView. The count and items come straight from the
 * list passed to the constructor, and item ids are the row positions. Each row shows the entry's
 * name and description in a row layout that is inflated once and reused when Android passes back a
 * recycled view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.UI;

namespace VELSANIA.Plugins.Survey.UI
{
    public class SurveyCameraListAdapter : BaseAdapter
    {
        /// <summary>
        /// activity context
        /// </summary>
        private Context mContext;

        /// <summary>
        /// forml group list
        /// </summary>
        private IList<IKeyValuesHyperLinkData> mData;

        /// <summary>
        /// The list is kept as given, not copied, so Count and GetView read its current contents
        /// each time they run.
        /// </summary>
        public SurveyCameraListAdapter(Context context, IList<IKeyValuesHyperLinkData> data)
            : base()
        {
            this.mContext = context;
            this.mData = data;
        }

        // returns the number of entries in the ListView 
        public override int Count
        {
            get
            {
                return mData.Count;
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // Wraps the .NET entry in a Java object so a click handler can turn it back with
            // JavaTypeConverter.ToNetObject.
            return JavaTypeConverter.ToJavaObject(mData.ElementAt(position));
        }

        public override long GetItemId(int position)
        {
            // Ids are just positions, so the same entry gets a new id if the list is reordered.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                // Only inflated when there is no recycled row; a recycled row keeps its layout and
                // only gets new text below.
                convertView = LayoutInflater.From(mContext).Inflate(Resource.Layout.survey_camera_list_row, null);
            }

            var keyValueHyperLink = mData.ElementAt(position);

            var txtName = convertView.FindViewById<TextView>(Resource.Id.survey_camera_list_row_txt_name);
            txtName.Text = keyValueHyperLink.Name;

            var txtDescription = convertView.FindViewById<TextView>(Resource.Id.survey_camera_list_row_txt_description);
            txtDescription.Text = keyValueHyperLink.Description;
            return convertView;
        }
    }
}
