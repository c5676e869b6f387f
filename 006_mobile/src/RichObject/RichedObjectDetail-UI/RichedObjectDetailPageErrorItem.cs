using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using VELSANIA.Core.Error;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.RichObject.Detail
{
	/// <summary>
	/// Riched object detail page error item.
	/// </summary>
	public abstract class RichedObjectDetailPageErrorItem : ListItem<ErrorExtraData, RichedObjectDetailPageErrorRowHolder>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MOB.UI.RichObject.Detail.RichedObjectDetailPageErrorItem"/> class.
		/// </summary>
		/// <param name="header">Header.</param>
		/// <param name="data">Data.</param>
		public RichedObjectDetailPageErrorItem (string header, List<ErrorExtraData> data) : base (header, data)
		{
		}

		/// <summary>
		/// Gets the item view creating and update the Holder object
		/// </summary>
		/// <returns>The item view.</returns>
		/// <param name="context">Context.</param>
		/// <param name="position">Position.</param>
		/// <param name="sectionIndex">Section index.</param>
		/// <param name="rowIndex">Row index.</param>
		/// <param name="convertView">Convert view.</param>
		/// <param name="parent">Parent.</param>
		public override View GetItemView (Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent)
		{
			// This follows the view holder pattern: the child views are looked up once per
			// inflated row and then cached in the Tag.
			RichedObjectDetailPageErrorRowHolder viewHolder;
			var data = GetItem (rowIndex);
			if (convertView == null) {
				// With a null parent, the layout parameters on the row's root element are not
				// applied by the inflater.
				convertView = LayoutInflater.From (context).Inflate (Resource.Layout.riched_object_detail_error_list_row, null);

				viewHolder = new RichedObjectDetailPageErrorRowHolder ();
				viewHolder.Position = position;
				viewHolder.SectionIndex = sectionIndex;
				viewHolder.RowIndex = rowIndex;
				viewHolder.TextTitle = convertView.FindViewById<TextView> (Resource.Id.RichedObjErrorRow_Txt);
				convertView.Tag = viewHolder;

			} else {
				// A recycled view may have shown another row, so its indices are refreshed; only
				// the text is rebound below.
				viewHolder = (RichedObjectDetailPageErrorRowHolder)convertView.Tag;
				viewHolder.Position = position;
				viewHolder.SectionIndex = sectionIndex;
				viewHolder.RowIndex = rowIndex;
			}

			// rowIndex is zero-based but is shown one-based, so row 0 is displayed with the number
			// 1, followed by that entry's message.
			viewHolder.TextTitle.Text = string.Format (VELSANIA.Core.Resources.Strings.Strings.RichedObjectDetail_ListErr_Message, rowIndex + 1, data.Message);

			return convertView;
		}
	}
}
