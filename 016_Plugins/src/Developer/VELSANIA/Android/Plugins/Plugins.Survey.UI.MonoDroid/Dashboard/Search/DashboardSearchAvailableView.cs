/*
 * A collapsible group of search rows under one header. InitView stores the fragment, items and
 * group id, hides the list and builds one DashboardSearchAvailableItem per item that qualifies.
 * Tapping the header shows or hides the list and flips the arrow icon. The fragment can later
 * check or uncheck a row by display name through SetItemChecked, which goes through the row so the
 * fragment's selection stays in step.
 */
using System;
using System.Collections.Generic;

using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Content;

using VELSANIA.Core;
using VELSANIA.Plugins.Survey.UI;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using System.Linq;
using VELSANIA.Plugins.Survey.Core.Model;

namespace VELSANIA.Plugins.Survey.UI
{
	public class DashboardSearchAvailableView : LinearLayout
	{
		private Context mContext;
		private View mView;
		private DashboardSearchFragment mParent;

		private LinearLayout mAvailableListPanel;
		private LinearLayout mAvailableListLayout;
		private TextView mHeaderText;
		private List<KeyInfoItem> mItems;
		private string mGroupId;
		private List<DashboardSearchAvailableItem> mItemViews;
		/// <summary>
		/// Starts false, which matches the list being set to Gone in InitView.
		/// </summary>
		private bool mIsExpand = false;
		public List<KeyInfoItem> Items => mItems;
        public DashboardSearchAvailableView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize (context);
		}

		void Initialize (Context context)
		{
			mContext = context;
			mView = LayoutInflater.From (context).Inflate (Resource.Layout.survey_search_available_view, this, true);

			mHeaderText = mView.FindViewById<TextView> (Resource.Id.search_available_header_text);
			mAvailableListLayout = mView.FindViewById<LinearLayout> (Resource.Id.search_available_list_layout);
			mAvailableListPanel = mView.FindViewById<LinearLayout> (Resource.Id.search_available_list_panel);
		}

		public  void InitView(DashboardSearchFragment parent, string displayHeader, List<KeyInfoItem> items, string groupId)
        {
			mParent = parent;
			mItems = items;
			mGroupId = groupId;
			mHeaderText.Text = displayHeader;
			// The row list is created only once, so rows from an earlier InitView call are kept.
			if (mItemViews == null)
				mItemViews = new List<DashboardSearchAvailableItem>();

			mHeaderText.Click+= HandleOnHeaderClick;
			mAvailableListLayout.Visibility = ViewStates.Gone;
			CreateItems ();
        }

		/// <summary>
		/// Each tap flips the state. From collapsed, the list becomes Visible, mIsExpand becomes
		/// true and the up arrow is shown. The next tap hides the list and shows the down arrow.
		/// </summary>
		void HandleOnHeaderClick (object sender, EventArgs e)
		{
			mParent.RunOnUiThread (()=>
            {
				mAvailableListLayout.Visibility = mIsExpand? ViewStates.Gone : ViewStates.Visible;
				mIsExpand = !mIsExpand;

                if (mIsExpand)
                    mHeaderText.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Android.Resource.Drawable.ArrowUpFloat, 0);
                else
                    mHeaderText.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Android.Resource.Drawable.ArrowDownFloat, 0);
            }, "");
        }

		/// <summary>
		/// Rows are matched to stored survey detail records by both group id and display name. Only
		/// the first match is used.
		/// </summary>
		void CreateItems()
		{
			if(mItems != null)
            {
				var surveyItems = CoreManager.Instance.ServerDb.DbAccess.GetView<DashboardSurveyDetailView>();

				foreach (KeyInfoItem item in mItems)
				{
					var surveyItem = surveyItems.FirstOrDefault(x => x.KeyCategoryGroup == mGroupId && x.DisplayName == item.DisplayName);

					// && binds tighter than ||, so a row is built when the item is unselected, or
					// when it is selected and has a matching survey record. A selected item with
					// no match gets no row at all.
					if (item.IsSelected == false || item.IsSelected == true && surveyItem != null)
					{
						var survey = new DashboardSearchAvailableItem(base.Context, null);
						mAvailableListLayout.AddView(survey);
						mItemViews.Add(survey);
						survey.InitView(mParent, item, mGroupId);

						// Only a selected item with a match is reported to the fragment, so it
						// appears in the selected area as well as being checked here.
						if (surveyItem != null && item.IsSelected == true)
						{
							mParent.UpdateSelectedKeyInfoUI(item);
						}
					}
				}
			}
		}

		/// <summary>
		/// Finds the first row whose display name equals keySearch. If no row matches, nothing
		/// happens.
		/// </summary>
		public void SetItemChecked(string keySearch, bool isChecked)
        {
			DashboardSearchAvailableItem item = mItemViews.FirstOrDefault(x => x.Item.DisplayName == keySearch);
			if (item != null)
				item.HandleOnItemClick(isChecked);
		}
    }
}
