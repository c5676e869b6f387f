/*
 * Shows a list of sections in one RecyclerView, each section taking TotalRowCount flat positions,
 * the first of them a header row when HasHeader is set. GetActualPosition turns a flat position
 * into a section index and a row, with row -1 for a header, and the view type, the enabled check,
 * binding and every callback rely on it. The view type picks a layout and holder; binding fills in
 * title, value, read-only state, the required indicator and status-based styles. Holder callbacks
 * check IsEnabled, write edits back into the section's key values, raise the public events and
 * then hand clicks to the section.
 */
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using VELSANIA.UI.Common.Controls;
using Android.Content.Res;
using Android.Text;
using System.Globalization;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.UI.RichObject.Detail;
using VELSANIA.UI.Helpers;
using System;
using Android.Support.V4.Widget;
using System.Collections.Generic;

namespace VELSANIA.UI.RichObject.InlineDetail
{
    /// <summary>
    /// Row handling is data-driven: Datas decides what appears, each section's own flags decide
    /// which rows react, and the adapter-level switches below can turn all of them off at once.
    /// </summary>
    public class BaseRichedObjectAdapter : RecyclerView.Adapter
    {
        #region 事件 Event
        /// <summary>
        /// Occurs when boolean item changed.
        /// 当CheckBox类型Item发生变化时的事件
        /// </summary>
        public event Action<int> BooleanItemChanged;

        /// <summary>
        /// Occurs when text changed.
        /// </summary>
        public event Action<int> TextChanged;

        /// <summary>
        /// Occurs when item on header click.
        /// 列表标题栏点击事件
        /// </summary>
        public event EventHandler<RichedObjectDetailAdapterClickEventArgs> HeaderClick;

        /// <summary>
        /// Occurs when item on click.
        /// 列表行项点击事件
        /// </summary>
        public event EventHandler<RichedObjectDetailAdapterClickEventArgs> ItemClick;

        /// <summary>
        /// Riched Object Error Item click.
        /// </summary>
        public event EventHandler<RichedObjectDetailAdapterClickEventArgs> ErrorItemClick;
        #endregion
        /// <summary>
        /// Sections in display order. The auto-property does not notify the RecyclerView, so after
        /// replacing or changing this list the caller has to call a notify method itself; ItemCount
        /// and every position lookup read the list on each call.
        /// </summary>
        public List<IListItem> Datas { get; set; }
        /// <summary>
        /// Adapter-wide switch checked first by IsEnabled; when false, every header and row is
        /// treated as disabled.
        /// </summary>
        private bool mEnabled = true;
        /// <summary>
        /// Only read by AreAllItemsEnabled; it does not affect IsEnabled(position).
        /// </summary>
        private bool mAllItemsEnabled = true;

        public BaseRichedObjectAdapter()
        {
            // Starts empty, so ItemCount is 0 until sections are added.
            Datas = new List<IListItem>();
        }

        public bool Enabled
        {
            get { return mEnabled; }
            set
            {
                // Rebinding only on a real change avoids redrawing the whole list when the same
                // value is assigned again.
                if (mEnabled != value)
                {
                    mEnabled = value;
                    NotifyDataSetChanged();
                }
            }
        }

        public bool AllItemsEnabled
        {
            get { return mAllItemsEnabled; }
            set
            {
                // Same rule as Enabled: visible rows are rebound only when the value actually
                // changes.
                if (mAllItemsEnabled != value)
                {
                    mAllItemsEnabled = value;
                    NotifyDataSetChanged();
                }
            }
        }

        /// <summary>
        /// True only when both switches are on; per-section flags are not consulted here.
        /// </summary>
        public bool AreAllItemsEnabled()
        {
            return Enabled && AllItemsEnabled;
        }

        /// <summary>
        /// Public entry that resolves the flat position first; the click handlers use the overload
        /// below because they already hold section and row.
        /// </summary>
        public bool IsEnabled(int position)
        {
            int section, row;
            GetActualPosition(position, out section, out row);
            return IsEnabled(position, section, row);
        }

