/*
 * Renders the cells of one location row as list items. Each item shows a name, a value-type icon,
 * the value as text, icon or color swatch, and an edit button. Positions index into Cells.Values
 * in enumeration order, so GetView, GetItem and the historical navigation all depend on that order
 * staying the same. Taps on the edit button are reported through OnEditSetPointTapped with the
 * position read back from the item view's Tag. The previous and next historical lookups step only
 * through cells whose value type is not "Actual" and map the result back to a position in the full
 * list.
 */
namespace VELSANIA.Plugins.Survey.UI
{
	using Android.Content;
	using Android.Graphics;
	using Android.Views;
	using Android.Widget;
	using VELSANIA.Plugins.Common.KeyValues.Core.Model;
	using VELSANIA.Plugins.Survey.Core.Model;
	using VELSANIA.Core.Main.Security.Controller;
	using Plugins.Survey.Core.Resources.Strings;
	using System;
	using System.Linq;
	using System.Resources;
	using VELSANIA.UI;
	using VELSANIA.UI.Main;


	public class SurveyDetailGridAdapter : BaseAdapter
	{
		private LayoutInflater mInflater;
		private SurveyRowData mData;
		private static BaseActivity sParentActivity;
				
		public override int Count
		{
			get { return mData.Cells.Count; }
		}

		/// <summary>
		/// GetView compares this position to decide which item gets the selected background.
		/// </summary>
		public int SelectedItemPosition { get; set; }

		public event Action<View, BaseAdapter, int> OnEditSetPointTapped;

		public SurveyDetailGridAdapter(Context c, SurveyRowData data)
		{
			mInflater = LayoutInflater.From(c);
			sParentActivity = AppState.Instance.CurrentActivity;
			mData = data;
		}

		public override Java.Lang.Object GetItem(int position)
		{
			return mData.Cells.Values.ElementAt(position).ToJavaObject();
		}

		void NotifyEvent (View rowView, Action<View, BaseAdapter, int> evtAction)
		{
			// The position comes from the Tag that GetView sets on every bind, so a recycled view
			// reports its current position, not the one it was created for.
			var position = rowView.Tag.ToNetObject<int>();
			if (evtAction != null)
				evtAction (rowView, this, position);
		}

		public int GetPrevHistoricalItemPosition(int position) 
		{		
			// -1 (no selection) is passed through unchanged.
			if (position == -1)
				return position;

			IKeyValuesCellData curCellData = mData.Cells.Values.ElementAt(position);
			// Historical cells are all cells whose value type is not "Actual", kept in cell order.
			var cellKeyDatas = (from cell in mData.Cells.Values
			                    where 
			                         cell.KeyInfoValueType != "Actual"
			                    select cell).ToList();
			// For example, with cells [Actual A, Hist B, Hist C], position 2 (C) is at index 1 in
			// the filtered list, so B at full position 1 is returned. Position 0 (A) is not in the
			// filtered list and gives -1.
			int idx = cellKeyDatas.IndexOf(curCellData);
			if (idx == -1 || idx == 0)
				return -1;

			IKeyValuesCellData cellData = cellKeyDatas.ElementAt(idx-1);
			return mData.Cells.Values.ToList().IndexOf(cellData);
		}

