/*
 * Turns the list of PolicyLanguage entries into a headerless section of rows, each showing only
 * the language title. Row views are inflated once and recycled, and a PolicyLanguageRowHolder kept
 * in the view's Tag caches the title TextView.
 */
using System.Collections.Generic;
using Android.Widget;
using Android.Views;
using Android.Content;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.Main.Policy
{
	public class PolicyLanguageItem : ListItem<PolicyLanguage, PolicyLanguageRowHolder>
	{
		/// <summary>
		/// A null header is passed, so the section consists of language rows only.
		/// </summary>
		public PolicyLanguageItem(List<PolicyLanguage> datas)
			: base(null, datas)
		{
		}

		public override int GetHeaderViewType()
		{
			return 0;
		}

		public override int GetItemViewType(int rowIndex)
		{
			return 1;
		}

		public override View GetItemView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent)
		{
			PolicyLanguageRowHolder h;
			PolicyLanguage item = GetItem(rowIndex);

			if (convertView == null)
			{
				convertView = LayoutInflater.From(context).Inflate(Resource.Layout.policy_language_row_view, null);
				h = new PolicyLanguageRowHolder();

				h.SectionIndex = sectionIndex;
				h.RowIndex = rowIndex;
				h.TextTitle = convertView.FindViewById<TextView>(Resource.Id.PolicyLanguageRow_Txt_Title);

				convertView.Tag = h;
			}
			else
			{
				// On reuse only the indices change; the title below is rebound for the new row
				// every time.
				h = (PolicyLanguageRowHolder)convertView.Tag;
				h.SectionIndex = sectionIndex;
				h.RowIndex = rowIndex;
			}

			h.TextTitle.Text = item.Title;

			return convertView;
		}
	}
}
