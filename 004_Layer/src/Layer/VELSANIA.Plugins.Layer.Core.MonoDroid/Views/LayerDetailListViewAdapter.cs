/*
 * Fills an Android ListView with one row per cell of a LayerRowData, in the order the Cells
 * collection's Values enumerate. GetView inflates a row with a nested cell layout, then sets its
 * edit button, name, value-type marker, text, icon or colour swatch, and highlight. Each row's Tag
 * holds the position it currently shows. The edit button's click reads that Tag, so
 * OnEditSetPointTapped gets the row's present position even after the view is recycled. The two
 * historical helpers step between cells whose value type is not "Actual" and return positions in
 * the full list, or -1.
 */
using System;
using System.Linq;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using VELSANIA.Core.Main.Security.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Layer.Core.Model;
using VELSANIA.UI;
using VELSANIA.UI.Main;

namespace VELSANIA.Plugins.Layer.UI
{
    public class LayerDetailListAdapter : BaseAdapter
    {
        #region Android.BaseAdapter methods

        LayoutInflater mInflater;
        LayerRowData mData;
        /// <summary>
        /// Shared by all instances, so each new adapter replaces it with the activity that is
        /// current at construction.
        /// </summary>
        static BaseActivity sParentActivity;

        public LayerDetailListAdapter(Android.Content.Context c, LayerRowData data)
        {
            mInflater = LayoutInflater.From(c);
            sParentActivity = AppState.Instance.CurrentActivity;
            mData = data;
        }