		public int GetNextHistoricalItemPosition(int position) 
		{
			if (position == -1)
				return position;

			IKeyValuesCellData curCellData = mData.Cells.Values.ElementAt(position);
			var cellKeyDatas = (from cell in mData.Cells.Values
			        where 
			        cell.KeyInfoValueType != "Actual"
			                    select cell).ToList();
			int idx = cellKeyDatas.IndexOf(curCellData);
			// Using the same cells, position 1 (B) gives C at position 2, and the last historical
			// cell gives -1.
			if (idx == -1 || idx+1 >= cellKeyDatas.Count)
				return -1;

			IKeyValuesCellData cellData = cellKeyDatas.ElementAt(idx+1);
			return mData.Cells.Values.ToList().IndexOf(cellData);
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var cellData = mData.Cells.Values.ElementAt(position);

			// Write access is checked again on every bind.
			bool hasWriteAccess = SecurityAccessController.HasWriteAccess();


			// Only a newly inflated view gets the nested cell layout and a click handler. The
			// handler reads the view's Tag when clicked, so it stays correct after the view is
			// recycled.
			if (convertView == null)
			{
				// Inflate & Cache grid item views.
				convertView = mInflater.Inflate(Resource.Layout.survey_detail_row, null);
				var containViewGroup = convertView.FindViewById<ViewGroup>(Resource.Id.SurveyDetailRow_Value_Cell);
				var viewGroup = (LinearLayout)mInflater.Inflate(Resource.Layout.survey_detail_cell, null);
				containViewGroup.AddView (viewGroup);

				var btnEdit = convertView.FindViewById<ImageView>(Resource.Id.SurveyDetailRow_Btn_Edit);
				if (btnEdit != null) 
				{
					btnEdit.Click += (object sender, EventArgs e) => 
					{
						NotifyEvent (convertView, OnEditSetPointTapped);
					};
					btnEdit.Visibility = ViewStates.Visible;
				}
			}

			convertView.Tag = position.ToJavaObject();
			var editButton = convertView.FindViewById<ImageView>(Resource.Id.SurveyDetailRow_Btn_Edit);

			// The edit button shows for editable cells or cells with registrations. Without write
			// access it still shows, but with the disabled icon.
			if (!cellData.ReadOnly || cellData.HasRegistrations)
			{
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

			var valueName = convertView.FindViewById<TextView>(Resource.Id.SurveyDetailRow_Name_Text);
			var valueTypeIcon = convertView.FindViewById<ImageView>(Resource.Id.SurveyDetailRow_Img_ValueType);

			valueName.Text = cellData.KeyInfoDisplayName;


			bool isHistorical = cellData.KeyInfoValueType != "Actual";
			// The camera icon needs the camera name, the camera category and at least one
			// hyperlink. The history icon wins when both apply. Invisible keeps the icon's space
			// in the layout.
			bool isCameraSurveyCategory = cellData.KeyInfoName == "Camera" && cellData.KeyInfoCategory == "CameraCategory" && cellData.HyperLinks.Count > 0;
			valueTypeIcon.Visibility = isHistorical || isCameraSurveyCategory ? ViewStates.Visible : ViewStates.Invisible;

			if (isHistorical)
			{
				valueTypeIcon.SetImageResource(Resource.Drawable.ic_survey_keyvaluetype_history);
			}
			else if (isCameraSurveyCategory)
			{
				valueTypeIcon.SetImageResource(Resource.Drawable.ic_server_camera);
			}

			var iconContentLayout = convertView.FindViewById<ImageView>(Resource.Id.SurveyGridCell_Img_Content);
			var iconColorLayout = convertView.FindViewById<ImageView>(Resource.Id.SurveyGridCell_Img_Color);
			var textLayout = convertView.FindViewById<TextView>(Resource.Id.SurveyGridCell_Txt_Content);

			// Camera-category cells always show text, never the content icon. The color swatch
			// appears only without an icon; for example, HasIcon false with HasColor true shows
			// both the text and the swatch.
			textLayout.Visibility = !cellData.HasIcon || cellData.KeyInfoName == "Camera" && cellData.KeyInfoCategory == "CameraCategory" ? ViewStates.Visible : ViewStates.Gone;
			iconContentLayout.Visibility = cellData.HasIcon && !(cellData.KeyInfoName == "Camera" && cellData.KeyInfoCategory == "CameraCategory") ? ViewStates.Visible : ViewStates.Gone;
			iconColorLayout.Visibility = !cellData.HasIcon && cellData.HasColor ? ViewStates.Visible : ViewStates.Gone;

			textLayout.Text = cellData.Text;
			if (cellData.HasIcon)
			{
				iconContentLayout.SetImageResource(VELSANIA.UI.Resource.Drawable.GetResourceId(cellData.Icon));
			}
			if (!cellData.HasIcon && cellData.HasColor)
			{
				// cellData.Color must be a string that Color.ParseColor accepts.
				iconColorLayout.SetBackgroundColor(Color.ParseColor(cellData.Color));
			}

			// The background is set on every bind because recycled views keep the background from
			// their last use.
			if (SelectedItemPosition == position)
			{
				convertView.SetBackgroundResource(Resource.Drawable.app_list_selector_selected);
			} 
			else
			{
				convertView.SetBackgroundResource(Resource.Drawable.app_list_selector_no_highlight);
			}

			return convertView;
		}
		
	}
}
