/*
 * Feeds an Android list with survey rows, each row a horizontally scrollable strip of fixed-width
 * cells: one location cell followed by one cell per key/value column. SetData swaps in a data set
 * under a lock, measures the visible cells to settle one pixel width per column, clears the cached
 * row types and asks the list to redraw. GetView reuses or inflates a row, gives its cells those
 * widths, shows a farm header and section styling where the row's origin changes, then fills in
 * text, icons, colors, alarm animation and hyperlink clicks. All rows share one horizontal scroll
 * position: HandleOnScrollTo records it and re-raises OnScrollTo, to which every row's scroller is
 * subscribed.
 */
namespace VELSANIA.Plugins.Survey.UI {

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using Android.Animation;
    using Android.Annotation;
    using Android.App;
    using Android.Content;
    using Android.Content.Res;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.Net;
    using Android.OS;
    using Android.Provider;
    using Android.Runtime;
    using Android.Text;
    using Android.Util;
    using Android.Views;
    using Android.Views.Animations;
    using Android.Webkit;
    using Android.Widget;
    using Core.Model;
    using VELSANIA.Plugins.Common.KeyValues.Core.Model;
    using VELSANIA.UI;
    using Core;
    public partial class SurveySummaryGridAdapter : BaseAdapter {

        // Need to have extra space for showing default "..." (thingy) when text is too long
        // That thingy seems adding width of sorts or something
        const int HEADER_PADDING_WIDTH = 15;
        const int ROW_PADDING_WIDTH = 25;

        /// <summary>
        /// Zero is the default value of a new int array, so every entry of a freshly allocated
        /// mRowTypes reads as not yet computed until GetRowType fills it in.
        /// </summary>
        const int ROW_TYPE_UNKNOWN = 0;
        /// <summary>
        /// Rows of type WITH_HEADER show the farm header line above them; HOUSE and SECTION types
        /// choose the background and whether the parent name line is shown.
        /// </summary>
        const int ROW_TYPE_HOUSE_WITH_HEADER = 1;
        const int ROW_TYPE_HOUSE_NORMAL = 2;
        const int ROW_TYPE_SECTION_WITH_HEADER = 3;
        const int ROW_TYPE_SECTION_NORMAL = 4;

        const int ROW_TYPE_COUNT = 4;

        /// <summary>
        /// Layout inflater, resources and window manager are taken from this context once in the
        /// constructor and reused for every measurement and inflation.
        /// </summary>
        Context mContext;
        LayoutInflater mInflater;
        SurveyDataSet mData;
        /// <summary>
        /// Guards replacement of mData in SetData against the readers in GetItem, GetRowType and
        /// GetView, which copy what they need while holding it.
        /// </summary>
        object mDataLock = new object();
        IWindowManager mWindowsManager;
        ImageLoader mImageLoader;

        /// <summary>
        /// Static, so one measuring helper is shared by every adapter instance; it is created by
        /// the first adapter built and then reused.
        /// </summary>
        static SurveyGridCellHelper sCellHelper;
        /// <summary>
        /// Map a row's LocationType string to a drawable; a type missing from the map gets no icon
        /// or alarm icon in CreateSurveyColumns.
        /// </summary>
        Dictionary<string, int> mLocationIcons;
        Dictionary<string, int> mLocationAlarmIcons;
        Resources mResources;

        /// <summary>
        /// Keyed by column name; after CalculateColumnWidth every column has an entry, which
        /// GetSurveyRowViewHolder relies on when it indexes it directly for each column's cell and
        /// text widths.
        /// </summary>
        Dictionary<string, CellWidth> mMaxColumnWidth;

        /// <summary>
        /// Per-position cache of row types, sized to the data's RowCount and rebuilt (all unknown)
        /// on each SetData.
        /// </summary>
        int[] mRowTypes;

        // horizontal scroll position shared by all rows
        Int32 mX = 0;
        /// <summary>
        /// Last reported scroll offset; reused and newly inflated rows are scrolled to mX, mY so
        /// every row lines up with the one the user moved.
        /// </summary>
        Int32 mY = 0;

        // flashing animation for map location alarms.
        Animation mFlashingAnimation;

        /// <summary>
        /// Reports the data set's RowCount, while rows are read through VisibleRow; the list asks
        /// for one view per counted position.
        /// </summary>
        public override int Count {
            get {
                return mData.RowCount;
            }
        }

        /// <summary>
        /// Raised from HandleHyperLinkClick when a text cell that has hyperlinks is tapped, with
        /// the tapped view, its row and its cell.
        /// </summary>
        public event OnCellClickHandler OnCellClick;
        /// <summary>
        /// Every row scroller created in GetSurveyRowViewHolder subscribes its HandleOnScrollTo
        /// here, so one raise from HandleOnScrollTo moves all rows built so far.
        /// </summary>
        public event SurveyHorizontalScrollView.OnScrollToHandler OnScrollTo;

