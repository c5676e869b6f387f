/*
 * Backs a selection list of key-info tree nodes. The constructor copies the given nodes into a
 * full list and fills a separate visible list from it; Count, GetItem and GetView read only the
 * visible list. Setting IsShowAdvanced to a new value rebuilds the visible list from the full one,
 * dropping nodes marked advanced when false, and notifies the view. Rows are inflated once and
 * reused through a view holder kept in each row's tag, and each node's type decides which row
 * parts are visible.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.Views;
using Android.Support.V4.Content;
using VELSANIA.Core.ResourcesData.Model;
using Android.Runtime;
using Common.Util;

namespace VELSANIA.UI.RichObject.KeyInfoSelector
{
    public class KeyInfosSelectTreeAdapter : BaseAdapter
    {
        Context mContext;

        List<KeyInfosSelectTreeNode> mFullItems;
        List<KeyInfosSelectTreeNode> mItems;

        Drawable mCheckOnDrawable;
        Drawable mCheckOffDrawable;

        /// <summary>
        /// Starts true, so the first fill in the constructor shows every node.
        /// </summary>
        bool mIsShowAdvanced = true;
        public bool IsShowAdvanced
        {
            get
            {
                return mIsShowAdvanced;
            }
            set
            {
                // Assigning the current value changes nothing and does not refresh the list.
                if (mIsShowAdvanced != value)
                {
                    mIsShowAdvanced = value;
                    HandleShowAdvancedChanged();
                }
            }
        }

        public KeyInfosSelectTreeAdapter(Context context, IEnumerable<KeyInfosSelectTreeNode> items)
            : base()
        {
            mContext = context;
            // A new list is built from the caller's sequence, so later changes to that collection
            // do not reach the adapter.
            mFullItems = new List<KeyInfosSelectTreeNode>(items);
            mItems = new List<KeyInfosSelectTreeNode>();

            HandleItemListChanged(mFullItems.AsEnumerable());

            mCheckOnDrawable = ContextCompat.GetDrawable(mContext, Resource.Drawable.btn_check_on);
            mCheckOffDrawable = ContextCompat.GetDrawable(mContext, Resource.Drawable.btn_check_off);
        }

        /// <summary>
        /// Wraps the node as a Java object for the BaseAdapter API; an out-of-range position gives
        /// null.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            if (position >= 0 && position < mItems.Count)
            {
                return JavaTypeConverter.ToJavaObject(mItems[position]);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The id is the position in the visible list, so the same node gets a different id when
        /// advanced nodes are hidden.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get
            {
                return mItems.Count;
            }
        }

        /// <summary>
        /// Unwraps the node returned by GetItem and reuses convertView's holder when one is given.
        /// Selectable rows show only the check; expandable rows show the more arrow and the
        /// description; any other type logs a warning and is drawn like an expandable row.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var keyinfoObj = GetItem(position);
            var keyInfo = JavaTypeConverter.ToNetObject<KeyInfosSelectTreeNode>(keyinfoObj);

            KeyInfosTreeViewHolder holder = null;

            View vRow = convertView;
            if (vRow == null)
            {
                vRow = LayoutInflater.From(mContext).Inflate(Resource.Layout.property_selection_list_row, null);

                holder = new KeyInfosTreeViewHolder();
                holder.Label = vRow.FindViewById<TextView>(Resource.Id.label);
                holder.Description = vRow.FindViewById<TextView>(Resource.Id.description);
                holder.More = vRow.FindViewById<ImageView>(Resource.Id.more);
                holder.Check = vRow.FindViewById<ImageView>(Resource.Id.chk);

                vRow.Tag = holder;
            }
            else
            {
                holder = vRow.Tag as KeyInfosTreeViewHolder;
            }

            holder.Label.Text = keyInfo.Text;
            holder.Check.SetImageDrawable(keyInfo.IsSelected ? mCheckOnDrawable : mCheckOffDrawable);
            holder.Description.Text = keyInfo.Description;

            if (keyInfo.NodeType == VELSANIA.Core.ResourcesData.Model.TreeNodeType.Selectable)
            {
                holder.More.Visibility = ViewStates.Gone;
                holder.Check.Visibility = ViewStates.Visible;
                holder.Description.Visibility = ViewStates.Gone;
            }
            else if (keyInfo.NodeType == VELSANIA.Core.ResourcesData.Model.TreeNodeType.Expandable)
            {
                holder.More.Visibility = ViewStates.Visible;
                holder.Check.Visibility = ViewStates.Gone;
                holder.Description.Visibility = ViewStates.Visible;
            }
            else
            {
                D.LogW("Unsupported node type");

                holder.More.Visibility = ViewStates.Visible;
                holder.Check.Visibility = ViewStates.Gone;
                holder.Description.Visibility = ViewStates.Visible;
            }
            
            return vRow;
        }

        void HandleShowAdvancedChanged()
        {
            if (IsShowAdvanced)
            {
                var result = mFullItems.AsEnumerable();
                HandleItemListChanged(result);
            }
            else
            {
                // The lazy Where reads mFullItems, not mItems, so clearing mItems before AddRange
                // enumerates it is safe.
                var result = mFullItems.Where(item => !item.IsAdvanced);
                HandleItemListChanged(result);
            }
        }

        /// <summary>
        /// Replaces the visible list's contents in place, then tells the bound view to redraw.
        /// </summary>
        void HandleItemListChanged(IEnumerable<KeyInfosSelectTreeNode> items)
        {
            mItems.Clear();
            mItems.AddRange(items);
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored in View.Tag.
        /// </summary>
        class KeyInfosTreeViewHolder : Java.Lang.Object
        {
            public TextView Label { get; set; }
            public TextView Description { get; set; }
            public ImageView More { get; set; }
            public ImageView Check { get; set; }
        }
    }
}
