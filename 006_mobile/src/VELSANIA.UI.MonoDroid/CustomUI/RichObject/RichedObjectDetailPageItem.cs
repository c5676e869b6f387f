/*
 * Presents the visible rows of a rich object's key/value data as one list section for
 * BaseListAdapter; rows whose Visible flag is false are left out of both the count and the
 * indexing. The position accessors used by editing code all go through GetItem, so they address
 * visible rows only. GetItemView binds one row: it inflates or reuses the row layout, refreshes
 * the holder indices that the adapter's click handler reads, and styles the row from the value's
 * status, the required-field state and whether editing is allowed.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Views;
using Java.Lang;
using VELSANIA.UI.Common;
using VELSANIA.UI.Common.Controls;
using Android.Util;
using Android.Support.V4.Widget;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.Core;
using VELSANIA.UI.RichObject;
using Android.Widget;
using System.Linq;

namespace VELSANIA.UI
{
    public abstract class RichedObjectDetailPageItem<TKeyInfo, TKeyValue> : ListItem<RichedObjectRowData<TKeyInfo, TKeyValue>, RichedObjectDetailPageRowHolder>, IEditablePageAdapter, IRichedObjectDetailItem
        where TKeyInfo : IKeyInfo, new()
        where TKeyValue : IObjKeyValue, new()
    {
        public bool ShowIsRequiredIndicator { get; set; }
        public bool CanEdit { get; set; }

        public override int ItemCount
        {
            get
            {
                // Filters StrongTypeItems again on every call, so the count follows changes to
                // Visible flags without a rebuild, at the cost of a full pass.
                return (from i in StrongTypeItems where i.Visible select i).Count();
            }
        }

        public override RichedObjectRowData<TKeyInfo, TKeyValue> GetItem(int position)
        {
            // Position is an index among visible rows only. With row A hidden and rows B and C
            // visible, GetItem(0) returns B, and ElementAt throws when position is not below
            // ItemCount.
            return (from i in StrongTypeItems where i.Visible select i).ElementAt(position);
        }

        public string GetDisplayValue(int position)
        {
            return GetItem(position).DisplayValue;
        }

        public void SetDisplayValue(int position, string displayValue)
        {
            GetItem(position).DisplayValue = displayValue;
        }

        public ValueDataType GetValueType(int position)
        {
            return GetItem(position).ValueType;
        }

        public IKeyInfo GetKeyInfo(int position)
        {
            return GetItem(position).KeyInfo;
        }

        public IObjKeyValue GetKeyValue(int position)
        {
            return GetItem(position).KeyValue;
        }

		public RichedObjectDetailPageItem(string header, List<RichedObjectRowData<TKeyInfo, TKeyValue>> data) : base(header, data)
		{
		}

		public override View GetItemView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent)
        {
			// Rows are looked up by rowIndex, the row's index within this section as computed by
			// the adapter. Position is the flat adapter position and is only stored in the holder.
			var data = GetItem(rowIndex);
            RichedObjectDetailPageRowHolder holder;
            if (convertView == null)
            {
                convertView = LayoutInflater.From(context).Inflate(Resource.Layout.riched_object_detail_list_row, null);
				holder = new RichedObjectDetailPageRowHolder();
				holder.Position = position;
				holder.SectionIndex = sectionIndex;
				holder.RowIndex = rowIndex;
				holder.ImageRequired = convertView.FindViewById<ImageView>(Resource.Id.RichedObjectDetailRow_Icon_Required);
				holder.TextTitle = convertView.FindViewById<TextView>(Resource.Id.RichedObjRow_Txt_Title);
                holder.TextContent = convertView.FindViewById<TextView>(Resource.Id.RichedObjRow_Txt_Content);
                holder.ImageIcon = convertView.FindViewById<ImageView>(Resource.Id.RichedObjectDetailRow_Icon);
                convertView.Tag = holder;
            }
            else
            {
                holder = (RichedObjectDetailPageRowHolder)convertView.Tag;
				// Indices are rewritten on every bind because a recycled view may now show another
				// row, and the click handler reads them from this holder.
				holder.Position = position;
				holder.SectionIndex = sectionIndex;
				holder.RowIndex = rowIndex;
			}

            // Every branch sets the background and both text appearances, so a recycled view never
            // keeps the styling of the row it showed before.
            switch (data.KeyValue.Status)
            {
                case KeyValueStatus.Offline:
                    convertView.SetBackgroundResource(Resource.Drawable.app_list_selector_offline);
					TextViewCompat.SetTextAppearance(holder.TextTitle, Resource.Style.TextAppearance_Medium_Offline);
                    TextViewCompat.SetTextAppearance(holder.TextContent, Resource.Style.TextAppearance_Small_Offline);
                    break;
                case KeyValueStatus.Failed:
                    convertView.SetBackgroundResource(Resource.Drawable.app_list_selector_failed);
                    TextViewCompat.SetTextAppearance(holder.TextTitle, Resource.Style.TextAppearance_Medium_Failed);
                    TextViewCompat.SetTextAppearance(holder.TextContent, Resource.Style.TextAppearance_Small_Failed);
                    break;
                default:
                    convertView.SetBackgroundResource(Resource.Drawable.app_list_selector);
                    TextViewCompat.SetTextAppearance(holder.TextTitle, 16974257);
                    TextViewCompat.SetTextAppearance(holder.TextContent, 16974259);
                    break;
            }
			// The indicator appears only for required keys whose ReadOnlyFlag is not 1. It uses
			// the done colour when the value is non-empty and passes the min/max check, and the
			// not-done colour otherwise. All other rows get transparent, so a reused view loses
			// any earlier indicator.
			if (ShowIsRequiredIndicator && data.KeyInfo.Required && data.KeyValue.ReadOnlyFlag != 1)
			{
				var emptyValue = KeyValueDataHelper.IsEmptyValue(data.KeyInfo, data.KeyValue);
				var minmax = KeyValueDataHelper.CheckMinMax(data.ValueType, data.KeyValue.Value, data.KeyValue.Min, data.KeyValue.Max);
				holder.ImageRequired.SetImageResource((!emptyValue && minmax) ? Resource.Color.rich_object_edit_row_required_done_background : Resource.Color.rich_object_edit_row_required_notdone_background);
			}
			else
			{
				holder.ImageRequired.SetImageResource(Resource.Color.transparent);
			}

			holder.TextTitle.Text = data.KeyInfo.DisplayName;
            holder.TextContent.Text = data.DisplayValue;
			// The edit icon shows only when the server settings are not read-only, the key is not
			// read-only and CanEdit is set.
			holder.ImageIcon.Visibility = (!CoreManager.Instance.ServerSettings.ReadOnly && !KeyValueDataHelper.IsReadOnly(data.KeyInfo, data.KeyValue) && CanEdit) ? ViewStates.Visible : ViewStates.Gone;
			if (KeyValueDataHelper.GetKeyValueDataType(data.KeyInfo.ValueType) == ValueDataType.Url)
            {
                holder.ImageIcon.SetImageResource(Resource.Drawable.ic_menu_more);
            }
            else
            {
                holder.ImageIcon.SetImageResource(Resource.Drawable.ic_menu_more);
            }

            return convertView;
        }
    }

    /// <summary>
    /// Caches the row's child views so FindViewById runs once per inflated view; the inherited
    /// fields carry the indices used for click dispatch.
    /// </summary>
    public class RichedObjectDetailPageRowHolder : BaseAdapterItemHolder
    {
		public ImageView ImageRequired;
		public TextView TextTitle;
        public TextView TextContent;
        public ImageView ImageIcon;
    }
}