        /// <summary>
        /// Pixel breakdown of one column: image width and margin plus text width and margin. Text
        /// is the part stretched or shrunk to match a target total.
        /// </summary>
        private class CellWidth {
            public int Image;

            public int ImageMargin;

            public int Text;

            public int TextMargin;

            public int Total {
                get {
                    return Image + ImageMargin + Text + TextMargin;
                }
            }

            /// <summary>
            /// Moves the whole difference into Text so Total equals length afterwards. Example:
            /// Image 24, ImageMargin 4, Text 60, TextMargin 6 gives Total 94; FitLength(120) raises
            /// Text to 86 and Total to 120.
            /// </summary>
            public void FitLength (int length) {
                if (length != Total)
                {
                    Text += length - Total;
                }
            }
        }

        /// <summary>
        /// Click listener that carries one row and one cell and forwards them, with the clicked
        /// view, to the given handler when the click happens; a null handler makes the click do
        /// nothing.
        /// </summary>
        private class CellClickHandler : Java.Lang.Object, View.IOnClickListener {
            IKeyValuesRowData mRowData;
            IKeyValuesCellData mCellData;
            OnCellClickHandler mEventHandler;

            public CellClickHandler(IKeyValuesRowData rowData, IKeyValuesCellData cellData, OnCellClickHandler handler) {
                mRowData = rowData;
                mCellData = cellData;
                mEventHandler = handler;
            }

            public void OnClick(View v) {
                if (mEventHandler != null)
                {
                    mEventHandler(v, mRowData, mCellData);
                }
            }
        }

        /// <summary>
        /// Builds the lookup tables and helpers used for every row; starts with an empty
        /// SurveyDataSet so Count can be read before SetData is called.
        /// </summary>
        public SurveySummaryGridAdapter(Context c) {
            mContext = c;

            mInflater = LayoutInflater.From(c);
            mResources = c.Resources;

            mData = new SurveyDataSet();

            // One Animation instance is loaded here and started on every alarm image that needs
            // flashing.
            mFlashingAnimation = AnimationUtils.LoadAnimation(mContext, Resource.Animation.location_alarm);

            mWindowsManager = mContext.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();

            mImageLoader = new ImageLoader(c);

            // Only the first adapter creates the shared helper, using its own inflater; later
            // adapters keep that instance.
            if (sCellHelper == null)
            {
                sCellHelper = new SurveyGridCellHelper(mInflater);
            }

            mLocationIcons = new Dictionary<string, int>();
            mLocationIcons["Farm"] = Resource.Drawable.ic_server_location_farm;
            mLocationIcons["House"] = Resource.Drawable.ic_server_location_house;
            mLocationIcons["Section"] = Resource.Drawable.ic_server_location_section;
            mLocationIcons["Rear"] = Resource.Drawable.ic_server_location_rear;
            mLocationIcons["Front"] = Resource.Drawable.ic_server_location_front;
            mLocationIcons["Pen"] = Resource.Drawable.ic_server_location_pen;

            mLocationAlarmIcons = new Dictionary<string, int>();
            mLocationAlarmIcons["Farm"] = Resource.Drawable.ic_server_location_farm_alarm;
            mLocationAlarmIcons["House"] = Resource.Drawable.ic_server_location_house_alarm;
            mLocationAlarmIcons["Section"] = Resource.Drawable.ic_server_location_section_alarm;
            mLocationAlarmIcons["Rear"] = Resource.Drawable.ic_server_location_rear_alarm;
            mLocationAlarmIcons["Front"] = Resource.Drawable.ic_server_location_front_alarm;
            mLocationAlarmIcons["Pen"] = Resource.Drawable.ic_server_location_pen_alarm;
        }

