/*
 * Shows a list of change-log records as swipeable pages in a ViewPager, each page being a detail
 * fragment served by ChangeLogDetailFragmentPagerAdapter. On resume the controller fetches the
 * record list, and HandleOnGetObjListData feeds it into the pager; page fragments then report
 * their own loading through DataLoadingChanged, which drives the progress bar and title and marks
 * loaded records read. Property setters act only when the value changes, and their UI updates are
 * skipped unless the fragment is resumed, so OnResume reapplies them all. Removing a record slides
 * the page away by fake-dragging the pager, with this fragment posted on mHandler as the IRunnable
 * for each step. All of this state goes into the saved bundle so that a recreated fragment can
 * finish an interrupted removal.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;

using VELSANIA.UI.Main.LeftMenu;
using System;
using Android.Content;
using Android.App;
using VELSANIA.Core;
using VELSANIA.Core.Resources.Strings;
using System.Linq;
using VELSANIA.Core.Main.ChangeLog.Detail;
using VELSANIA.UI.Common.Controls.ViewPagerIndicator;
using Android.Support.V4.Widget;

using Android.Graphics;
using Android.Support.V4.View;
using VELSANIA.Core.Main.ChangeLog;

using Android.Support.V4.App;


namespace VELSANIA.UI.Main.ChangeLog.Detail
{
	public class ChangeLogDetailFragment : BaseChangeLogDetailFragment,
										   IChangeLogDetailPageFragmentListener,
										   Java.Lang.IRunnable
	{
		ViewPager mPager;
		ProgressBar mProgressBar;
		TextView mPrevLabel;
		TextView mCurrentPageLabel;
		TextView mNextlabel;
		View mPagerBlocker;
		ChangeLogDetailRightMenuFragment mRightMenu;
		OnPageChangeEventDispatcher mPageChangeEvent;
		ChangeLogDetailFragmentPagerAdapter mPagerAdapter;

		const float REMOVE_ANIMATION_TIME = 300.0f; // end it animation in 300ms
		const float REMOVE_ANIMATION_REFRESH_RATE = 20.0f; // update animation every 20ms

		/// <summary>
		/// Starts true so the first resume fetches the list; it becomes false once any list result
		/// arrives, and it is saved so a recreated fragment with a restored list does not fetch
		/// again.
		/// </summary>
		bool mNeedServerRefresh = true;

		ChangeLogDetailController mController;
		int mObjectId;
		// Make it clean when changing/refreshing dataset.
		Dictionary<int, MasterChangesTable> mObjectList;

		/// <summary>
		/// -1 means no removal is pending; RemoveObjectByPage sets it, and it returns to -1 once
		/// the adapter has dropped the page.
		/// </summary>
		int mPageToRemove = -1;

		/// <summary>
		/// Removal animation state: mTotalMove is plus or minus the view width, mRemovingRemaining
		/// counts down to zero, mMovePerTime is the drag applied per tick, and mPageAfterRemove is
		/// the page selected when the drag ends.
		/// </summary>
		float mTotalMove = 0.0f; // used for animation
		float mRemovingRemaining = 0.0f;
		float mMovePerTime = 0.0f;
		int mPageAfterRemove = -1;

		/// <summary>
		/// Scroll position of the current page's list, reported through PageScrollPositionChanged
		/// and reapplied to each newly selected page in HandlePageSelected.
		/// </summary>
		int mListTop = 0;
		int mListIndex = 0;

		/// <summary>
		/// Cached from the current page's record in OnRightMenuShowing and used when
		/// GetRightMenuFragment first builds the right menu.
		/// </summary>
		string mPluginType = null;
		ChangesStatus mChangeStatus = ChangesStatus.Properties;

		/// <summary>
		/// Posts the removal animation steps and also serves as the lock shared by
		/// RemoveObjectByPage, OnResume and Run, so the animation fields never change from two
		/// places at once.
		/// </summary>
		Handler mHandler = new Handler();

		#region == Ui Variables ==
		bool mIsLoading = false;
		bool mIsLoaded = false;
		int mCurrentPage = -1;
		string mPagerTitle;
		bool mIsPageRemoving = false;
		#endregion

		#region == Properties ==
		public int ObjectId {
			get { return mObjectId; }
			set {
				if (mObjectId != value) {
					mObjectId = value;
					UpdateUiObjectId();
				}
			}
		}

		public bool IsLoading {
			get { return mIsLoading; }
			set {
				if (mIsLoading != value) {
					mIsLoading = value;
					UpdateUiIsLoading();
				}
			}
		}

		public bool IsLoaded {
			get { return mIsLoaded; }
			set {
				if (mIsLoaded != value) {
					mIsLoaded = value;
				}
			}
		}

		/// <summary>
		/// Changing the page also syncs ObjectId with the record at that index in dictionary
		/// enumeration order; an index past the end, e.g. 5 with 3 records, leaves ObjectId as it
		/// was.
		/// </summary>
		int CurrentPage {
			get { return mCurrentPage; }
			set {
				if (mCurrentPage != value) {
					mCurrentPage = value;

					// Update ObjectId
					if (ObjectList != null && ObjectList.Count > CurrentPage) {
						var pair = ObjectList.ElementAt(CurrentPage);
						ObjectId = pair.Value.Id == null ? -1 : pair.Value.Id.Value;
					}

					UpdateUiCurrentPage();
				}
			}
		}

		public string PagerTitle {
			get { return mPagerTitle; }
			set
			{
				if (mPagerTitle != value)
				{
					mPagerTitle = value;
					UpdateUiPagerTitle();
				}
			}
		}

		bool IsPageRemoving {
			get { return mIsPageRemoving; }
			set
			{
				if (mIsPageRemoving != value)
				{
					mIsPageRemoving = value;
					UpdateUiIsPageRemoving();
				}
			}
		}

		/// <summary>
		/// Only assigning a different non-null dictionary reaches the adapter; removing entries
		/// from the same instance does not, so RemoveObject also removes the page from the adapter
		/// itself.
		/// </summary>
		Dictionary<int, MasterChangesTable> ObjectList
		{
			get { return mObjectList; }
			set
			{
				if (mObjectList != value)
				{
					mObjectList = value;

					if (ObjectList != null)
					{
						UpdateUiPagerAdapterDatas(ObjectList.Values); 
					}
				}
			}
		}

		/// <summary>
		/// Handle returned by SaveManagedObject, used to get the dictionary back in OnCreate and
		/// released in OnDestroy.
		/// </summary>
		int ObjectListSavedId { get; set; }
		#endregion

		#region == Ui Updates ==
		protected virtual void UpdateUiObjectId()
		{
			RunOnUiThread(() =>
			{
				if (IsResumed && IsLoaded && mRightMenu != null)
				{
				}
			}, "");
		}

		protected void UpdateUiIsLoading()
		{
			RunOnUiThread(() =>
			{
				// Skipped while not resumed because OnResume calls every UI update again.
				if (IsResumed)
				{
					if (IsLoading)
					{
						mProgressBar.Visibility = ViewStates.Visible;

						//////////////////////////////////////////////////////////////////////////
						// Don't let this be interupted. Block the pager until
						// the current pager is loaded
						//////////////////////////////////////////////////////////////////////////
						mPager.Enabled = false;
					}
					else
					{
						mProgressBar.Visibility = ViewStates.Gone;
						mPager.Enabled = true;
					}
				}
			}, "");
		}

		protected void UpdateUiCurrentPage()
		{
			RunOnUiThread(() =>
			{
				// The adapter learns the current page only after the list has been loaded.
				if (IsLoaded && IsResumed)
				{
					mPagerAdapter.CurrentPage = mCurrentPage;
				}

				if (IsResumed)
				{
					// Hides the prev and next labels at the ends; with 4 pages, page 0 hides prev
					// and page 3 hides next.
					mPrevLabel.Visibility = (CurrentPage <= 0) ? ViewStates.Gone : ViewStates.Visible;
					mNextlabel.Visibility = (CurrentPage >= mPagerAdapter.Count - 1) ? ViewStates.Gone : ViewStates.Visible;

					// Moving the pager is skipped when it already shows this page.
					if (mPager.CurrentItem != CurrentPage) mPager.SetCurrentItem(CurrentPage, false);
				}
			}, "");
		}

		protected void UpdateUiPagerTitle()
		{
			RunOnUiThread(() =>
			{
				if (IsResumed)
				{
					mCurrentPageLabel.Text = PagerTitle;
				}
			}, "");
		}

		protected void UpdateUiIsPageRemoving()
		{
			RunOnUiThread(() =>
			{
				if (IsResumed)
				{
					// The clickable blocker covers the pager during the removal animation, and the
					// right menu is disabled so no edit or remove can start meanwhile.
					mPagerBlocker.Visibility = IsPageRemoving ? ViewStates.Visible : ViewStates.Gone;
					mRightMenu.IsEnabled = !IsPageRemoving;
				}
			}, "");
		}

		private void UpdateUiPagerAdapterDatas(IEnumerable<MasterChangesTable> datas)
		{
			RunOnUiThread(() =>
			{
				if (mPagerAdapter != null)
				{
					// The values are copied into a list when this runs on the UI thread, not when
					// it is queued.
					mPagerAdapter.PagesData = datas.ToList();
				}
			}, "");
		}
		#endregion

		#region == Lifecycle Methods ==
		/////////////////////////////////////////////////////////////////////////////
		// New instance call
		/////////////////////////////////////////////////////////////////////////////
		public static ChangeLogDetailFragment NewInstance(int objectId)
		{
			var fragment = new ChangeLogDetailFragment();
			// This id is what LoadObjDetailData sends to the controller to fetch the list around
			// that record.
			fragment.ObjectId = objectId;
			fragment.FragmentManagerTag = FRAGMENT_TAG;
			return fragment;
		}

		public ChangeLogDetailFragment()
		{
			RetainInstance = false;
			HasLeftMenu = false;
			HasRightMenu = true;
			HasTitle = true;
			IsContentFragment = true;
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			// The dictionary itself is not written into the bundle: SaveManagedObject keeps it and
			// returns an id that is passed back in on later saves. The animation fields are saved
			// too, so a removal cut short can be completed in OnResume.
			base.OnSaveInstanceState(outState);

			// Save State
			outState.PutInt("ObjectId", ObjectId);
			outState.PutBoolean("IsLoading", IsLoading);
			outState.PutBoolean("IsLoaded", IsLoaded);
			outState.PutInt("CurrentPage", CurrentPage);
			outState.PutString("PagerTitle", PagerTitle);
			outState.PutBoolean("IsPageRemoving", IsPageRemoving);

			outState.PutInt("ListIndex", mListIndex);
			outState.PutInt("ListTop", mListTop);

			ObjectListSavedId = this.SaveManagedObject(outState, ObjectList, ObjectListSavedId);
			outState.PutInt("ObjectListSavedId", ObjectListSavedId);
		
			outState.PutBoolean("NeedServerRefresh", mNeedServerRefresh);

			outState.PutInt("PageToRemove", mPageToRemove);
			outState.PutFloat("TotalMove", mTotalMove);
			outState.PutFloat("RemovingRemaining", mRemovingRemaining);
			outState.PutFloat("MovePerTime", mMovePerTime);
			outState.PutInt("PageAfterRemove", mPageAfterRemove);

			outState.PutString("mPluginType", mPluginType);
			outState.PutInt("mChangeStatus", (int)mChangeStatus);
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// The controller, an empty dictionary and the adapter are created before restoring, so
			// the property setters used below find the adapter in place.
			mController = new ChangeLogDetailController();
			mObjectList = new Dictionary<int, MasterChangesTable>();
			mPagerAdapter = new ChangeLogDetailFragmentPagerAdapter(this);

			// Check if there's any room for restore
			if (savedInstanceState != null)
			{
				ObjectId = savedInstanceState.GetInt("ObjectId");
				IsLoading = savedInstanceState.GetBoolean("IsLoading");
				IsLoaded = savedInstanceState.GetBoolean("IsLoaded");
				// CurrentPage is restored before ObjectList, so its ObjectId sync sees the empty
				// dictionary; ObjectId is restored on its own just above.
				CurrentPage = savedInstanceState.GetInt("CurrentPage");
				PagerTitle = savedInstanceState.GetString("PagerTitle");
				IsPageRemoving = savedInstanceState.GetBoolean("IsPageRemoving");

				mListIndex = savedInstanceState.GetInt("ListIndex");
				mListTop = savedInstanceState.GetInt("ListTop");

				ObjectListSavedId = savedInstanceState.GetInt("ObjectListSavedId");
				ObjectList = (Dictionary<int, MasterChangesTable>)this.RestoreManagedData(savedInstanceState, ObjectListSavedId);

				mNeedServerRefresh = savedInstanceState.GetBoolean("NeedServerRefresh");

				mPageToRemove = savedInstanceState.GetInt("PageToRemove");
				mTotalMove = savedInstanceState.GetFloat("TotalMove");
				mRemovingRemaining = savedInstanceState.GetFloat("RemovingRemaining");	
				mMovePerTime = savedInstanceState.GetFloat("MovePerTime");
				mPageAfterRemove  = savedInstanceState.GetInt("PageAfterRemove");

				mPluginType = savedInstanceState.GetString("mPluginType");
				mChangeStatus = (ChangesStatus)savedInstanceState.GetInt("mChangeStatus");
			}
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			// Releases the saved dictionary held under ObjectListSavedId.
			FragmentsManagedDataManager.UnregisterUsage(ObjectListSavedId);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
		{
			var view = CreateView(inflater, viewGroup, bundle, Resource.Layout.change_log_detail_view);

			mProgressBar = view.FindViewById<ProgressBar>(Resource.Id.ChangeLogDetail_ProgressBar);
			mPager = view.FindViewById<ViewPager>(Resource.Id.ChangeLogDetail_Pager);

			mPrevLabel = view.FindViewById<TextView>(Resource.Id.ChangeLogDetail_Txt_PrevObj);
			mPrevLabel.Text = Strings.Paging_Previous_Label;

			mCurrentPageLabel = view.FindViewById<TextView>(Resource.Id.ChangeLogDetail_Txt_CurrentObjCount);

			mNextlabel = view.FindViewById<TextView>(Resource.Id.ChangeLogDetail_Txt_NextObj);
			mNextlabel.Text = Strings.Paging_Next_Label;

			mPagerBlocker = view.FindViewById<View>(Resource.Id.ChangeLogDetail_PagerBlocker);
			mPagerBlocker.Clickable = true;
			mPagerBlocker.Visibility = ViewStates.Gone;

			mPager.SetCurrentItem(CurrentPage, false);
			mPager.Adapter = mPagerAdapter;

			// Page events go through a dispatcher so that HandlePageSelected can be detached
			// during a removal animation and attached again afterwards.
			mPageChangeEvent = new OnPageChangeEventDispatcher();
			mPageChangeEvent.PageScrollStateChanged += HandlePageScrollStateChanged;
			mPageChangeEvent.PageSelected += HandlePageSelected;
			mPager.AddOnPageChangeListener(mPageChangeEvent);

			InitializeTitleBar();

			return view;
		}

		public override void OnDestroyView()
		{
			// Mirrors the subscriptions made in OnCreateView so a recreated view does not
			// subscribe twice.
			mPageChangeEvent.PageScrollStateChanged -= HandlePageScrollStateChanged;
			mPageChangeEvent.PageSelected -= HandlePageSelected;
			mPager.RemoveOnPageChangeListener(mPageChangeEvent);

			base.OnDestroyView();
		}

		public override void OnResume()
		{
			base.OnResume();

			UpdateUiObjectId();
			UpdateUiIsLoading();
			UpdateUiCurrentPage();
			UpdateUiPagerTitle();
			UpdateUiIsPageRemoving();

			lock(mHandler)
			{
				// A removal still flagged here was cut short because Run stops scheduling steps
				// while paused, so the page is removed at once without animation.
				if(IsPageRemoving)
				{
					mPagerAdapter.Remove(mPageToRemove);
					bool wasFakeDragging = mPager.IsFakeDragging;
					if (wasFakeDragging) mPager.EndFakeDrag();
					mPager.SetCurrentItem(mPageAfterRemove, false);
					mPagerAdapter.CurrentPage = mPageAfterRemove;
					HandlePageSelected(mPageAfterRemove);
					// The PageSelected handler was detached only while a fake drag ran; after
					// recreation the view subscribed afresh, so it is added again only when a drag
					// was actually in progress, avoiding a double subscription.
					if (wasFakeDragging) mPageChangeEvent.PageSelected += HandlePageSelected;

					mPageAfterRemove = -1;
					mPageToRemove = -1;
					IsPageRemoving = false;
				}
			}

			// Controller events are received only while resumed: OnPause cancels pending requests
			// and unsubscribes.
			mController.OnLoading += HandleOnLoading;
			mController.OnGetObjListData += HandleOnGetObjListData;
			mController.OnDataRemoved += HandleOnDataRemoved;

			LoadObjDetailData();
		}

		public override void OnPause()
		{
			base.OnPause();

			mController.CancelRequests();
			mController.OnLoading -= HandleOnLoading;
			mController.OnGetObjListData -= HandleOnGetObjListData;
			mController.OnDataRemoved -= HandleOnDataRemoved;
		}
		#endregion

        private void HandleCurrentPageDataLoading(BaseChangeLogDetailPageFragment fragment)
		{
			// Loading changes from pages other than the current one are ignored.
			if (fragment.IsCurrentPage)
			{
				if (fragment.IsLoading)
				{
					HandlePagerCurrentPageDataLoading(fragment);
				}
				else
				{
					HandlePagerCurrentPageDataLoaded(fragment);
				}
			}
		}

		private void HandlePagerCurrentPageDataLoading(BaseChangeLogDetailPageFragment fragment)
		{
			IsLoading = true;

			// Only set title when the loading came from quick prev/next click
			if (mPager.CurrentItem != CurrentPage)
			{
				TitleBarTitle = Strings.ChangeLogDetail_Title_Loading;
			}
		}

		private void HandlePagerCurrentPageDataLoaded(BaseChangeLogDetailPageFragment fragment)
		{
			IsLoading = false;

			TitleBarTitle = string.Format(Strings.ChangeLogDetail_Title, fragment.ObjectId);

			// Already have personal list
			if (fragment.Obj != null && fragment.Position >= 0 && fragment.Position < mObjectList.Count)
			{
				var key = mObjectList.ElementAt(fragment.Position).Key;
				mObjectList[key] = fragment.Obj;
				ObjectId = mObjectList[key].Id == null ? -1 : mObjectList[key].Id.Value;
			}

			///////////////////////////////////////////////////////////////////////////
			// As we've loaded the change-log and show it to the user,
			// it needs to be marked as read so it will remove the "new" icon
			///////////////////////////////////////////////////////////////////////////
			var changeObj = fragment.Obj;
			if (changeObj != null && !changeObj.IsRead)
			{
				CoreManager.Instance.ChangesManager.SetDataIsRead(changeObj.Id.Value, true);
			}
		}

		private void HandleOnLoading(object sender)
        {
            IsLoading = true;
		}

		private void HandleOnGetObjListData(object sender, ChangeLogDetailObjListEventArgs e)
		{
			// The pager is built even when the request failed, and the error alert is shown
			// afterwards.
			CreatePager(e);
			IsLoaded = true;
			mNeedServerRefresh = false;

			if (!e.IsSuccess)
            {
				RunOnUiThread(() =>
				{
					if (ParentActivity != null)
					{
						CommonErrorHelper errorHelper = new CommonErrorHelper();
						string title = errorHelper.GetErrorTitle(e.ErrData, String.Empty);
						string message = errorHelper.GetErrorMessage(e.ErrData, Strings.Error_GetData);
						string okbutton = Strings.App_Dialog_Ok;

						ParentActivity.CreateAndShowAlert(title, message, okbutton, null, null, null, null, null);
					}
				}, "");
			}

			IsLoading = false;
		}

		private void HandlePageSelected(int position)
		{
			CurrentPage = position;
			UpdatePagerTitle();

			//This will scroll list to last 
			BaseChangeLogDetailPageFragment detailFrag = mPagerAdapter.GetItem(CurrentPage) as BaseChangeLogDetailPageFragment;
			detailFrag.SetPageScrollPosition(mListTop, mListIndex);

		}

		private void HandlePageScrollStateChanged(int state)
		{
			// The adapter may update only while the pager is idle; RemoveObjectByPage animates
			// only in that state.
			switch(state)
			{
				case ViewPager.ScrollStateIdle:
					mPagerAdapter.CanUpdate = true;
					break;
				case ViewPager.ScrollStateDragging:
					mPagerAdapter.CanUpdate = false;
					break;
				case ViewPager.ScrollStateSettling:
					mPagerAdapter.CanUpdate = false;
					break;
			}
		}

		private void HandleOnDataRemoved(object obj, int objId)
		{
			RemoveObject(objId);

			// Should not be "loading" anymore
			IsLoading = false;
		}

		protected override void HandleChangeLogEditClicked()
		{
			// The record is taken by dictionary position, matching the pager page order.
			var changeObj = ObjectList.ElementAt(CurrentPage).Value;

			if (changeObj != null)
			{
				// StartEditing returning false means the record cannot be edited, which shows an
				// error instead of the edit screen.
				bool canEdit = CoreManager.Instance.ChangesManager.StartEditing(changeObj.Id.Value);
				if (!canEdit)
				{
					// Error
					if (ParentActivity != null)
					{
						ParentActivity.CreateAndShowAlert(
							Strings.App_Dialog_Error_Title,
							Strings.ChangeLogDetail_Error_EditInvalidState,
							Strings.App_Dialog_Ok, null, null, null, null, null
						);
						

					}
				}
				else
				{
					var detailPage = mPagerAdapter.GetItem(CurrentPage) as IChangeLogDetailPage;
					if (detailPage != null)
					{
						detailPage.ShowEditScreen();
					}
				}
			}
		}

		private void HandleChangeLogRemoveClicked()
		{
			// Pending changes get a stronger confirmation message, checked only once the list is
			// loaded.
			string confirmRemoveMessage = Strings.App_Dialog_AreYouSure;

			if (IsLoaded)
            {
				var detailFrag = (BaseChangeLogDetailPageFragment)mPagerAdapter.GetItem(CurrentPage);

				//check if status is 'pending'
				if (detailFrag.Obj.Status == (int)ChangesStatus.Pending)
                {
					confirmRemoveMessage = Strings.ChangeLogDetail_RemovePendingChangesConfirmation_Message;
				}
            }
        
			if (ParentActivity != null)
			{
				// Yes asks the controller to remove ObjectId and shows loading; either answer pops
				// the back stack.
				EventHandler<DialogClickEventArgs> yesHander = (sender, e) =>
				{
					IsLoading = true;
					mController.Remove(ObjectId);
					PopBackStack();
				};

				EventHandler<DialogClickEventArgs> noHander = (sender, e) =>
				{
					PopBackStack();
				};

				ParentActivity.CreateAndShowAlert(Strings.App_Dialog_Confirmation, confirmRemoveMessage,
												  Strings.App_Dialog_Yes, yesHander,
												  Strings.App_Dialog_No, noHander, null, null);
			}
		}


		public void DataLoadingChanged(BaseChangeLogDetailPageFragment fragment)
		{
			// Called by page fragments as their loading state changes.
			HandleCurrentPageDataLoading(fragment);
		}

		public void PageScrollPositionChanged(int listTop, int listIndex)
		{
			mListTop = listTop;
			mListIndex = listIndex;
		}

		public override Android.Support.V4.App.Fragment GetLeftMenuFragment()
		{
			return new LeftMenuFragment(PluginsHost);
		}

		public override Android.Support.V4.App.Fragment GetRightMenuFragment()
		{
			// The right menu is built once and reused; its items start from the cached plugin type
			// and status and are refreshed in OnRightMenuShowing.
			if (mRightMenu == null)
			{
				mRightMenu = new ChangeLogDetailRightMenuFragment();
				mRightMenu.ChangeLogEditClicked += HandleChangeLogEditClicked;
				mRightMenu.ChangeLogRemoveClicked += HandleChangeLogRemoveClicked;

				mRightMenu.UpdateRightMenuItems(mPluginType, mChangeStatus, false);
			}
			return mRightMenu;
		}

		protected override void OnRightMenuShowing(Android.Support.V4.App.Fragment rightmenu)
		{
			var fragment = (BaseChangeLogDetailPageFragment)mPagerAdapter.GetItem(CurrentPage);
            

			// The cached plugin type and status are updated only from a loaded page that has a
			// record.
			if (fragment.IsLoaded && fragment.Obj != null)
			{
				mPluginType = fragment.Obj.PluginType;
				mChangeStatus = (ChangesStatus)fragment.Obj.Status;

				var detailRightMenu = (ChangeLogDetailRightMenuFragment)rightmenu;
				detailRightMenu.UpdateRightMenuItems(mPluginType, mChangeStatus, true);
			}

            base.OnRightMenuShowing(rightmenu);
		}

		#region == Helper Methods ==
		private void InitializeTitleBar()
		{
			TitleBarIcon = Resource.Drawable.ic_menu_main_change_log;

			// Before the adapter has a current page the title shows the loading text.
			if (mPagerAdapter != null && mPagerAdapter.CurrentPage >= 0)
			{
				var currentFragment = mPagerAdapter.GetItem(mPagerAdapter.CurrentPage);
				TitleBarTitle = string.Format(Strings.ChangeLogDetail_Title,
											  ((BaseChangeLogDetailPageFragment)currentFragment).ObjectId);
			}
			else
			{
				TitleBarTitle = string.Format(Strings.ChangeLogDetail_Title_Loading);
			}
		}

		private void LoadObjDetailData()
		{
			// After the first list result, later resumes keep the data they have and fetch
			// nothing.
			if (mNeedServerRefresh)
            {
				IsLoaded = false;
				// No data, must be coming from add
				mController.GetObjList(ObjectId);
			}
		}

		private void CreatePager(ChangeLogDetailObjListEventArgs e)
		{
			// Assigned off the UI thread block so the adapter gets its pages queued before the
			// page selection below.
			ObjectList = e.ObjList;
			RunOnUiThread(()=>{
				CurrentPage = e.CurrentPageIndex;
				UpdatePagerTitle();
				// Once loaded, ObjectId is taken from the page fragment at the selected index.
				if (IsLoaded)
				{
					var detailsPage = mPagerAdapter.GetItem(CurrentPage) as IChangeLogDetailPage;
					ObjectId = detailsPage.ObjectId;
				}
				mPager.SetCurrentItem(CurrentPage, false);
			}, "");
		}

		private void UpdatePagerTitle()
		{
			if (IsAdded)
			{
				// Formats a one-based page position with the total; CurrentPage 2 of 5 pages
				// passes 3 and 5 to the format.
				if (IsLoaded)
				{
					PagerTitle = string.Format(Strings.Paging_CurrentPage_Label, CurrentPage + 1,
											   mPagerAdapter.Count);
				}
				else
				{
					PagerTitle = Strings.Paging_CurrentPage_Loading;
				}
			}
		}

		/// <summary>
		/// Finds the page index by counting dictionary entries before the matching key; keys 10,
		/// 20, 30 and id 20 give page 1. Nothing happens if the id is not in the list.
		/// </summary>
		void RemoveObject(int objId)
		{
			bool found = false;
			int page = 0;
			if (ObjectList != null)
			{
				foreach (var pair in ObjectList)
				{
					if (pair.Key == objId)
					{
						found = true;
						break;
					}
					++page;
				}
			}

			if (found)
			{
				// The entry leaves the dictionary before the page leaves the pager, and ObjectId
				// is then re-synced to whatever now sits at CurrentPage.
				ObjectList.Remove(objId);
				if (ObjectList != null && ObjectList.Count > CurrentPage)
				{
					var current = ObjectList.ElementAt(CurrentPage).Value;
					ObjectId = current.Id == null ? -1 : current.Id.Value;
				}

				RemoveObjectByPage(page);
			}
		}

		void RemoveObjectByPage(int page)
		{
			if (page >= 0 && page < mPagerAdapter.Count)
			{
				RunOnUiThread(() =>
				{
					// Removing the only page closes this screen instead of leaving an empty pager.
					if (mPagerAdapter.Count == 1)
					{
						// Just remove current activity
						PopBackStack();
					}
					else
					{
						lock(mHandler)
						{
							mPageToRemove = page;

							//////////////////////////////////////////////////////////////////////////
							// Have a smooth animation
							//////////////////////////////////////////////////////////////////////////
							if(IsResumed && CurrentPage == mPageToRemove && mPagerAdapter.CanUpdate && mPager.BeginFakeDrag())
							{
								IsPageRemoving = true;
								// Detached so selection events fired during the fake drag do not
								// move CurrentPage; Run reattaches it when the drag ends.
								mPageChangeEvent.PageSelected -= HandlePageSelected;
								if (mPagerAdapter.CurrentPage == mPagerAdapter.Count - 1)
								{
									mTotalMove = View.Width;	// Current page is last, go back from the left
									mPageAfterRemove = mPageToRemove - 1;
								}
								else
								{
									// A negative drag pulls the next page in, which then takes the
									// removed page's index.
									mTotalMove = -View.Width;
									mPageAfterRemove = mPageToRemove;
								}

								mRemovingRemaining = mTotalMove;
								// Splits the drag into equal steps: a 1080 px wide view gives
								// -1080 * 20 / 300 = -72 px per step, 15 steps spaced 20 ms apart.
								mMovePerTime = mRemovingRemaining * REMOVE_ANIMATION_REFRESH_RATE / REMOVE_ANIMATION_TIME;
								global::Common.Util.D.LogD("RemoveSow - Pager current item: {0}, Remaining: {1}, Move: {2}", mPagerAdapter.CurrentPage, mRemovingRemaining, mMovePerTime);

								// Update to animation position and remove page after drag-end
								global::Common.Util.D.LogW("Begin fake move. Remaining: {0}, {1}", mRemovingRemaining, mMovePerTime);
								mHandler.Post(this);
							}
							else
							{
								mPagerAdapter.Remove(mPageToRemove);
								mPageToRemove = -1;
							}
						} // lock
					} // else
				}, "");
			}
		}

		#endregion

        #region FakeDragRunnable
        /// <summary>
        /// Applies one animation step under the lock, then either schedules the next step or
        /// finishes the removal.
        /// </summary>
        public void Run()
		{
			lock(mHandler)
			{
				if(IsPageRemoving && mRemovingRemaining != 0)
				{
					// Clamps the final step to what is left so the drag never overshoots; 40
					// remaining with a step of 72 moves 40 and leaves 0.
					if(Math.Abs(mMovePerTime) > Math.Abs(mRemovingRemaining))
					{
						mMovePerTime = mRemovingRemaining;
						mRemovingRemaining = 0;
						global::Common.Util.D.LogD("LAST Fake move {0}: Remain: {1}", mMovePerTime, mRemovingRemaining);
					}
					else
					{
						mRemovingRemaining -= mMovePerTime;
						global::Common.Util.D.LogD("Fake move {0}: Remain: {1}", mMovePerTime, mRemovingRemaining);
					}
					mPager.FakeDragBy(mMovePerTime);

					if (mRemovingRemaining != 0)
					{
						// While paused no further step is scheduled; OnResume completes the
						// removal instead.
						if (IsResumed)
						{
							// Schedule next move
							mHandler.PostDelayed(this, (long)REMOVE_ANIMATION_REFRESH_RATE);
							global::Common.Util.D.LogD("Post Fake move again {0}: Remain: {1}", mMovePerTime, mRemovingRemaining);
						}
						else
						{
							global::Common.Util.D.LogD("Post Fake move STOPPED due to fragment paused {0}: Remain: {1}", mMovePerTime, mRemovingRemaining);
						}
					}
					else
					{
						// End drag
						global::Common.Util.D.LogD("Ending Fake move {0}: Remain: {1}", mMovePerTime, mRemovingRemaining);
						// At the end the page is removed, the drag ended, the target page selected
						// and reported through HandlePageSelected, and the animation state
						// cleared.
						mPagerAdapter.Remove(mPageToRemove);
						mPager.EndFakeDrag();
						mPager.SetCurrentItem(mPageAfterRemove, false);
						mPagerAdapter.CurrentPage = mPageAfterRemove;
						HandlePageSelected(mPageAfterRemove);
						mPageChangeEvent.PageSelected += HandlePageSelected;

						mPageAfterRemove = -1;
						mPageToRemove = -1;
						IsPageRemoving = false;
					}
				}
				else
				{
					global::Common.Util.D.LogD("Animation error, should not run here.");
				}
			} // lock
		}
        #endregion
    }
}
