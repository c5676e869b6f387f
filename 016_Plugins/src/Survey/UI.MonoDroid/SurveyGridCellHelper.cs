namespace VELSANIA.Plugins.Survey.UI {

    using Android.Views;
    using Android.Widget;

    public partial class SurveySummaryGridAdapter {

        // The rest of SurveyGridCellHelper: the sizes of the cell layouts' parts, measured once from the layouts
        partial class SurveyGridCellHelper {
            public SurveyGridCellHelper(LayoutInflater inflater) {
                var cell = inflater.Inflate(Resource.Layout.survey_grid_cell, null);
                mCellText = cell.FindViewById<TextView>(Resource.Id.SurveyGridCell_Txt_Content);
                mCellImage = cell.FindViewById<ImageView>(Resource.Id.SurveyGridCell_Img_Content);
                mCellColor = cell.FindViewById<ImageView>(Resource.Id.SurveyGridCell_Img_Color);

                var locationCell = inflater.Inflate(Resource.Layout.survey_grid_location_cell, null);
                mLocationText = locationCell.FindViewById<TextView>(Resource.Id.SurveyGridCell_Txt_Content);
                mLocationParentText = locationCell.FindViewById<TextView>(Resource.Id.SurveyGridCell_Txt_LocationParent);
                mLocationImage = locationCell.FindViewById<ImageView>(Resource.Id.SurveyGridCell_Img_Location);

                mTextMargin = GetMargin(mCellText);
                mIconLength = mCellImage.LayoutParameters.Width;
                mIconMargin = GetMargin(mCellImage);
                mColorLength = mCellColor.LayoutParameters.Width;
                mColorMargin = GetMargin(mCellColor);
                mLocationIconLength = mLocationImage.LayoutParameters.Width;
                mLocationIconMargin = GetMargin(mLocationImage);
            }

            static int GetMargin(View view) {
                var margins = view.LayoutParameters as ViewGroup.MarginLayoutParams;
                return margins == null ? 0 : margins.LeftMargin + margins.RightMargin;
            }
        }
    }
}