        public override int Count
        {
            get { return mData.Cells.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // ElementAt walks the Values sequence from the start on every call.
            return JavaTypeConverter.ToJavaObject(mData.Cells.Values.ElementAt(position));
        }

        /// <summary>
        /// Position that GetView paints with the selected background; an int defaults to 0, so row
        /// 0 is highlighted until this is set.
        /// </summary>
        public int SelectedItemPosition { get; set; }

        private void NotifyEvent(View rowView, Action<View, BaseAdapter, int> evtAction)
        {
            // Reads the position that GetView last stored in the row's Tag.
            var currentPosition = JavaTypeConverter.ToNetObject<int>(rowView.Tag);
            if (evtAction != null)
                evtAction(rowView, this, currentPosition);
        }

        public event Action<View, BaseAdapter, int> OnEditSetPointTapped;

        /// <summary>
        /// Example: with cells [A1 Actual, H1, H2, A2 Actual, H3], position 4 (H3) is index 2 among
        /// [H1, H2, H3], so the result is H2's full position, 2. This relies on IndexOf finding the
        /// same cell in the filtered list and in the full list.
        /// </summary>
        public int GetPrevHistoricalItemPosition(int position)
        {
            if (position == -1)
                return -1;
            
            var cell = mData.Cells.Values.ElementAt(position);

            var historicalData = mData.Cells.Values.Where(cell1 => cell1.KeyInfoValueType != "Actual").ToList();
            
            var historicalDataPosition = historicalData.IndexOf(cell);

            // -1 when the cell at position is itself "Actual" (not in the filtered list) or is the
            // first historical cell.
            if (historicalDataPosition == -1 || historicalDataPosition == 0)
                return -1;

            var prevCell = historicalData.ElementAt(historicalDataPosition - 1);

            var prevPosition = mData.Cells.Values.ToList().IndexOf(prevCell);

            return prevPosition;
        }

        public int GetNextHistoricalItemPosition(int position)
        {
            if (position == -1)
                return -1;
            
            var cell = mData.Cells.Values.ElementAt(position);

            var historicalData = mData.Cells.Values.Where(cell1 => cell1.KeyInfoValueType != "Actual").ToList();

            var historicalDataPosition = historicalData.IndexOf(cell);

            // Mirrors the previous-item check: -1 for an "Actual" cell or the last historical one,
            // e.g. H3 in the example above.
            if (historicalDataPosition == -1 || historicalDataPosition + 1 >= historicalData.Count)
                return -1;

            var nextCell = historicalData.ElementAt(historicalDataPosition + 1);

            var nextPosition = mData.Cells.Values.ToList().IndexOf(nextCell);

            return nextPosition;
        }

        public override long GetItemId(int position)
        {
            //Use the position as ID... this is an static list so it works.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var cell = mData.Cells.Values.ElementAt(position);

            // Setup runs only for a freshly inflated row, so the cell layout and the click handler
            // are added once per view. Recycled views keep them, and the handler reads the Tag to
            // find the current position.
            if (convertView == null)
            {
                convertView = mInflater.Inflate(Resource.Layout.layer_detail_row, null);

                var cellView = convertView.FindViewById<ViewGroup>(Resource.Id.LayerDetailRow_Value_Cell);

                var cellLayout = (LinearLayout)mInflater.Inflate(Resource.Layout.layer_detail_cell, null);

                cellView.AddView(cellLayout);

                var editImg = convertView.FindViewById<ImageView>(Resource.Id.LayerDetailRow_Btn_Edit);
                if (editImg != null)
                {
                    editImg.Click += (sender, e) =>
                                     {
                                         NotifyEvent(convertView, OnEditSetPointTapped);
                                     };

                    editImg.Visibility = ViewStates.Visible;
                }
            }

            //set the tag so we can get access the key later during clicks
            convertView.Tag = JavaTypeConverter.ToJavaObject(position);

            var editButton = convertView.FindViewById<ImageView>(Resource.Id.LayerDetailRow_Btn_Edit);
            // The button shows for editable cells or cells with registrations; without write
            // access it stays visible but uses the disabled image.
            if (!cell.ReadOnly || cell.HasRegistrations)
            {
                bool hasWriteAccess = SecurityAccessController.HasWriteAccess();
                editButton.Visibility = ViewStates.Visible;

                if (!hasWriteAccess)
                {
                    editButton.SetImageResource(Resource.Drawable.ic_button_editdisabled);
                }
                else
                {
                    editButton.SetImageResource(Resource.Drawable.ic_button_edit);
                }
            }
            else
            {
                editButton.Visibility = ViewStates.Gone;
            }

            var nameText = convertView.FindViewById<TextView>(Resource.Id.LayerDetailRow_Name_Text);
            var valueTypeImg = convertView.FindViewById<ImageView>(Resource.Id.LayerDetailRow_Img_ValueType);

            nameText.Text = cell.KeyInfoDisplayName;
            // Invisible rather than Gone keeps the marker's space, so names stay aligned across
            // rows.
            valueTypeImg.Visibility = (cell.KeyInfoValueType == "Actual") ? ViewStates.Invisible : ViewStates.Visible;

            var imgContent = convertView.FindViewById<ImageView>(Resource.Id.LayerDetailCell_Img_Content);
            var imgColor = convertView.FindViewById<ImageView>(Resource.Id.LayerDetailCell_Img_Color);
            var txtContent = convertView.FindViewById<TextView>(Resource.Id.LayerDetailCell_Txt_Content);

            // && binds tighter than ||, so text shows when there is no icon, or for a
            // "Camera"/"Camera" cell even when it has an icon.
            txtContent.Visibility = !cell.HasIcon || cell.KeyInfoName == "Camera" && cell.KeyInfoCategory == "Camera" ? ViewStates.Visible : ViewStates.Gone;
            imgContent.Visibility = cell.HasIcon ? ViewStates.Visible : ViewStates.Gone;
            // The colour swatch shows only when there is no icon, matching the ParseColor guard
            // below.
            imgColor.Visibility = !cell.HasIcon && cell.HasColor ? ViewStates.Visible : ViewStates.Gone;

            txtContent.Text = cell.Text;

            if (cell.HasIcon)
            {
                imgContent.SetImageResource(VELSANIA.UI.Resource.Drawable.GetResourceId(cell.Icon));
            }

            // Color.ParseColor throws on a string it cannot parse, such as one without a leading
            // '#' for hex values.
            if (!cell.HasIcon && cell.HasColor)
                imgColor.SetBackgroundColor(Color.ParseColor(cell.Color));

            // Both branches set a background because recycled views may carry the selected
            // background of an earlier row.
            if (this.SelectedItemPosition == position)
                convertView.SetBackgroundResource(Resource.Drawable.app_list_selector_selected);
            else
                convertView.SetBackgroundResource(Resource.Drawable.app_list_selector_no_highlight);

            return convertView;
        }

        #endregion
    }
}
