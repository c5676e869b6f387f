// System
using System.Collections.Generic;
using System.Linq;

// Android
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

// Project - Plugins
using VELSANIA.Plugins.Survey.Core.Model;
using VELSANIA.Plugins.Survey.Core.Resources.Strings;
using VELSANIA.UI;

namespace VELSANIA.Plugins.Survey.UI
{
    /// <summary>
    /// Header of the grid view
    /// Use with SurveyGridRow
    /// </summary>
    public class SurveyGridHeader : LinearLayout
    {
        View mView;
        Context mContext;
        /// <summary>
        /// Header text views in the order they were added, each tagged with its column name for
        /// RemoveColumn.
        /// </summary>
        List<View> mHeaders;

        /// <summary>
        /// Horizontal scroll layout content
        /// </summary>
        SurveyHorizontalScrollView mScrollLayout;

        /// <summary>
        /// Layout of Location cell
        /// </summary>
        LinearLayout mLocationLayout;

        /// <summary>
        /// Layout of row content cells
        /// </summary>
        LinearLayout mKeyValuesLayout;

        /// <summary>
        /// Write-only; assigning it runs SetColumns.
        /// </summary>
        public SurveyColumnData[] Columns
        {
            set { SetColumns(value); }
        }

        #region Construtcor

        public SurveyGridHeader(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        void Initialize(Context context)
        {
            mContext = context;
            // The layout is inflated with this view as its root, so the header's child views are
            // attached here.
            mView = LayoutInflater.From(context).Inflate(Resource.Layout.survey_grid_header, this);

            mScrollLayout = mView.FindViewById<SurveyHorizontalScrollView>(Resource.Id.SurveyGridHeader_HScroll);
            // The header scroll view takes no focus or touch; its offset is set only through
            // HandleOnScrollTo.
            mScrollLayout.Focusable = mScrollLayout.FocusableInTouchMode = false;
            mScrollLayout.Enabled = false;

            mLocationLayout = mView.FindViewById<LinearLayout>(Resource.Id.SurveyGridHeader_Location);
            mKeyValuesLayout = mView.FindViewById<LinearLayout>(Resource.Id.SurveyGridHeader_KeyValues);

            mHeaders = new List<View>();
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Initialize the columns of grid view
        /// </summary>
        public void SetColumns(IEnumerable<SurveyColumnData> columns)
        {
            ((Activity)mContext).RunOnUiThread(() =>
                {
                    // The view changes run on the UI thread through the Activity context, so
                    // mContext must be an Activity. The columns sequence is enumerated when the
                    // posted action runs, not at call time.
                    mLocationLayout.RemoveAllViews();
                    mKeyValuesLayout.RemoveAllViews();
                    foreach (var column in columns)
                    {
                        LinearLayout layout = (LinearLayout)(LayoutInflater.From(mContext).Inflate(Resource.Layout.survey_grid_header_cell, null));

                        var headerTxt = (TextView)layout.FindViewById(Resource.Id.SurveyGridHeader_Txt_Content);
                        // The "Location" column gets the localized title and goes in the fixed
                        // location area. Every other column shows its DisplayName and goes in the
                        // horizontally scrolling area.
                        if (column.Name == "Location")
                        {
                            headerTxt.Text = SurveyStrings.SurveySummary_Column_Location;
                        }
                        else
                        {
                            headerTxt.Text = column.DisplayName;
                        }

                        headerTxt.Tag = column.Name;
                        // The width is written into the inflated text view's existing layout
                        // parameters.
                        headerTxt.LayoutParameters.Width = column.Width;
                        if (column.Name == "Location")
                        {
                            mLocationLayout.AddView(layout);
                        }
                        else
                        {
                            mKeyValuesLayout.AddView(layout);
                        }
                        mHeaders.Add(headerTxt);
                    }
                });
        }

        public void AddColumn(string name, string displayName, int width)
        {
            ((Activity)mContext).RunOnUiThread(() =>
                {
                    // An added column always goes in the scrolling key-value area, never the
                    // location area.
                    LinearLayout layout = (LinearLayout)(LayoutInflater.From(mContext).Inflate(Resource.Layout.survey_grid_header_cell, null));

                    TextView txt_Header = (TextView)layout.FindViewById(Resource.Id.SurveyGridHeader_Txt_Content);
                    txt_Header.Text = displayName;
                    txt_Header.Tag = name;
                    txt_Header.Visibility = ViewStates.Visible;
                    txt_Header.LayoutParameters.Width = width;

                    mKeyValuesLayout.AddView(layout);
                    mHeaders.Add(txt_Header);
                });
        }

        public void RemoveColumn(string name)
        {
            ((Activity)mContext).RunOnUiThread(() =>
                {
                    // For each header whose tag matches, its inflated cell wrapper is removed from
                    // whichever layout holds it; the null checks skip cells already detached.
                    foreach (var header in mHeaders.Where(i => JavaTypeConverter.ToNetObject<string>(i.Tag) == name))
                    {
                        var cell = header.Parent as ViewGroup;
                        (cell?.Parent as ViewGroup)?.RemoveView(cell);
                    }
                    // Removal from the list happens after the loop, because changing mHeaders
                    // while the Where query enumerates it would throw.
                    mHeaders.RemoveAll(i => JavaTypeConverter.ToNetObject<string>(i.Tag) == name);
                });
        }

        /// <summary>
        /// Sync scroll position with body. Called from SurveyGridRow
        /// </summary>
        /// <param name="source">From layout</param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void HandleOnScrollTo(SurveyHorizontalScrollView source, int x, int y)
        {   
			// The header's scroll view follows the row's offset so header cells stay aligned with
			// the row columns.
			mScrollLayout.HandleOnScrollTo(source, x, y);
        }
        #endregion
    }
}
