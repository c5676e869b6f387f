using Android.Content;
using Android.Views;
using Android.Widget;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.UI.Common.Controls.GridView2.Column
{
	/// <summary>
	/// A column's header cell: its title with the sort marks.
	/// </summary>
	public class ColumnHeader
	{
		private readonly Context mContext;

		public ColumnHeader(Context context)
		{
			mContext = context;
		}

		public View CreateView(LayoutInflater inflater, ObjMetadata data)
		{
			var view = inflater.Inflate(Resource.Layout.grid2_header_cell, null);
			view.FindViewById<TextView>(Resource.Id.GridHeader_Txt_Content).Text = data.DisplayName;
			return view;
		}

		public int GetMeasuredWidth(LayoutInflater inflater, ObjMetadata data)
		{
			var text = new TextView(mContext);
			return (int)text.Paint.MeasureText(data.DisplayName ?? string.Empty) + 2 * (int)mContext.Resources.GetDimension(Resource.Dimension.AppTitleBar_Button_Width);
		}
	}
}
