using System.Collections.Generic;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Plugins.Alarm.Core.Model;
using VELSANIA.Plugins.Alarm.Core.Resources.Strings;
using VELSANIA.UI.Common.Controls.ViewPagerIndicator;
using VELSANIA.UI.Main;

namespace VELSANIA.Plugins.Alarm.UI
{
	/// <summary>
	/// The alarms of the summary list a page each, opened at the chosen one.
	/// </summary>
	public class AlarmDetailFragment : BaseFragment
	{
		#region Variables
		List<AlarmDetailView> mAlarms;
		AlarmDetailPagerAdapter mPagerAdapter;
		TextView mPrevLabel;
		TextView mCurrentPageLabel;
		TextView mNextLabel;
		int mCurrentAlarmPage;
		#endregion

		#region Constructors
		public AlarmDetailFragment(List<AlarmDetailView> alarms, int initialPage)
		{
			HasLeftMenu = false;
			HasRightMenu = false;
			HasTitle = true;
			IsContentFragment = true;

			mAlarms = alarms;
			mCurrentAlarmPage = initialPage;
		}
		#endregion

		#region Methods
		public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
		{
			View view = CreateView(inflater, viewGroup, bundle, Resource.Layout.alarm_detail_view);

			var pager = view.FindViewById<ViewPager>(Resource.Id.AlarmDetail_Pager);
			mPrevLabel = view.FindViewById<TextView>(Resource.Id.AlarmDetail_Txt_PrevAlarm);
			mPrevLabel.Text = Strings.Paging_Previous_Label;
			mCurrentPageLabel = view.FindViewById<TextView>(Resource.Id.AlarmDetail_Txt_CurrentAlarmCount);
			mNextLabel = view.FindViewById<TextView>(Resource.Id.AlarmDetail_Txt_NextAlarm);
			mNextLabel.Text = Strings.Paging_Next_Label;

			mPagerAdapter = new AlarmDetailPagerAdapter(Context, this);
			foreach (var alarm in mAlarms)
			{
				mPagerAdapter.Add(alarm);
			}
			pager.Adapter = mPagerAdapter;

			var pageChangeEvent = new OnPageChangeEventDispatcher();
			pageChangeEvent.PageSelected += HandlePageSelected;
			pager.AddOnPageChangeListener(pageChangeEvent);
			pager.SetCurrentItem(mCurrentAlarmPage, false);
			HandlePageSelected(mCurrentAlarmPage);

			TitleBarTitle = AlarmStrings.AlarmDetail_Title;
			TitleBarIcon = Resource.Drawable.ic_menu_alarm;

			return view;
		}

		private void HandlePageSelected(int position)
		{
			mCurrentAlarmPage = position;
			int total = mPagerAdapter.Count;

			mPrevLabel.Visibility = position == 0 ? ViewStates.Gone : ViewStates.Visible;
			mNextLabel.Visibility = position >= total - 1 ? ViewStates.Gone : ViewStates.Visible;
			mCurrentPageLabel.Text = string.Format(Strings.Paging_CurrentPage_Label, position + 1, total);
		}
		#endregion
	}
}
