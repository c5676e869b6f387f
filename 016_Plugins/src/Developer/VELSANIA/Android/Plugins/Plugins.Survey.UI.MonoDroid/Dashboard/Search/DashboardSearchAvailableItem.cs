/*
 * One checkbox row in a search group, bound to a single KeyInfoItem. InitView stores the owning
 * DashboardSearchFragment and the item, then copies the item's name and selected state onto the
 * row. Each check change, whether from a tap or set through code, is passed to the fragment, which
 * adds or removes the item from its selection.
 */
using System;

using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Content;

using VELSANIA.Core;
using VELSANIA.Plugins.Survey.UI;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Survey.Core.Model;

namespace VELSANIA.Plugins.Survey.UI
{
	public class DashboardSearchAvailableItem : LinearLayout
	{
		private Context mContext;
		private View mView;
		private DashboardSearchFragment mParent;

		private TextView mTextName;
		private CheckBox mCheckSelect;
		private KeyInfoItem mItem;
		private string mGroupId;

		public string Idx { get; set; }
		public KeyInfoItem Item => mItem;

		/// <summary>
		/// The attrs argument can be null; the group view builds rows through code with null attrs.
		/// </summary>
		public DashboardSearchAvailableItem (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Initialize (context);
		}

		void Initialize (Context context)
		{
			mContext = context;
			mView = LayoutInflater.From (context).Inflate (Resource.Layout.survey_search_available_card, this, true);

			mTextName = mView.FindViewById<TextView> (Resource.Id.search_available_list_row_txt_name);
			mCheckSelect = mView.FindViewById<CheckBox> (Resource.Id.search_available_list_row_chk_select);
			// Click fires only for a user tap, so code that sets Checked must call
			// CheckSelectedItem itself, as the bool overload of HandleOnItemClick does.
			mCheckSelect.Click += HandleOnItemClick;
		}

		void HandleOnItemClick (object sender, EventArgs e)
		{
			CheckSelectedItem ();
		}

		/// <summary>
		/// mParent is set only in InitView, so a tap before InitView has run would fail here.
		/// </summary>
		private void CheckSelectedItem()
        {
			if (mCheckSelect.Checked)
				mParent.AddSelectedKeyInfo(mItem);
			else
				mParent.RemoveSelectedKeyInfo(mItem);
		}

		public void InitView(DashboardSearchFragment parent, KeyInfoItem item, string groupId)
        {
			mParent = parent;
			mItem = item;
			Idx = item.Id;
			mGroupId = groupId;
			UpdateItem ();
        }

		/// <summary>
		/// Sets the box from code and then syncs the fragment, because setting Checked alone does
		/// not raise Click.
		/// </summary>
		public void HandleOnItemClick(bool isChecked)
        {
			mCheckSelect.Checked = isChecked;
			CheckSelectedItem();
		}

		private void UpdateItem()
        {
			// The box starts from the item's IsSelected value. This does not notify the fragment,
			// so a preselected item stays out of the selection until the fragment is told
			// separately.
			mCheckSelect.Visibility = ViewStates.Visible;
			if (mItem != null)
            {
				mTextName.Text = mItem.DisplayName;
				mCheckSelect.Checked = mItem.IsSelected;
			}
            else
            {
				mTextName.Text = string.Empty;
				mCheckSelect.Checked = false;
			}
		}
	}
}
