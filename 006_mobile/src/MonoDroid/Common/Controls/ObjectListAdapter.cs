/*
 * Adapter for a checkable list of ObjectListItemSelectable rows; each row shows its Caption and
 * ObjectListItem1 next to a check image. Selection state lives on the items themselves. A click
 * handler, attached when a row view is first inflated, toggles IsSelected within the limits set by
 * Min and Max. Max defaults to the number of values, which gives multiple selection unless Max is
 * 1; then clicks act like radio buttons. The check image has three states: selected, selected at
 * first but now cleared, and unselected.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace VELSANIA.UI.Common.Controls
{
    public class ObjectListAdapter : BaseAdapter<ObjectListItemSelectable>
    {
        private IList<ObjectListItemSelectable> mValues;

        private class Holder : BaseAdapterItemHolder
        {
            public TextView Text1;
            public TextView Text2;
            public ImageView Checkbox;

            public Holder(TextView text1, TextView text2, ImageView checkbox)
            {
                Text1 = text1;
                Text2 = text2;
                Checkbox = checkbox;
            }
        }

        private Context mContext;

        public enum SelectionMode
        {
            Single,
            Multiple
        }

        public int Max { get; set; }
        public int Min { get; set; }
        /// <summary>
        /// Only Max decides the mode: a Max of 1 means single selection, and any other value means
        /// multiple.
        /// </summary>
        public SelectionMode Mode { get { return Max == 1 ? SelectionMode.Single : SelectionMode.Multiple; } }
        public IList<ObjectListItemSelectable> Values
        {
            get { return mValues; }
        }

        /// <summary>
        /// Counts selected items by scanning all values on each access.
        /// </summary>
        private int SelectedCount
        {
            get
            {
                int count = 0;
                foreach (ObjectListItemSelectable i in mValues)
                {
                    if (i.IsSelected)
                    {
                        ++count;
                    }
                }

                return count;
            }
        }
            
        public ObjectListAdapter(Context c, IList<ObjectListItemSelectable> values)
            : base()
        {
            mContext = c;
            mValues = values;
            // With 5 values, Max is 5, so every row can be checked. A single value gives Max 1 and
            // therefore single mode.
            Max = mValues.Count;
        }

        public override int Count
        {
            get { return mValues.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return JavaTypeConverter.ToJavaObject(mValues[position]);
        }

        public override ObjectListItemSelectable this[int position]
        {
            get
            {
                return mValues[position];
            }
        }

        /// <summary>
        /// The row position doubles as the id.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// The click handler is attached only when a view is inflated, so a recycled view keeps one
        /// handler. RowIndex is rewritten on each call so the handler acts on the row the view
        /// currently shows.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View itemView = convertView;
            if (itemView == null)
            {
                itemView = LayoutInflater.From(mContext).Inflate(Resource.Layout.object_list_row, parent, false);
                TextView caption = itemView.FindViewById<TextView>(Resource.Id.caption);
                TextView description = itemView.FindViewById<TextView>(Resource.Id.description);
                ImageView cb = itemView.FindViewById<ImageView>(Resource.Id.chk);
                Holder holder = new Holder(caption, description, cb);

                itemView.Click += HandleRowClick;
                itemView.Tag = holder;
            }

            Holder currHolder = (Holder)(itemView.Tag);
            currHolder.RowIndex = position;
            currHolder.Text1.Text = mValues[position].Caption;
            currHolder.Text2.Text = mValues[position].ObjectListItem1;
            UpdateUiChecked(currHolder.Checkbox, position);

            return itemView;
        }

        private void HandleRowClick(Object sender, EventArgs e)
        {
            Holder currHolder = (Holder)((sender as View).Tag);
            int position = currHolder.RowIndex;
            if (Mode == SelectionMode.Single)
            {
                // With Min 1 and this row the only selected one, a second click on it is ignored
                // so the required selection can't be cleared.
                if (SelectedCount == Min && Min == 1 && mValues[position].IsSelected)
                {
                    return;
                }

                // Reads the state before DeselectAll clears it. Clicking an unselected row leaves
                // it as the only selection; clicking a selected row when Min isn't 1 leaves
                // nothing selected.
                bool origSelected = mValues[position].IsSelected;
                DeselectAll();
                mValues[position].IsSelected = !origSelected;

                NotifyDataSetChanged();
            }
            else if (Mode == SelectionMode.Multiple)
            {
                // Selecting is allowed only below Max, and deselecting is always allowed. With Max
                // 2 and two rows checked, a click on a third row is ignored. Only this row's image
                // is redrawn, not the whole list.
                if (SelectedCount < Max || mValues[position].IsSelected) //checked if count hits limit and if attempted to deselect
                {
                    mValues[position].IsSelected = !mValues[position].IsSelected;
                    UpdateUiChecked(currHolder.Checkbox, position);
                }
                ValidateSelections();
            }
        }

        private void DeselectAll()
        {
            for(int i = 0; i < mValues.Count; i++)
            {
                mValues[i].IsSelected = false;
            }
            NotifyDataSetChanged();
        }

        /// <summary>
        /// A row that is cleared but was selected at first gets the previous-selection image, so
        /// the user can see what changed.
        /// </summary>
        private void UpdateUiChecked(ImageView checkbox, int position)
        {
            if (mValues[position].IsSelected)
            {
                checkbox.SetBackgroundResource(Resource.Drawable.btn_check_on);
            }
            else
            {
                if (mValues[position].IsPreviousSelected)
                {
                    checkbox.SetBackgroundResource(Resource.Drawable.btn_check_previous);
                }
                else
                {
                    checkbox.SetBackgroundResource(Resource.Drawable.btn_check_off);
                }
            }
        }

        private void ValidateSelections()
        {
        }
    }
}