        /// <summary>
        /// Replaces the data and recomputes everything derived from it in a fixed order: new data,
        /// empty row-type cache of the new size, column widths, then NotifyDataSetChanged so
        /// GetView runs against the new widths.
        /// </summary>
        public void SetData(ref SurveyDataSet data) {
            lock (mDataLock)
            {
                mData = data;
                mRowTypes = new int[data.RowCount];

                CalculateColumnWidth(ref data);

                NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Works out one width per column in two steps. First each column's Width is set to its
        /// header text width plus header padding. Then each visible row's cell is measured (image,
        /// image margin, text, text margin, plus row padding); the widest cell so far is kept in
        /// mMaxColumnWidth and the column Width is raised to it, or the kept cell is stretched to a
        /// wider header.
        /// </summary>
        private void CalculateColumnWidth(ref SurveyDataSet data) {

            // A header cell is inflated only to borrow its TextView's Paint, so header text is
            // measured with the font and size the header actually uses.
            TextView text = mInflater.Inflate(Resource.Layout.survey_grid_header_cell, null).FindViewById<TextView>(Resource.Id.SurveyGridHeader_Txt_Content);

            mMaxColumnWidth = new Dictionary<string, CellWidth>();

            foreach (var column in data.Columns)
            {
                var col = (SurveyColumnData)column;

                // Adding 0.5 before the int cast rounds the measured width to the nearest pixel,
                // e.g. 80.3 becomes 80.8 and then 80.
                float widthFloat = text.Paint.MeasureText(col.DisplayName) + 0.5f;
                int width = (int)widthFloat + (int)mContext.Resources.GetDimension(Resource.Dimension.SurveySummary_Header_PaddingWidth); // add some spacing

                col.Width = width;
            }

            foreach (var row in data.VisibleRows)
            {
                foreach (var column in data.Columns)
                {
                    IKeyValuesCellData cell;

                    // Cells missing from a row contribute nothing, so a column with no cell in any
                    // visible row keeps only its header width.
                    if (row.Cells.TryGetValue(column.Key, out cell))
                    {
                        int imageLength = 0;
                        int imageMargin = 0;

                        // Location has its own icon size; other columns reserve room for an icon
                        // if the cell has one, else for a color swatch if it has a color, else no
                        // image at all.
                        if (column.Name == "Location")
                        {
                            imageLength = sCellHelper.GetImageLength(SurveyGridCellHelper.ImageType.Location);
                            imageMargin = sCellHelper.GetImageMargin(SurveyGridCellHelper.ImageType.Location);
                        }
                        else if (cell.HasIcon)
                        {
                            imageLength = sCellHelper.GetImageLength(SurveyGridCellHelper.ImageType.Icon);
                            imageMargin = sCellHelper.GetImageMargin(SurveyGridCellHelper.ImageType.Icon);
                        }
                        else if (cell.HasColor)
                        {
                            imageLength = sCellHelper.GetImageLength(SurveyGridCellHelper.ImageType.Color);
                            imageMargin = sCellHelper.GetImageMargin(SurveyGridCellHelper.ImageType.Color);
                        }
                        int textLength = 0;
                        int textMargin = 0;
                        // Special handling for Location column, since the text of this cell is
                        // consist of LocationName and LocationParent of location house
                        if (column.Name == "Location")
                        {
                            // A non-house location also shows its parent name on a second line, so
                            // the wider of the two lines decides the text width.
                            textLength = sCellHelper.GetLocationTextLength(row.LocationName);
                            if (row.LocationType != "House")
                            {
                                int parentTextLength = sCellHelper.GetLocationParentTextLength(row.LocationParentName);
                                if (parentTextLength > textLength)
                                {
                                    textLength = parentTextLength;
                                }
                            }

                            // Calulate maximum text size with respect to size of the device
                            // Current decision is: if text is already longer or equal than 30% of the device width,
                            // there will be nothing left for other cells. That is why we stops at 30%.
                            DisplayMetrics metrics = new DisplayMetrics();
                            mWindowsManager.DefaultDisplay.GetMetrics(metrics);
                            // Caps the location text at 30% of the screen width, e.g. 324 pixels
                            // on a 1080-pixel-wide display; longer names are ellipsized in the
                            // middle when shown.
                            float textMaxLength = metrics.WidthPixels * 0.30f;

                            if (textLength > textMaxLength)
                            {
                                textLength = (int)textMaxLength;
                            }
                        }
                        else
                        {
                            // Special handling for House Status column, since the cell value will just be replaced by The Farm.
                            // So there is no need to count the VALUE currently under House Status column
                            textLength = column.Name != "HouseStatus" ? sCellHelper.GetTextLength(cell.Text) : 0;
                        }

                        // Margin is decided before the row padding is added, so a cell with no
                        // text gets no text margin but still gets the padding.
                        if (textLength > 0)
                        {
                            textMargin = sCellHelper.GetTextMargin();
                        }

                        // add some spacing
                        textLength += (int)mContext.Resources.GetDimension(Resource.Dimension.SurveySummary_Row_PaddingWidth);

                        // Example: icon 24 + margin 4 + text 50 + padding 10 + text margin 6 gives
                        // a total of 94 pixels.
                        int total = imageLength + imageMargin + textLength + textMargin;
                        CellWidth cellData;
                        // Compares against the stored Total, which after an earlier FitLength
                        // already equals the column width, so a cell only replaces the entry when
                        // it is strictly wider.
                        int maxLength = mMaxColumnWidth.TryGetValue(column.Name, out cellData) ? cellData.Total : 0;

                        if (total > maxLength)
                        {
                            mMaxColumnWidth[column.Name] = new CellWidth()
                            {
                                Image = imageLength,
                                ImageMargin = imageMargin,
                                Text = textLength,
                                TextMargin = textMargin
                            };
                            maxLength = mMaxColumnWidth[column.Name].Total;
                        }

                        // With a header width of 120 and a widest cell of 94, the cell entry is
                        // stretched to 120; with a header width of 80, the column width grows to
                        // 94 instead. Either way the entry's Total and column.Width end up equal.
                        if (column.Width > maxLength)
                        {
                            mMaxColumnWidth[column.Name].FitLength(column.Width);
                        }
                        else if (column.Width < maxLength)
                        {
                            column.Width = maxLength;
                        }
                    }
                }
            }

            // Columns that had no measurable cell get a text-only entry equal to the header width,
            // so every column can be looked up when row views are built.
            foreach (var column in data.Columns)
            {
                if (!mMaxColumnWidth.ContainsKey(column.Name))
                {
                    mMaxColumnWidth[column.Name] = new CellWidth() { Text = column.Width };
                }
            }
        }

        /// <summary>
        /// Reads the visible row under the lock so a concurrent SetData cannot swap the data in the
        /// middle, then wraps it as a Java object for the list.
        /// </summary>
        public override Java.Lang.Object GetItem(int position) {
            Java.Lang.Object item = null;

            lock (mDataLock)
            {
                item = JavaTypeConverter.ToJavaObject(mData.VisibleRow(position));
            }

            return item;
        }

        /// <summary>
        /// Computes a row's type the first time it is asked for and caches it. A row gets the
        /// WITH_HEADER type when its Origin differs from the row before it; HOUSE or SECTION comes
        /// from LocationType being "House" or not.
        /// </summary>
        public int GetRowType(int position) {
            if (mRowTypes[position] == ROW_TYPE_UNKNOWN)
            {
                lock (mDataLock)
                {
                    var row = mData.VisibleRow(position);

                    // Position 0 has no previous row, so it is compared with the last visible row
                    // instead. Example with origins A, A, B: position 0 differs from B and gets a
                    // header, position 1 matches A and does not, position 2 differs from A and
                    // does.
                    if (position == 0)
                    {
                        var lastRow = mData.VisibleRows.LastOrDefault();
                        if (row.Origin == lastRow.Origin)
                        {
                            mRowTypes[position] = row.LocationType == "House" ? ROW_TYPE_HOUSE_NORMAL : ROW_TYPE_SECTION_NORMAL;
                        }
                        else
                        {
                            mRowTypes[position] = row.LocationType == "House" ? ROW_TYPE_HOUSE_WITH_HEADER : ROW_TYPE_SECTION_WITH_HEADER;
                        }
                    }
                    else
                    {
                        var prevRow = mData.VisibleRow(position - 1);
                        if (row.Origin == prevRow.Origin)
                        {
                            mRowTypes[position] = row.LocationType == "House" ? ROW_TYPE_HOUSE_NORMAL : ROW_TYPE_SECTION_NORMAL;
                        }
                        else
                        {
                            mRowTypes[position] = row.LocationType == "House" ? ROW_TYPE_HOUSE_WITH_HEADER : ROW_TYPE_SECTION_WITH_HEADER;
                        }
                    }
                }
            }

            // Cached values are reused until SetData allocates a new array, so types stay fixed
            // for the lifetime of one data set.
            return mRowTypes[position];
        }

        public override long GetItemId(int position) {
            return position;
        }
        /// <summary>
        /// Copies the row and column list under the lock, then builds the view outside it. A
        /// recycled view is kept only if its holder already has a cell for every non-location
        /// column; otherwise a fresh row is inflated so cells added by a new data set get views
        /// with the current widths.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent) {
            var viewHolder = default(SurveyRowViewHolder);
            IKeyValuesRowData rowData = null;
            IEnumerable<IKeyValuesColumnData> columns = null;

            lock (mDataLock)
            {
                rowData = mData.VisibleRow(position);
                columns = mData.Columns;
            }

            bool addViews = false;
            // Recycled rows carry their SurveyRowViewHolder in the view Tag, set when they were
            // first inflated below.
            if (convertView != null)
            {
                viewHolder = JavaTypeConverter.ToNetObject<SurveyRowViewHolder>(convertView.Tag);
                foreach (var column in columns)
                {
                    if (column.Name != "Location" && !viewHolder.Cells.ContainsKey(column.Name))
                    {
                        addViews = true;
                        break;
                    }
                }
            }
            else
            {
                addViews = true;
            }

            // A newly inflated row gets a new holder whose cells are sized from mMaxColumnWidth
            // and subscribed to OnScrollTo.
            if (addViews)
            {
                convertView = mInflater.Inflate(Resource.Layout.survey_grid_row, null);
                viewHolder = GetSurveyRowViewHolder(convertView, columns);
                convertView.Tag = JavaTypeConverter.ToJavaObject(viewHolder);
            }

            // Posted rather than called directly so the scroll runs after the row is laid out,
            // bringing reused and new rows to the shared offset.
            convertView.Post(() => viewHolder.Scroller.ScrollTo(this.mX, this.mY));

            // Farm Row (only be showed when current section/house is different from the previous one)
            int rowType = GetRowType(position);
            // The farm header line is shown only on rows whose origin differs from the previous
            // one, as decided by GetRowType.
            if (rowType == ROW_TYPE_HOUSE_WITH_HEADER || rowType == ROW_TYPE_SECTION_WITH_HEADER)
            {
                viewHolder.FarmText.Text = rowData.LocationFarmName;
                viewHolder.FarmRow.Visibility = ViewStates.Visible;
            }
            else
            {
                viewHolder.FarmRow.Visibility = ViewStates.Gone;
            }

            // Section rows always get the parent name line and section background; house rows hide
            // the parent line and switch background only when the holder's recorded type changes,
            // since a holder already showing a house type needs no change.
            rowType = GetRowType(position);
            if (rowType == ROW_TYPE_SECTION_WITH_HEADER || rowType == ROW_TYPE_SECTION_NORMAL)
            {
                if (viewHolder.RowType != rowType)
                {
                    viewHolder.RowType = rowType;

                    // Section section name row
                    viewHolder.ParentText.Text = rowData.LocationParentName;
                    viewHolder.ParentText.Visibility = ViewStates.Visible;

                    viewHolder.RowLayout.SetBackgroundResource(Resource.Drawable.survey_grid_section_background);
                }
                else
                {
                    viewHolder.ParentText.Text = rowData.LocationParentName;
                    viewHolder.ParentText.Visibility = ViewStates.Visible;

                    viewHolder.RowLayout.SetBackgroundResource(Resource.Drawable.survey_grid_section_background);
                }
            }
            else
            {
                if (viewHolder.RowType != rowType)
                {
                    viewHolder.RowType = rowType;

                    // Hide/Show section name row
                    viewHolder.ParentText.Visibility = ViewStates.Gone;

                    viewHolder.RowLayout.SetBackgroundResource(Resource.Drawable.survey_grid_house_background);
                }
            }

            // Filled last, after the row-level layout is settled, so each cell's content is
            // written into the holder that matches the current columns.
            CreateSurveyColumns(convertView, viewHolder, columns, rowData);

            return convertView;
        }

        /// <summary>
        /// Caches a row's views so a recycled row can be refilled without new lookups. Cells holds
        /// the non-location cells keyed by column name; RowType records the last type applied so
        /// the background and parent line are only rewritten when it changes.
        /// </summary>
        public class SurveyRowViewHolder {

            // Views for Farm header (For farm search)
            public LinearLayout FarmRow { get; set; }
            public TextView FarmText { get; set; }

            public TextView ParentText { get; set; }

            public TextView LocationText { get; set; }
            public ImageView LocationImage { get; set; }
            public ImageView LocationAlarmImage { get; set; }

            public LinearLayout RowLayout { get; set; }

            public Dictionary<string, SurveyCellViewHolder> Cells { get; set; }
            public SurveyHorizontalScrollView Scroller { get; set; }
            public int RowType { get; set; }

            public SurveyRowViewHolder() {
                Cells = new Dictionary<string, SurveyCellViewHolder>();
            }
        }

        /// <summary>
        /// Views for one non-location cell. CurrentColor remembers the color last applied so an
        /// unchanged color is not parsed and set again.
        /// </summary>
        public class SurveyCellViewHolder {
            public TextView SurveyTextView { get; set; }
            public ImageView SurveyImageView { get; set; }
            public ImageView SurveyColorView { get; set; }

            public string CurrentColor { get; set; }
        }

        /// <summary>
        /// Inflates one cell per column into either the location area or the key/value area of the
        /// row, sizing each cell to the column's Total and its text to the column's Text width. The
        /// row's scroller is made non-focusable and disabled, and its HandleOnScrollTo is
        /// subscribed to this adapter's OnScrollTo so it follows the shared scroll position.
        /// </summary>
        private SurveyRowViewHolder GetSurveyRowViewHolder(View convertView, IEnumerable<IKeyValuesColumnData> columns) {
            var viewHolder = new SurveyRowViewHolder();

            // Save Farm header (For farm search)
            viewHolder.FarmRow = convertView.FindViewById<LinearLayout>(Resource.Id.SurveyGridRow_Lyt_Header);
            viewHolder.FarmText = convertView.FindViewById<TextView>(Resource.Id.SurveyGridRow_Txt_Header);

            var scroller = convertView.FindViewById<SurveyHorizontalScrollView>(Resource.Id.SurveyGridRow_HScroll);
            scroller.Focusable = scroller.FocusableInTouchMode = false;
            scroller.Enabled = false;
            this.OnScrollTo += new SurveyHorizontalScrollView.OnScrollToHandler(scroller.HandleOnScrollTo);

            viewHolder.Scroller = scroller;
            viewHolder.RowLayout = convertView.FindViewById<LinearLayout>(Resource.Id.SurveyGridRow_Lyt_Row);

            var locationLayout = convertView.FindViewById<LinearLayout>(Resource.Id.SurveyGridRow_Location);
            var summaryLayout = convertView.FindViewById<LinearLayout>(Resource.Id.SurveyGridRow_KeyValues);

            foreach (var column in columns)
            {
                var col = (SurveyColumnData)column;

                ViewGroup cell = null;

                if (col.Name == "Location")
                {
                    cell = (RelativeLayout)mInflater.Inflate(Resource.Layout.survey_grid_location_cell, null);
                }
                else
                {
                    cell = (LinearLayout)mInflater.Inflate(Resource.Layout.survey_grid_cell, null);
                }

                cell.LayoutParameters = new ViewGroup.LayoutParams(mMaxColumnWidth[col.Name].Total, ViewGroup.LayoutParams.WrapContent);
                // The column name as Tag lets CreateSurveyColumns find the cell again with
                // FindViewWithTag if the holder lacks an entry for it.
                cell.Tag = col.Name;

                TextView cellText = (TextView)cell.FindViewById(Resource.Id.SurveyGridCell_Txt_Content);
                cellText.LayoutParameters.Width = mMaxColumnWidth[col.Name].Text;

                if (col.Name == "Location")
                {
                    locationLayout.AddView(cell);

                    viewHolder.LocationText = cellText;
                    // Location and parent names are both limited to the column's text width and
                    // ellipsized in the middle, so text capped at 30% of the screen in
                    // CalculateColumnWidth still fits.
                    viewHolder.LocationText.Ellipsize = TextUtils.TruncateAt.Middle;

                    viewHolder.LocationImage = cell.FindViewById<ImageView>(Resource.Id.SurveyGridCell_Img_Location);
                    viewHolder.LocationAlarmImage = cell.FindViewById<ImageView>(Resource.Id.SurveyGridCell_Img_Alarm);

                    viewHolder.ParentText = cell.FindViewById<TextView>(Resource.Id.SurveyGridCell_Txt_LocationParent);
                    viewHolder.ParentText.Ellipsize = TextUtils.TruncateAt.Middle;
                    viewHolder.ParentText.LayoutParameters.Width = mMaxColumnWidth[col.Name].Text;
                }
                else
                {
                    summaryLayout.AddView(cell);

                    viewHolder.Cells[col.Name] = new SurveyCellViewHolder()
                    {
                        SurveyTextView = cellText,
                        SurveyImageView = cell.FindViewById<ImageView>(Resource.Id.SurveyGridCell_Img_Content),
                        SurveyColorView = cell.FindViewById<ImageView>(Resource.Id.SurveyGridCell_Img_Color)
                    };
                }
            }
            return viewHolder;
        }

        /// <summary>
        /// Writes one row's data into its cell views. The location cell gets name, type icon and,
        /// for rows with an alarm, a flashing alarm icon; other cells get visibility, icon or
        /// color, text, and hyperlink styling and click handling. Columns the row has no cell for
        /// are skipped and keep what the recycled view showed.
        /// </summary>
        private void CreateSurveyColumns(View convertView, SurveyRowViewHolder viewHolder, IEnumerable<IKeyValuesColumnData> columns, IKeyValuesRowData row) {
            foreach (var column in columns)
            {
                var col = (SurveyColumnData)column;

                IKeyValuesCellData cellData;
                if (row.Cells.TryGetValue(col.Key, out cellData))
                {
                    if (col.Name == "Location")
                    {
                        // Show location name
                        viewHolder.LocationText.Text = cellData.Text;

                        // Show location icon
                        int locationIcon = mLocationIcons.ContainsKey(row.LocationType) ? mLocationIcons[row.LocationType] : -1;
                        // -1 marks a LocationType with no entry in mLocationIcons; the icon view
                        // is then left untouched.
                        if (locationIcon > -1)
                        {
                            mImageLoader.SetImage(locationIcon, viewHolder.LocationImage);
                        }

                        // Alarm for location
                        if (row.HasAlarm)
                        {
                            // The alarm icon is shown and animated only when the row has an alarm
                            // and its type has an alarm drawable; otherwise it is hidden and its
                            // animation cleared so a recycled row stops flashing.
                            if (mLocationAlarmIcons.ContainsKey(row.LocationType))
                            {
                                mImageLoader.SetImage(mLocationAlarmIcons[row.LocationType], viewHolder.LocationAlarmImage);
                                viewHolder.LocationAlarmImage.Visibility = ViewStates.Visible;

                                // location alarm animation starts.
                                viewHolder.LocationAlarmImage.StartAnimation(mFlashingAnimation);
                            }
                            else
                            {
                                viewHolder.LocationAlarmImage.Visibility = ViewStates.Gone;
                                // hide alarm setting by clear animation.
                                viewHolder.LocationAlarmImage.ClearAnimation();
                            }
                        }
                        else
                        {
                            viewHolder.LocationAlarmImage.Visibility = ViewStates.Gone;
                            // hide alarm setting by clear animation.
                            viewHolder.LocationAlarmImage.ClearAnimation();
                        }
                    }
                    else
                    {
                        var cell = default(SurveyCellViewHolder);

                        // If the holder has no entry for the column, the cell view is looked up by
                        // the column-name tag set in GetSurveyRowViewHolder and cached in the
                        // holder.
                        if (!viewHolder.Cells.TryGetValue(col.Name, out cell))
                        {
                            LinearLayout summaryLayout = convertView.FindViewById<LinearLayout>(Resource.Id.SurveyGridRow_KeyValues);
                            var tagView = summaryLayout.FindViewWithTag(col.Name);

                            if (tagView != null)
                            {
                                cell = new SurveyCellViewHolder()
                                {
                                    SurveyTextView = tagView.FindViewById<TextView>(Resource.Id.SurveyGridCell_Txt_Content),
                                    SurveyImageView = tagView.FindViewById<ImageView>(Resource.Id.SurveyGridCell_Img_Content),
                                    SurveyColorView = tagView.FindViewById<ImageView>(Resource.Id.SurveyGridCell_Img_Color)
                                };

                                viewHolder.Cells[col.Name] = cell;
                            }
                        }

                        // Visibility is set before content so the icon, color and text views shown
                        // match the flags of this cell's data.
                        SetControlVisibility(cellData, cell, col.Name);

                        if (cellData.HasIcon)
                        {
                            mImageLoader.SetImage(VELSANIA.UI.Resource.Drawable.GetResourceId(cellData.Icon), cell.SurveyImageView);
                        }
                        // Color applies only when there is no icon, and is set only when it
                        // differs from the stored CurrentColor.
                        if (!cellData.HasIcon && cellData.HasColor && cell.CurrentColor != cellData.Color)
                        {
                            cell.CurrentColor = cellData.Color;
                            cell.SurveyColorView.SetBackgroundColor(Color.ParseColor(cellData.Color));
                        }

                        cell.SurveyTextView.Text = cellData.Text;

                        // Cells with hyperlinks are underlined and recolored, and their text view
                        // Tag holds the row and cell so HandleHyperLinkClick can read them back.
                        if (cellData.HyperLinks.Count > 0)
                        {
                            // have underline in hyperlink
                            cell.SurveyTextView.PaintFlags |= PaintFlags.UnderlineText;
                            cell.SurveyTextView.SetTextColor(new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(mContext, Resource.Drawable.survey_hyperlink_textview_colors)));


                            Tuple<IKeyValuesRowData, IKeyValuesCellData> tag = new Tuple<IKeyValuesRowData, IKeyValuesCellData>(row, cellData);
                            // A non-null Tag marks that the click handler was attached on an
                            // earlier bind, so it is removed first to keep exactly one
                            // subscription on the view.
                            if (cell.SurveyTextView.Tag != null)
                            {
                                cell.SurveyTextView.Click -= HandleHyperLinkClick;
                            }

                            cell.SurveyTextView.Tag = JavaTypeConverter.ToJavaObject(tag);
                            cell.SurveyTextView.Click += HandleHyperLinkClick;
                        }
                        else
                        {
                            // A view that previously showed a hyperlink (Tag set) is restored to
                            // plain text: underline off, dark gray color, Tag cleared and handler
                            // removed.
                            if (cell.SurveyTextView.Tag != null)
                            {
                                cell.SurveyTextView.PaintFlags &= ~PaintFlags.UnderlineText;
                                cell.SurveyTextView.SetTextColor(new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(
                                    mContext,
                                    Android.Resource.Color.DarkerGray)));
                                cell.SurveyTextView.Tag = null;
                                cell.SurveyTextView.Click -= HandleHyperLinkClick;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Icon cells hide their text except in the "Camera" column; the color swatch shows only
        /// when there is a color and no icon.
        /// </summary>
        private void SetControlVisibility(IKeyValuesCellData cellData, SurveyCellViewHolder cell, string columnName) {
            // Sets controls visibility based on flags for cell data

            cell.SurveyTextView.Visibility = cellData.HasIcon && columnName != "Camera" ? ViewStates.Gone : ViewStates.Visible;
            cell.SurveyImageView.Visibility = cellData.HasIcon ? ViewStates.Visible : ViewStates.Gone;
            cell.SurveyColorView.Visibility = !cellData.HasIcon && cellData.HasColor ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Recovers the row and cell stored in the tapped view's Tag by CreateSurveyColumns and
        /// raises OnCellClick with them if anyone is subscribed.
        /// </summary>
        void HandleHyperLinkClick(object sender, EventArgs e) {
            TextView view = (TextView)sender;

            Tuple<IKeyValuesRowData, IKeyValuesCellData> tag = JavaTypeConverter.ToNetObject<Tuple<IKeyValuesRowData, IKeyValuesCellData>>(
                view.Tag);

            if (OnCellClick != null)
            {
                OnCellClick(view, tag.Item1, tag.Item2);
            }
        }

        /// <summary>
        /// Stores the new offset first, so rows built or reused later scroll to it in GetView, then
        /// raises OnScrollTo to move the rows already subscribed.
        /// </summary>
        public void HandleOnScrollTo(SurveyHorizontalScrollView source, int x, int y) {
            mX = x;
            mY = y;

            if (OnScrollTo != null)
            {
                OnScrollTo(source, x, y);
            }
        }

        public delegate void OnCellClickHandler(View cellView, IKeyValuesRowData rowData, IKeyValuesCellData cellData);


        partial class SurveyGridCellHelper {
            /// <summary>
            /// Selects which image size and margin the helper returns when CalculateColumnWidth
            /// measures a cell.
            /// </summary>
            public enum ImageType {
                Location,
                Icon,
                Color
            }

            /// <summary>
            /// These views and sizes are read by the measuring methods below; text is measured with
            /// each view's own Paint so widths match the font used when the cell is drawn.
            /// </summary>
            TextView mCellText;
            ImageView mCellImage;
            ImageView mCellColor;
            TextView mLocationText;
            TextView mLocationParentText;
            ImageView mLocationImage;

            int mTextMargin;
            int mLocationIconLength;
            int mLocationIconMargin;
            int mIconLength;
            int mIconMargin;
            int mColorLength;
            int mColorMargin;

            /// <summary>
            /// Returns the text width in pixels rounded to the nearest whole pixel, e.g. 41.6
            /// becomes 42.1 and then 42.
            /// </summary>
            public int GetTextLength(string text) {
                float textFloat = mCellText.Paint.MeasureText(text) + 0.5f;
                return (int)textFloat;
            }

            public int GetLocationTextLength(string text) {
                float textFloat = mLocationText.Paint.MeasureText(text) + 0.5f;
                return (int)textFloat;
            }

            public int GetLocationParentTextLength(string text) {
                float textFloat = mLocationParentText.Paint.MeasureText(text) + 0.5f;
                return (int)textFloat;
            }

            /// <summary>
            /// Spacing added once per cell that has any text, as used by CalculateColumnWidth.
            /// </summary>
            public int GetTextMargin() {
                return mTextMargin;
            }

            /// <summary>
            /// Returns the image width for the given kind, with 0 for any value outside the three
            /// cases.
            /// </summary>
            public int GetImageLength(ImageType type) {
                switch (type)
                {
                    case ImageType.Location:
                        return mLocationIconLength;
                    case ImageType.Icon:
                        return mIconLength;
                    case ImageType.Color:
                        return mColorLength;
                    default:
                        return 0;
                }
            }

            /// <summary>
            /// Returns the spacing next to the image for the given kind, again 0 for any value
            /// outside the three cases.
            /// </summary>
            public int GetImageMargin(ImageType type) {
                switch (type)
                {
                    case ImageType.Location:
                        return mLocationIconMargin;
                    case ImageType.Icon:
                        return mIconMargin;
                    case ImageType.Color:
                        return mColorMargin;
                    default:
                        return 0;
                }
            }
        }
    }
}