        /// <summary>
        /// Rules in order: a disabled adapter gives false; a section with IsAllRowEnabled gives
        /// true for its header and rows; otherwise a header (row -1) uses IsHeaderEnabled and a
        /// data row asks the section. The position must lie within ItemCount, since an unmatched
        /// position leaves section at -1 and Datas[-1] throws.
        /// </summary>
        protected bool IsEnabled(int position, int section, int row)
        {
            if (Enabled)
            {
                if (Datas[section].IsAllRowEnabled)
                    return true;
                else
                {
                    if (row == -1)
                        return Datas[section].IsHeaderEnabled;
                    else
                        return Datas[section].IsRowEnabled(position, section, row);
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Headers get the Header type; any other row is typed from its section's value type, with
        /// unlisted value types falling to RichedObject. Non-header rows must belong to a section
        /// that implements IRichedObjectDetailItem, or the as-cast yields null and GetValueType
        /// throws.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            int section, row;
            GetActualPosition(position, out section, out row);
            if (row == -1)
            {
                return (int)(ERichedObjectDetailViewType.Header);
            }
            else
            {
                var item = Datas[section] as IRichedObjectDetailItem;
                var valueType = item.GetValueType(row);
                switch (valueType)
                {
                    case ValueDataType.Boolean:
                        return (int)(ERichedObjectDetailViewType.Boolean);
                    case ValueDataType.Date:
                        return (int)(ERichedObjectDetailViewType.Date);
                    case ValueDataType.Datetime:
                        return (int)(ERichedObjectDetailViewType.Datetime);
                    case ValueDataType.Enum:
                        return (int)(ERichedObjectDetailViewType.Enum);
                    case ValueDataType.Numeric:
                        return (int)(ERichedObjectDetailViewType.Numeric);
                    case ValueDataType.Time:
                        return (int)(ERichedObjectDetailViewType.Time);
                    case ValueDataType.String:
                        return (int)(ERichedObjectDetailViewType.String);
                    default:
                        return (int)(ERichedObjectDetailViewType.RichedObject);
                }
            }
        }

        /// <summary>
        /// Gets the actual position.
        /// 根据当前的行号信息，计算出当前位置所属的Section，以及行项在section的行号
        /// </summary>
        /// <param name="position">Position.</param>
        /// <param name="section">Section.</param>
        /// <param name="row">Row.</param>
        public void GetActualPosition(int position, out int section, out int row)
        {
            // These defaults stay when no section contains the position (negative or at least
            // ItemCount), so by row alone that case cannot be told apart from a header.
            section = -1;
            row = -1;

            int sectionindex = 0;
            var pos = 0;
            // Walks the sections keeping pos as the first flat position of the current one;
            // sectionindex always equals i.
            for (int i = 0; i < Datas.Count; i++)
            {
                var item = Datas[i];
                // Example: section 0 has a header and TotalRowCount 3, section 1 has no header and
                // TotalRowCount 2. Position 0 gives (0, -1), position 2 gives (0, 1), position 3
                // gives (1, 0) and position 4 gives (1, 1). A section with TotalRowCount 0 never
                // matches but still advances sectionindex.
                if (pos <= position && position < (pos + item.TotalRowCount))
                {
                    if (item.HasHeader)
                    {
                        //row为-1时为标题栏，否则为Item
                        if (position == pos)
                        {
                            section = sectionindex;
                            row = -1;
                        }
                        else
                        {
                            section = sectionindex;
                            // Subtracting one more skips the header, so the first data row under a
                            // header is row 0.
                            row = position - (pos + 1);
                        }
                    }
                    else
                    {
                        section = sectionindex;
                        // Without a header the first position of the section is already row 0.
                        row = position - pos;
                    }
                    // Sections do not overlap, so the first match is the only one.
                    return;
                }
                pos += item.TotalRowCount;
                sectionindex++;
            }
        }


        /// <summary>
        /// Each view type gets its own layout and holder, and the holders receive the adapter's
        /// private handlers as callbacks so events come back here with a flat position. A view type
        /// not listed returns null.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = null;
            RecyclerView.ViewHolder viewHolder = null;
            switch ((ERichedObjectDetailViewType)viewType)
            {
                case ERichedObjectDetailViewType.Header:
                    {
                        itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.list_header_row, null);
                        viewHolder = new HeaderRowHolder(itemView, OnHeaderClick);
                    }
                    break;
                case ERichedObjectDetailViewType.String:
                    {
                        itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.list_edit_row_string, null);
                        // The string holder only stores these callbacks; its listeners are
                        // attached later by Initialize during binding.
                        viewHolder = new RichedObjectAdapterStringViewHolder(itemView, OnTextRowClick, OnTextRowFocusChanged, OnTextChanged);
                    }
                    break;
                case ERichedObjectDetailViewType.Boolean:
                    {
                        itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.list_edit_row_boolean, null);
                        viewHolder = new RichedObjectAdapterBooleanViewHolder(itemView, OnRowClick, OnCheckChangedListener);
                    }
                    break;
                // Six view types share the default layout and holder, whose only callback is the
                // row click.
                case ERichedObjectDetailViewType.RichedObject:
                case ERichedObjectDetailViewType.Numeric:
                case ERichedObjectDetailViewType.Date:
                case ERichedObjectDetailViewType.Datetime:
                case ERichedObjectDetailViewType.Enum:
                case ERichedObjectDetailViewType.Time:
                    {
                        itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.list_edit_row_default, null);
                        viewHolder = new RichedObjectAdapterDefaultViewHolder(itemView, OnRowClick);
                    }
                    break;
                // Error rows report through OnErrorRowClick so ErrorItemClick can be raised
                // instead of ItemClick.
                case ERichedObjectDetailViewType.ErrorType:
                    {
                        itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.riched_object_detail_error_list_row, null);
                        viewHolder = new RichedObjectDetailPageErrorRowHolder(itemView, OnErrorRowClick);
                    }
                    break;
            }

            return viewHolder;
        }

        /// <summary>
        /// The view type and (section, row) are recomputed from position, so Datas must not have
        /// changed since the RecyclerView was last notified. Each case casts the holder to the type
        /// OnCreateViewHolder made for the same view type.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            var viewType = GetItemViewType(position);

            int section, row;
            GetActualPosition(position, out section, out row);

            var isReadOnly = false;

            switch ((ERichedObjectDetailViewType)viewType)
            {
                case ERichedObjectDetailViewType.Header:
                    {
                        var headerHolder = viewHolder as HeaderRowHolder;
                        headerHolder.TextTitle.Text = Datas[section].Header;
                        break;
                    }
                case ERichedObjectDetailViewType.RichedObject:
                    {
                        var item = Datas[section] as IRichedObjectDetailItem;
                        // A row is read-only when the server settings say so, when the helper
                        // reports it for this key and value, or when the section cannot be edited;
                        // any one of the three is enough.
                        isReadOnly = VELSANIA.Core.CoreManager.Instance.ServerSettings.ReadOnly ||
                                        KeyValueDataHelper.IsReadOnly(item.GetKeyInfo(row), item.GetKeyValue(row)) ||
                                        !item.CanEdit;
                        var holder = viewHolder as RichedObjectAdapterDefaultViewHolder;
                        holder.TextTitle.Text = item.GetKeyInfo(row).DisplayName;
                        holder.TextContent.Text = item.GetDisplayValue(row);
                        // Read-only rows lose the right-hand image and stop being clickable; both
                        // are reset on each bind because holders are reused between rows.
                        holder.ImgRight.Visibility = isReadOnly ? ViewStates.Gone : ViewStates.Visible;
                        holder.ItemView.Clickable = !isReadOnly;

                        // The status view, the row background and both text styles are set on
                        // every bind, even for the default status, so nothing from the row a
                        // recycled holder last showed survives.
                        SetIsRequiredResource(holder.ViewStatus, item.ShowIsRequiredIndicator, item.GetValueType(row), item.GetKeyInfo(row), item.GetKeyValue(row));
                        SetRowBackgroundResource(holder.ItemView, item.GetKeyValue(row).Status);
                        SetTitleTextAppearance(holder.TextTitle, item.GetKeyValue(row).Status);
                        SetContentTextAppearance(holder.TextContent, item.GetKeyValue(row).Status);
                        break;
                    }
                case ERichedObjectDetailViewType.String:
                    {
                        var item = Datas[section] as IRichedObjectDetailItem;
                        isReadOnly = VELSANIA.Core.CoreManager.Instance.ServerSettings.ReadOnly ||
                                        KeyValueDataHelper.IsReadOnly(item.GetKeyInfo(row), item.GetKeyValue(row)) ||
                                        !item.CanEdit;
                        // The key value's Max doubles as the maximum text length. Example: Max
                        // "50" gives a length filter of 50 characters, "12.9" is truncated by the
                        // cast to 12, and an empty or unparsable Max leaves value at 0, which
                        // installs an empty filter array and so no limit.
                        decimal value = 0;
                        decimal.TryParse(item.GetKeyValue(row).Max, NumberStyles.Any,
										 CultureInfo.InvariantCulture, out value);
                        var holder = viewHolder as RichedObjectAdapterStringViewHolder;
                        // Listeners are detached before TextEdit.Text is assigned, so loading the
                        // stored value does not reach OnTextChanged and get written back as a user
                        // edit; Initialize at the end reattaches them.
                        holder.Uninitialize();
                        holder.TextTitle.Text = item.GetKeyInfo(row).DisplayName;
                        holder.TextDisplay.Text = item.GetDisplayValue(row);
                        holder.TextEdit.Text = item.GetKeyValue(row).Value;
                        holder.TextEdit.SetFilters(value > 0 ? new IInputFilter[] { new InputFilterLengthFilter((int)value) } : new IInputFilter[0]);
                        // The editor stays hidden until the row is clicked or gains focus;
                        // OnTextRowFocusChanged swaps it with TextDisplay.
                        holder.TextEdit.Visibility = ViewStates.Invisible;
                        holder.ImgRight.Visibility = isReadOnly ? ViewStates.Gone : ViewStates.Visible;
                        holder.ItemView.Clickable = !isReadOnly;

                        SetIsRequiredResource(holder.ViewStatus, item.ShowIsRequiredIndicator, item.GetValueType(row), item.GetKeyInfo(row), item.GetKeyValue(row));
                        SetRowBackgroundResource(holder.ItemView, item.GetKeyValue(row).Status);
                        SetTitleTextAppearance(holder.TextTitle, item.GetKeyValue(row).Status);
                        SetContentTextAppearance(holder.TextEdit, item.GetKeyValue(row).Status);
                        // Must run after ItemView.Clickable is set, because Initialize attaches
                        // the click handler only to clickable rows.
                        holder.Initialize();
                        break;
                    }
                case ERichedObjectDetailViewType.Boolean:
                    {
                        var item = Datas[section] as IRichedObjectDetailItem;
                        isReadOnly = VELSANIA.Core.CoreManager.Instance.ServerSettings.ReadOnly ||
                                        KeyValueDataHelper.IsReadOnly(item.GetKeyInfo(row), item.GetKeyValue(row)) ||
                                        !item.CanEdit;
                        var holder = viewHolder as RichedObjectAdapterBooleanViewHolder;
                        holder.Uninitialize();
                        holder.TextTitle.Text = item.GetKeyInfo(row).DisplayName;
                        holder.TextContent.Text = item.GetDisplayValue(row);
                        // Value is compared case-insensitively with "True", so "True", "true" and
                        // "TRUE" all check the switch; Value must not be null here.
                        holder.Switch.Checked = (item.GetKeyValue(row).Value.ToLower() == Boolean.TrueString.ToLower());
                        holder.ItemView.Clickable = !isReadOnly;
                        holder.Switch.ShowText = false;

                        SetIsRequiredResource(holder.ViewStatus, item.ShowIsRequiredIndicator, item.GetValueType(row), item.GetKeyInfo(row), item.GetKeyValue(row));
                        SetRowBackgroundResource(holder.ItemView, item.GetKeyValue(row).Status);
                        SetTitleTextAppearance(holder.TextTitle, item.GetKeyValue(row).Status);
                        SetContentTextAppearance(holder.TextContent, item.GetKeyValue(row).Status);
                        holder.Initialize();
                        break;
                    }
                // The Date, Datetime, Numeric and Enum cases bind the default holder exactly as
                // the RichedObject case does.
                case ERichedObjectDetailViewType.Date:
                    {
                        var item = Datas[section] as IRichedObjectDetailItem;
                        isReadOnly = VELSANIA.Core.CoreManager.Instance.ServerSettings.ReadOnly ||
                                        KeyValueDataHelper.IsReadOnly(item.GetKeyInfo(row), item.GetKeyValue(row)) ||
                                        !item.CanEdit;
                        var holder = viewHolder as RichedObjectAdapterDefaultViewHolder;
                        holder.TextTitle.Text = item.GetKeyInfo(row).DisplayName;
                        holder.TextContent.Text = item.GetDisplayValue(row);
                        holder.ImgRight.Visibility = isReadOnly ? ViewStates.Gone : ViewStates.Visible;
                        holder.ItemView.Clickable = !isReadOnly;

                        SetIsRequiredResource(holder.ViewStatus, item.ShowIsRequiredIndicator, item.GetValueType(row), item.GetKeyInfo(row), item.GetKeyValue(row));
                        SetRowBackgroundResource(holder.ItemView, item.GetKeyValue(row).Status);
                        SetTitleTextAppearance(holder.TextTitle, item.GetKeyValue(row).Status);
                        SetContentTextAppearance(holder.TextContent, item.GetKeyValue(row).Status);
                        break;
                    }
                case ERichedObjectDetailViewType.Datetime:
                    {
                        var item = Datas[section] as IRichedObjectDetailItem;
                        isReadOnly = VELSANIA.Core.CoreManager.Instance.ServerSettings.ReadOnly ||
                                        KeyValueDataHelper.IsReadOnly(item.GetKeyInfo(row), item.GetKeyValue(row)) ||
                                        !item.CanEdit;
                        var holder = viewHolder as RichedObjectAdapterDefaultViewHolder;
                        holder.TextTitle.Text = item.GetKeyInfo(row).DisplayName;
                        holder.TextContent.Text = item.GetDisplayValue(row);
                        holder.ImgRight.Visibility = isReadOnly ? ViewStates.Gone : ViewStates.Visible;
                        holder.ItemView.Clickable = !isReadOnly;

                        SetIsRequiredResource(holder.ViewStatus, item.ShowIsRequiredIndicator, item.GetValueType(row), item.GetKeyInfo(row), item.GetKeyValue(row));
                        SetRowBackgroundResource(holder.ItemView, item.GetKeyValue(row).Status);
                        SetTitleTextAppearance(holder.TextTitle, item.GetKeyValue(row).Status);
                        SetContentTextAppearance(holder.TextContent, item.GetKeyValue(row).Status);
                        break;
                    }
                case ERichedObjectDetailViewType.Numeric:
                    {
                        var item = Datas[section] as IRichedObjectDetailItem;
                        isReadOnly = VELSANIA.Core.CoreManager.Instance.ServerSettings.ReadOnly ||
                                        KeyValueDataHelper.IsReadOnly(item.GetKeyInfo(row), item.GetKeyValue(row)) ||
                                        !item.CanEdit;
                        var holder = viewHolder as RichedObjectAdapterDefaultViewHolder;
                        holder.TextTitle.Text = item.GetKeyInfo(row).DisplayName;
                        holder.TextContent.Text = item.GetDisplayValue(row);
                        holder.ImgRight.Visibility = isReadOnly ? ViewStates.Gone : ViewStates.Visible;
                        holder.ItemView.Clickable = !isReadOnly;

                        SetIsRequiredResource(holder.ViewStatus, item.ShowIsRequiredIndicator, item.GetValueType(row), item.GetKeyInfo(row), item.GetKeyValue(row));
                        SetRowBackgroundResource(holder.ItemView, item.GetKeyValue(row).Status);
                        SetTitleTextAppearance(holder.TextTitle, item.GetKeyValue(row).Status);
                        SetContentTextAppearance(holder.TextContent, item.GetKeyValue(row).Status);
                        break;
                    }
                case ERichedObjectDetailViewType.Enum:
                    {
                        var item = Datas[section] as IRichedObjectDetailItem;
                        isReadOnly = VELSANIA.Core.CoreManager.Instance.ServerSettings.ReadOnly ||
                                        KeyValueDataHelper.IsReadOnly(item.GetKeyInfo(row), item.GetKeyValue(row)) ||
                                        !item.CanEdit;
                        var holder = viewHolder as RichedObjectAdapterDefaultViewHolder;
                        holder.TextTitle.Text = item.GetKeyInfo(row).DisplayName;
                        holder.TextContent.Text = item.GetDisplayValue(row);
                        holder.ImgRight.Visibility = isReadOnly ? ViewStates.Gone : ViewStates.Visible;
                        holder.ItemView.Clickable = !isReadOnly;

                        SetIsRequiredResource(holder.ViewStatus, item.ShowIsRequiredIndicator, item.GetValueType(row), item.GetKeyInfo(row), item.GetKeyValue(row));
                        SetRowBackgroundResource(holder.ItemView, item.GetKeyValue(row).Status);
                        SetTitleTextAppearance(holder.TextTitle, item.GetKeyValue(row).Status);
                        SetContentTextAppearance(holder.TextContent, item.GetKeyValue(row).Status);
                        break;
                    }
                case ERichedObjectDetailViewType.ErrorType:
                    {
                        // Error sections must be RichedObjectDetailPageErrorItem; row indexes
                        // StrongTypeItems directly.
                        var item = Datas[section] as RichedObjectDetailPageErrorItem;
                        var errorHolder = viewHolder as RichedObjectDetailPageErrorRowHolder;

                        // row + 1 turns the zero-based row into a one-based number for the
                        // message, e.g. row 0 is shown as error 1.
                        errorHolder.TextTitle.Text = string.Format(VELSANIA.Core.Resources.Strings.Strings.RichedObjectDetail_ListErr_Message, row + 1, item.StrongTypeItems[row].Message);
                        break;
                    }
                default:
                    break;
            }
        }

        #region Methods
        /// <summary>
        /// Colours the small status view: only when the section shows the indicator, the key is
        /// required and ReadOnlyFlag is not 1 does it choose between the done and not-done
        /// backgrounds. Done needs a value that is not empty and also passes the min/max check.
        /// Every other case resets to transparent, which clears a colour left from a recycled row.
        /// </summary>
        private void SetIsRequiredResource(View view, bool showIsRequired, ValueDataType valueType, VELSANIA.Core.ResourcesData.Model.IKeyInfo keyinfo, VELSANIA.Core.ResourcesData.Model.IObjKeyValue keyvalue)
        {
            if (showIsRequired && keyinfo.Required &&
                keyvalue.ReadOnlyFlag != 1) //只读图片不显示必填框
            {
                var isEmpty = KeyValueDataHelper.IsEmptyValue(keyinfo, keyvalue);
                var inRange = KeyValueDataHelper.CheckMinMax(valueType, keyvalue.Value, keyvalue.Min, keyvalue.Max);
                if (!isEmpty && inRange)
                    view.SetBackgroundResource(Resource.Color.rich_object_edit_row_required_done_background);
                else
                    view.SetBackgroundResource(Resource.Color.rich_object_edit_row_required_notdone_background);
            }
            else
            {
                view.SetBackgroundResource(Resource.Color.transparent);
            }
        }

        /// <summary>
        /// Maps the status to a selector drawable; None, Online and any other value use the plain
        /// selector.
        /// </summary>
        private void SetRowBackgroundResource(View convertView, VELSANIA.Core.ResourcesData.Model.KeyValueStatus status)
        {
            switch (status)
            {
                case VELSANIA.Core.ResourcesData.Model.KeyValueStatus.Offline:
                    convertView.SetBackgroundResource(Resource.Drawable.app_list_selector_offline);
                    break;
                case VELSANIA.Core.ResourcesData.Model.KeyValueStatus.Failed:
                    convertView.SetBackgroundResource(Resource.Drawable.app_list_selector_failed);
                    break;
                case VELSANIA.Core.ResourcesData.Model.KeyValueStatus.None:
                case VELSANIA.Core.ResourcesData.Model.KeyValueStatus.Online:
                default:
                    convertView.SetBackgroundResource(Resource.Drawable.app_list_selector);
                    break;
            }
        }

        /// <summary>
        /// Title text style by status; any status other than Offline and Failed uses the style id
        /// written as a literal.
        /// </summary>
        private void SetTitleTextAppearance(TextView textView, VELSANIA.Core.ResourcesData.Model.KeyValueStatus status)
        {
            switch (status)
            {
                case VELSANIA.Core.ResourcesData.Model.KeyValueStatus.Offline:
                    TextViewCompat.SetTextAppearance(textView, Resource.Style.TextAppearance_Medium_Offline);
                    break;
                case VELSANIA.Core.ResourcesData.Model.KeyValueStatus.Failed:
                    TextViewCompat.SetTextAppearance(textView, Resource.Style.TextAppearance_Medium_Failed);
                    break;
                case VELSANIA.Core.ResourcesData.Model.KeyValueStatus.None:
                case VELSANIA.Core.ResourcesData.Model.KeyValueStatus.Online:
                default:
                    TextViewCompat.SetTextAppearance(textView, 16974257);
                    break;
            }
        }

        /// <summary>
        /// Same mapping as the title, but with the small Offline and Failed styles for the value
        /// text.
        /// </summary>
        private void SetContentTextAppearance(TextView textView, VELSANIA.Core.ResourcesData.Model.KeyValueStatus status)
        {
            switch (status)
            {
                case VELSANIA.Core.ResourcesData.Model.KeyValueStatus.Offline:
                    TextViewCompat.SetTextAppearance(textView, Resource.Style.TextAppearance_Small_Offline);
                    break;
                case VELSANIA.Core.ResourcesData.Model.KeyValueStatus.Failed:
                    TextViewCompat.SetTextAppearance(textView, Resource.Style.TextAppearance_Small_Failed);
                    break;
                case VELSANIA.Core.ResourcesData.Model.KeyValueStatus.None:
                case VELSANIA.Core.ResourcesData.Model.KeyValueStatus.Online:
                default:
                    TextViewCompat.SetTextAppearance(textView, 16974259);
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Sum of every section's TotalRowCount, recomputed on each call; headers are part of each
        /// section's count, as GetActualPosition assumes.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                var count = 0;
                foreach (var item in Datas)
                {
                    count += item.TotalRowCount;
                }
                return count;
            }
        }

        /// <summary>
        /// Public HeaderClick is raised before the section's own handler, and neither runs for a
        /// disabled header.
        /// </summary>
        void OnHeaderClick(View view, int position)
        {
            int section, row;
            GetActualPosition(position, out section, out row);

            if (IsEnabled(position, section, row))
            {
                HeaderClick?.Invoke(this, new RichedObjectDetailAdapterClickEventArgs() {
                    View = view,
                    Position = position
                });
                Datas[section].OnHeaderClick(view, position, section);
            }
        }

        /// <summary>
        /// Same order as header clicks: focus, the public ItemClick, then the section with its
        /// local row.
        /// </summary>
        void OnRowClick(View view, int position)
        {
            int section, row;
            GetActualPosition(position, out section, out row);

            if (IsEnabled(position, section, row))
            {
                view.RequestFocus();
                ItemClick?.Invoke(this, new RichedObjectDetailAdapterClickEventArgs() {
                    View = view,
                    Position = position
                });
                Datas[section].OnRowClick(view, position, section, row);
            }
        }

        /// <summary>
        /// Turns a switch change into stored data: the invariant string "True" or "False" goes into
        /// Value, the helper builds the display text, and both the key value and the section's
        /// display cache are updated before BooleanItemChanged reports the flat position. The row
        /// is not rebound here, so the TextContent label changes only on a later bind.
        /// </summary>
        void OnCheckChangedListener(View view, int position, bool isChecked)
        {
            int section, row;
            GetActualPosition(position, out section, out row);

            if (IsEnabled(position, section, row))
            {
                view.RequestFocus();
                var item = Datas[section] as IRichedObjectDetailItem;

                var value = isChecked.ToString(System.Globalization.CultureInfo.InvariantCulture);
                var display = VELSANIA.Core.ResourcesData.Controller.KeyValueDataHelper.GetDisplayValue(VELSANIA.Core.ResourcesData.Controller.ValueDataType.Boolean,
                                                                                                    value, value, 0, "", "");

                item.GetKeyValue(row).Value = value;
                item.GetKeyValue(row).Display = display;

                item.SetDisplayValue(row, display);

                BooleanItemChanged?.Invoke(position);
            }
        }

        /// <summary>
        /// Reveals the editor and asks for focus from touch; when the editor gains focus, the focus
        /// handler swaps the views and selects the text. Then ItemClick is raised with the whole
        /// row view and the section is told about the click.
        /// </summary>
        void OnTextRowClick(RichedObjectAdapterStringViewHolder holder, int position)
        {
            int section, row;
            GetActualPosition(position, out section, out row);

            if (IsEnabled(position, section, row))
            {
                holder.TextEdit.Visibility = ViewStates.Visible;
                holder.TextEdit.RequestFocusFromTouch();
                ItemClick?.Invoke(this, new RichedObjectDetailAdapterClickEventArgs()
                {
                    View = holder.ItemView,
                    Position = position
                });
                Datas[section].OnRowClick(holder.ItemView, position, section, row);
            }
        }

        /// <summary>
        /// Runs for any focus change without an IsEnabled check. Gaining focus shows the editor
        /// over the display text and selects all of it so typing replaces the old value; losing
        /// focus hides the editor and shows TextDisplay, which OnTextChanged has already updated.
        /// </summary>
        void OnTextRowFocusChanged(RichedObjectAdapterStringViewHolder holder, int position, View.FocusChangeEventArgs e)
        {
            int section, row;
            GetActualPosition(position, out section, out row);

            if (e.HasFocus)
            {
                holder.ImgRight.Visibility = ViewStates.Invisible;
                holder.TextEdit.Visibility = ViewStates.Visible;
                holder.TextDisplay.Visibility = ViewStates.Invisible;
                holder.TextEdit.SelectAll();

                holder.ItemView.Context.ShowSoftKeyboard(holder.TextEdit);
            }
            else
            {
                holder.ItemView.Context.HideSoftKeyboard(holder.TextEdit);

                holder.ImgRight.Visibility = ViewStates.Visible;
                holder.TextEdit.Visibility = ViewStates.Invisible;
                holder.TextDisplay.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Each text change is stored as both value and display text, with no helper formatting,
        /// and mirrored into TextDisplay at once so the row is correct when editing ends;
        /// TextChanged then reports the flat position.
        /// </summary>
        void OnTextChanged(RichedObjectAdapterStringViewHolder holder, int position, TextChangedEventArgs e)
        {
            int section, row;
            GetActualPosition(position, out section, out row);

            if (IsEnabled(position, section, row))
            {
                var item = Datas[section] as IRichedObjectDetailItem;

                var value = e.Text.ToString();
                var display = value;
                item.GetKeyValue(row).Value = value;
                item.GetKeyValue(row).Display = display;

                item.SetDisplayValue(row, display);
                holder.TextDisplay.Text = display;

                TextChanged?.Invoke(position);
            }
        }
        
        /// <summary>
        /// Error rows raise ErrorItemClick rather than ItemClick, then pass the click on to the
        /// section like any other row.
        /// </summary>
        void OnErrorRowClick(View view, int position)
        {
            int section, row;
            GetActualPosition(position, out section, out row);

            if (IsEnabled(position, section, row))
            {
                ErrorItemClick?.Invoke(this, new RichedObjectDetailAdapterClickEventArgs()
                {
                    View = view,
                    Position = position
                });

                Datas[section].OnRowClick(view, position, section, row);
            }
        }
    }
}
