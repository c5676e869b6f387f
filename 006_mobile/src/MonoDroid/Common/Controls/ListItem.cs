/*
 * Describes one section of a sectioned list: an optional header row followed by its item rows. The
 * untyped ListItem counts rows and inflates and fills the header view, reusing a recycled view's
 * holder. Subclasses supply the view types, the item views and the click handling. ListItem<T,
 * THolder> adds typed access to the items and turns header and row clicks into HeaderClicked and
 * RowClicked events; a row click carries the clicked item in ListItemRowClickEventArgs. A row is
 * addressed three ways: position, sectionIndex and rowIndex, and GetItem is indexed by rowIndex.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace VELSANIA.UI.Common.Controls
{
    /// <summary>
    /// View holder for the header row. It is stored in the header view's Tag so a recycled view can
    /// be refilled without another FindViewById.
    /// </summary>
    public class HeaderRowHolder : BaseAdapterItemHolder
    {
        public TextView TextTitle;
    }

    /// <summary>
    /// Carries a row click's list position, its section index, its row index within the section,
    /// and the item found at that row index.
    /// </summary>
    public class ListItemRowClickEventArgs<T> : EventArgs
    {
        public int Position { get; set; }
        public int SectionIndex { get; set; }
        public int RowIndex { get; set; }
        public T RowData { get; set; }
        public ListItemRowClickEventArgs(int position, int sectionIndex, int rowIndex, T rowData) : base()
        {
            Position = position;
            SectionIndex = sectionIndex;
            RowIndex = rowIndex;
            RowData = rowData;
        }
    }

    public abstract class ListItem : IListItem
    {
        /// <summary>
        /// Any non-null Header counts as a header and adds a row, including an empty string.
        /// </summary>
        public virtual bool HasHeader { get { return Header != null; } }
        public virtual string Header { get; set; }

        public virtual IList Items { get; set; }
        public virtual int ItemCount { get { return Items != null ? Items.Count : 0; } }
        /// <summary>
        /// Header row plus item rows. For example, a header with 3 items gives 4, and null Items
        /// with no header gives 0.
        /// </summary>
        public int TotalRowCount { get { return HasHeader ? ItemCount + 1 : ItemCount; } }
        public virtual bool IsAllRowEnabled { get; set; }
        public virtual bool IsHeaderEnabled { get; set; }

        public virtual bool IsRowEnabled(int position, int sectionIndex, int rowIndex) { return true; }

        public abstract int GetHeaderViewType();
        public abstract int GetItemViewType(int rowIndex);

        public abstract View GetItemView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent);
        public abstract void OnHeaderClick(View sender, int position, int sectionIndex);
        public abstract void OnRowClick(View sender, int position, int sectionIndex, int rowIndex);

        public ListItem() : base() { }

        public ListItem(string header, IList items) : base()
        {
            Header = header;
            Items = items;
        }

        /// <summary>
        /// Inflates list_header_row only when no recycled view is given. Otherwise it reuses the
        /// holder in convertView.Tag, which must be a HeaderRowHolder or the cast throws. In both
        /// cases the holder's indices are refreshed and the title is set to Header, so a recycled
        /// view shows this section's text.
        /// </summary>
        public virtual View GetHeaderView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                //Inflate
                convertView = LayoutInflater.FromContext(context).Inflate(Resource.Layout.list_header_row, parent, false);

                //Create holder
                HeaderRowHolder holder = new HeaderRowHolder();
                holder.Position = position;
                holder.SectionIndex = sectionIndex;
                holder.RowIndex = rowIndex;
                holder.TextTitle = convertView.FindViewById<TextView>(Resource.Id.List_Header_Txt);

                //Set the UI items to the tag of the view
                convertView.Tag = holder;
            }
            else
            {
                HeaderRowHolder holder = (HeaderRowHolder)convertView.Tag;
                holder.Position = position;
                holder.SectionIndex = sectionIndex;
                holder.RowIndex = rowIndex;
            }

            ((HeaderRowHolder)convertView.Tag).TextTitle.Text = Header;
            return convertView;
        }
    }

    public abstract class ListItem<T, THolder> : ListItem
        where THolder : BaseAdapterItemHolder
    {
        public event Action<Object> HeaderClicked;
        public event Action<Object, ListItemRowClickEventArgs<T>> RowClicked;

        /// <summary>
        /// Sealed so subclasses of the typed list can't change how items are stored; it only
        /// forwards to the base property.
        /// </summary>
        public sealed override IList Items
        {
            get { return base.Items; }
            set { base.Items = value; }
        }

        /// <summary>
        /// Yields null when Items holds an IList that isn't a List&lt;T&gt;, such as an array
        /// passed to the constructor.
        /// </summary>
        public virtual List<T> StrongTypeItems
        {
            get { return Items as List<T>; }
            set { Items = value; }
        }

        /// <summary>
        /// Casts the element at a section-relative row index; an out-of-range index or an element
        /// not of type T throws.
        /// </summary>
        public virtual T GetItem(int position)
        {
            return (T)Items[position];
        }

        /// <summary>
        /// Starts with no header and an empty List&lt;T&gt;, so StrongTypeItems is non-null until
        /// Items is replaced.
        /// </summary>
        public ListItem() : base(null, new List<T>()) { }

        public ListItem(string header, IList items) : base()
        {
            Header = header;
            Items = items;
        }

        public override void OnHeaderClick(View sender, int position, int section)
        {
            HeaderRowHolder holder = sender.Tag as HeaderRowHolder;
            if (HeaderClicked != null)
            {
                HeaderClicked(sender);
            }
        }

        /// <summary>
        /// Looks up the row's item by rowIndex, not by list position, since Items holds only this
        /// section's rows.
        /// </summary>
        public override void OnRowClick(View sender, int position, int sectionIndex, int rowIndex)
        {
            THolder holder = sender.Tag as THolder;
            T item = GetItem(rowIndex);
            if (RowClicked != null)
            {
                RowClicked(sender, new ListItemRowClickEventArgs<T>(position, sectionIndex, rowIndex, item));
            }
        }
    }
}
