/*
 * Binds the cells of one ClimateRowData to climate detail rows in a list, in the order of its
 * Cells values. GetView builds a row with a nested value cell on first use. On every call it fills
 * the name, the value-type icon, the edit pencil, the value text, icon or colour swatch, and a
 * background that marks SelectedItemPosition. Each row's Tag holds the position it last showed, so
 * the pencil's click raises OnEditSetPointTapped with the current position even after the row is
 * recycled.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.App;
using VELSANIA.Core.Main.Security.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Climate.Core.Model;
using VELSANIA.UI.Main;
using VELSANIA.UI;
using VELSANIA.Plugins.History.Core.Resources.Strings;
using VELSANIA.Core.Resources;

namespace VELSANIA.Plugins.Climate.UI
{
	public class ClimateDetailListAdapter : BaseAdapter 
	{
		private LayoutInflater mInflater;
		/// <summary>
		/// Every lookup reads Cells by position through its Values order, so that order defines the
		/// rows and their positions.
		/// </summary>
		private ClimateRowData mData;
		private static BaseActivity sParentActivity;

		public override int Count {
			get { return mData.Cells.Count; }
		}

		/// <summary>
		/// GetView compares this with each position to choose the highlighted background, and
		/// nothing in this class sets it, so a change shows only when the list redraws.
		/// </summary>
		public int SelectedItemPosition { get; set; }

		/// <summary>
		/// Raised with the row view, this adapter and the row's position, read from its Tag, when
		/// the row's edit button is clicked.
		/// </summary>
		public event Action<View, BaseAdapter, int> OnEditSetPointTapped;

		public ClimateDetailListAdapter (Context c, ClimateRowData data)
		{
			mInflater = LayoutInflater.From (c);
			sParentActivity = AppState.Instance.CurrentActivity;
			mData = data;
		}

		public override Java.Lang.Object GetItem (int position)
		{
			return JavaTypeConverter.ToJavaObject(mData.Cells.Values.ElementAt(position));
		}

		/// <summary>
		/// Reads the position from the Tag instead of a value captured by the click handler,
		/// because GetView rewrites the Tag each time a recycled row is bound again.
		/// </summary>
		private void NotifyEvent(View rowView, Action<View, BaseAdapter, int> evtAction)
		{
			int index = JavaTypeConverter.ToNetObject<int>(rowView.Tag);
			if (evtAction != null) {
				evtAction (rowView, this, index);
			}
		}

		/// <summary>
		/// Returns the full-list position of the previous cell whose value type is not "Actual". It
		/// returns -1 when position is -1, when the cell there is "Actual", or when it is the first
		/// such cell. Example: types [Actual, Hist, Actual, Hist] with position 3 give the
		/// historical list [1, 3] and index 1, so the result is 1.
		/// </summary>
		public int GetPrevHistoricalItemPosition (int position)
		{
			if (position == -1) {
				return -1;
			}

			var c = mData.Cells.Values.ElementAt(position);
			var historicalPrefix = mData.Cells.Values.Where(cell => cell.KeyInfoValueType != "Actual").ToList();
			var i = historicalPrefix.IndexOf(c);
			if (i == -1 || i == 0) {
				return -1;
			}

			var prev = historicalPrefix.ElementAt(i-1);
			return mData.Cells.Values.ToList().IndexOf(prev);
		}

		/// <summary>
		/// Mirrors the previous lookup. With the same types, position 1 is index 0 of [1, 3] and
		/// returns 3, while position 3 is last and returns -1.
		/// </summary>
		public int GetNextHistoricalItemPosition (int position)
		{
			if (position == -1) {
				return -1;
			}

			var c = mData.Cells.Values.ElementAt(position);
			var historicalPrefix = mData.Cells.Values.Where(cell => cell.KeyInfoValueType != "Actual").ToList();
			var i = historicalPrefix.IndexOf(c);
			if (i == -1 || i+1 >= historicalPrefix.Count) {
				return -1;
			}

			var next = historicalPrefix.ElementAt(i+1);
			return mData.Cells.Values.ToList().IndexOf(next);
		}

		public override long GetItemId (int position)
		{
			return position;
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			IKeyValuesCellData cellData = mData.Cells.Values.ElementAt(position);

			// Only a fresh row gets the value cell and the click handler. Recycled rows keep both,
			// so adding them again would stack extra cells and raise the event more than once.
			if (convertView == null) {
				convertView = mInflater.Inflate (Resource.Layout.climate_detail_row, null);
				var valueHolder = convertView.FindViewById<ViewGroup> (Resource.Id.ClimateDetailRow_Value_Cell);
				var valueCell = (LinearLayout)mInflater.Inflate (Resource.Layout.climate_detail_cell, null);
				valueHolder.AddView (valueCell);
				var btnEditSetPoint = convertView.FindViewById<ImageView> (Resource.Id.ClimateDetailRow_Btn_Edit);
				if (btnEditSetPoint != null) {
					btnEditSetPoint.Click += (sender , e) => NotifyEvent(convertView, OnEditSetPointTapped);
					btnEditSetPoint.Visibility = ViewStates.Visible;
				}
			}

			//store data in tag.position to reference the KVP at the time the row was generated
			convertView.Tag = JavaTypeConverter.ToJavaObject(position);

			//Create pencil specific to the cell
			var pencilView = convertView.FindViewById<ImageView> (Resource.Id.ClimateDetailRow_Btn_Edit);
			// The pencil shows for writable cells or cells with registrations. Without write
			// access it stays visible but takes the disabled image.
			if (!cellData.ReadOnly || cellData.HasRegistrations) {
				bool authorized = SecurityAccessController.HasWriteAccess ();
				pencilView.Visibility = ViewStates.Visible;
				if(!authorized) {
					pencilView.SetImageResource(Resource.Drawable.ic_button_editdisabled);
				}
				else{
					pencilView.SetImageResource(Resource.Drawable.ic_button_edit);
				}
			} else {
				pencilView.Visibility = ViewStates.Gone;
			}
			var txtKeyName = convertView.FindViewById<TextView> (Resource.Id.ClimateDetailRow_Name_Text);
			var iconValueType = convertView.FindViewById<ImageView> (Resource.Id.ClimateDetailRow_Img_ValueType);

			txtKeyName.Text = cellData.KeyInfoDisplayName;
			// Invisible rather than Gone keeps the icon's space in the layout for "Actual" cells.
			iconValueType.Visibility = cellData.KeyInfoValueType == "Actual" ? ViewStates.Invisible : ViewStates.Visible;

			//value cell content
			var imgCellContent = convertView.FindViewById<ImageView> (Resource.Id.ClimateDetailCell_Img_Content);
			var imgCellColor = convertView.FindViewById<ImageView> (Resource.Id.ClimateDetailCell_Img_Color);
			var txtCellContent = convertView.FindViewById<TextView> (Resource.Id.ClimateDetailCell_Txt_Content);

			//If KVP has icon data, but in the Camera cateogry, don't do anything as it'll just be blank space
			txtCellContent.Visibility = !cellData.HasIcon || (cellData.KeyInfoName == "Camera" && cellData.KeyInfoCategory == "Camera") ? ViewStates.Visible : ViewStates.Gone;
			// The icon takes precedence, and the colour swatch appears only for a cell that has a
			// colour and no icon.
			imgCellContent.Visibility = cellData.HasIcon ? ViewStates.Visible : ViewStates.Gone;
            imgCellColor.Visibility = !cellData.HasIcon && cellData.HasColor ? ViewStates.Visible : ViewStates.Gone;
			txtCellContent.Text = cellData.Text;
			if (cellData.HasIcon) {
				imgCellContent.SetImageResource (VELSANIA.UI.Resource.Drawable.GetResourceId(cellData.Icon));
			}

            if (!cellData.HasIcon && cellData.HasColor) {
                // Color.ParseColor throws on text it cannot parse, so Color must hold a valid
                // colour string whenever HasColor is set.
                imgCellColor.SetBackgroundColor(Color.ParseColor(cellData.Color));
			}

			//variable background color to show selection
			if (SelectedItemPosition == position) {
				convertView.SetBackgroundResource (Resource.Drawable.app_list_selector_selected);
			} else {
				convertView.SetBackgroundResource (Resource.Drawable.app_list_selector_no_highlight);
			}

			return convertView;
		}
	}
}
