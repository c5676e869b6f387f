/*
 * A ViewPager page that shows one change record as a ListView fed by a BaseListAdapter. Its state
 * lives in properties whose setters call an empty virtual UpdateUi hook only when the value
 * actually changes, and subclasses override these hooks to redraw. Android lifecycle methods tie
 * the parts together: OnAttach creates the adapter, OnCreateView binds it to the list, OnPause and
 * OnResume save and reapply the scroll position, and OnSaveInstanceState and OnCreate persist
 * everything under fixed Bundle keys. Editing goes through ShowSetpoint, which registers this page
 * with FragmentsEventManager under RequestId so that the input fragment's save and close events
 * come back to OnSaveClicked and OnClosed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.OS;
using Android.App;
using Android.Views;
using Android.Runtime;
using Android.Widget;
using Android.Content;
using Android.Support.V4.App;
using VELSANIA.UI.Common.Controls;
using VELSANIA.Core;
using VELSANIA.Core.Error;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.UI.Main.ChangeLog.Detail
{
    /**
     * This is the fragment that contains the adapter.  This will assume that it should
     * contain a value adapter unless there is an indication otherwise.
     */
    public abstract class BaseChangeLogDetailPageFragment :
        BaseFragment,
        IChangeLogDetailPage,
        IPageableFragment,
        BaseInputFragment.IBaseInputListener,
        BaseFragment.IBaseFragmentListener
    {
        /// <summary>
        /// The scroll position is two values: mListIndex is the first visible row, and mListTop is
        /// that row's pixel offset from the top of the list. Both are passed to SetSelectionFromTop
        /// to restore the exact position.
        /// </summary>
        protected int mListTop = 0;
        protected int mListIndex = 0;

        /// <summary>
        /// Only stored, saved and restored here; nothing in this class reads it to block editing.
        /// </summary>
        bool mAllowOfflineEditing = true;

        /**
		 * Flag indicating whether or not to allow editing this object while not
		 * connected.  Default is true and no code has been put in place to enforce
		 * this.
		 */
        protected bool AllowOfflineEditing
        {
            get
            {
                return mAllowOfflineEditing;
            }
            set
            {
                if (mAllowOfflineEditing != value)
                {
                    mAllowOfflineEditing = value;
                }
            }
        }

        bool mIsLoading;

        /**
		 * True to indicate that the rich object is being loaded.  Views interpret
		 * this value and display appropriately.
		 */
        public virtual bool IsLoading
        {
            get
            {
                return mIsLoading;
            }
            // Because the hook runs only on a real change, restoring an equal value does not
            // redraw. OnResume calls the hooks directly to cover that case.
            set
            {
                if (mIsLoading != value)
                {
                    mIsLoading = value;
                    UpdateUiIsLoading();
                }
            }
        }

        bool mIsLoaded = false;

        /**
		 * Flag indicating that the object has been loaded from server and 
		 * contains all data relavent to it
		 */
        public bool IsLoaded
        {
            get
            {
                return mIsLoaded;
            }
            set
            {
                if (mIsLoaded != value)
                {
                    mIsLoaded = value;
                    UpdateUiIsLoaded();
                }
            }
        }

        int mObjectId;

        /**
		 * The id of the object this page represents
		 */
        public int ObjectId
        {
            get
            {
                return mObjectId;
            }
            // Pointing the page at a different record marks it unloaded, which also fires
            // UpdateUiIsLoaded through the IsLoaded setter. The pager adapter sets this from its
            // page list in GetItemPosition.
            set
            {
                if (mObjectId != value)
                {
                    mObjectId = value;
                    IsLoaded = false;
                }
            }
        }

        MasterChangesTable mObj;

        /**
         * The item pertaining to this page
         */
        public MasterChangesTable Obj
        {
            get
            {
                return mObj;
            }
            set
            {
                if (mObj != value)
                {
                    mObj = value;
                    UpdateUiObj();
                }
            }
        }

        List<BaseObjPropertyChangesTable> mData;

        /**
         * Holds the linked properties by a list of these items, 
         * when set, refreshes the UI
         */
        public List<BaseObjPropertyChangesTable> Data
        {
            get
            {
                return mData;
            }
            // The comparison is by list reference. Adding to or removing from the same list
            // instance does not call UpdateUiData; a new list must be assigned.
            set
            {
                if (mData != value)
                {
                    mData = value;
                    UpdateUiData();
                }
            }
        }

        bool mIsCurrentPage;

        /**
         * True if this page is being displayed
         */
        public virtual bool IsCurrentPage
        {
            get
            {
                return mIsCurrentPage;
            }
            set
            {
                if (mIsCurrentPage != value)
                {
                    mIsCurrentPage = value;
                }
            }
        }

        bool mCanUpdate;

        /**
         * True to indicate that this page can update
         */
        public virtual bool CanUpdate
        {
            get
            {
                return mCanUpdate;
            }
            set
            {
                if (mCanUpdate != value)
                {
                    mCanUpdate = value;
                }
            }
        }

        List<IListItem> mAdapterItems = new List<IListItem>();

        public List<IListItem> AdapterItems
        {
            get
            {
                return mAdapterItems;
            }
            // As with Data, only assigning a different list instance pushes rows to the adapter
            // through UpdateUiAdapterItems.
            set
            {
                if (mAdapterItems != value)
                {
                    mAdapterItems = value;
                    UpdateUiAdapterItems();
                }
            }
        }

        /// <summary>
        /// Index of this page in the pager adapter's list. The adapter sets it to -2 when the page
        /// is removed or shifted, and OnCreate then discards saved state for such a page.
        /// </summary>
        public int Position
        {
            get;
            set;
        }

        public abstract void ShowEditScreen();

        protected abstract void UpdateSetpointData(string newValue, string newDisplay);

        /// <summary>
        /// Handle returned by SaveManagedObject for Obj, which is kept in
        /// FragmentsManagedDataManager rather than in the Bundle. The same handle is reused on each
        /// save and released in OnDestroy.
        /// </summary>
        protected int ObjSavedId
        {
            get;
            set;
        }

        /// <summary>
        /// Listener id from FragmentsEventManager that links this page to an open input fragment.
        /// OnCreate re-registers it only when it is greater than 0.
        /// </summary>
        protected int RequestId
        {
            get;
            set;
        }

        protected BaseListAdapter<ChangeLogDetailPageViewType> mAdapter;
        /// <summary>
        /// May be null; HandleScrollStateChanged checks it before reporting scroll changes.
        /// </summary>
        protected IChangeLogDetailPageFragmentListener mListener;

        protected ListView mListView;

        protected virtual void UpdateUiIsLoading()
        {
        }

        protected virtual void UpdateUiIsLoaded()
        {
        }

        protected virtual void UpdateUiObj()
        {

        }

        protected virtual void UpdateUiData()
        {

        }

        /// <summary>
        /// Posts to the UI thread because the adapter and ListView must be touched there. When the
        /// page is not resumed or the adapter is gone, the new items stay only in AdapterItems.
        /// Otherwise the adapter's rows are replaced wholesale and the saved scroll position is
        /// reapplied, because the refresh would reset it.
        /// </summary>
        protected virtual void UpdateUiAdapterItems()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed && mAdapter != null)
                {
                    mAdapter.Datas.Clear();
                    mAdapter.Datas.AddRange(AdapterItems);
                    mAdapter.NotifyDataSetChanged();
                    mListView.SetSelectionFromTop(mListIndex, mListTop);
                }
            });
        }

        /// <summary>
        /// Each key written here must match the key read back in OnCreate.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutInt("ListIndex", mListIndex);
            outState.PutInt("ListTop", mListTop);
            outState.PutBoolean("AllowOfflineEditing", AllowOfflineEditing);

            outState.PutBoolean("IsLoading", IsLoading);
            outState.PutBoolean("IsLoaded", IsLoaded);
            outState.PutInt("ObjectId", ObjectId);
            // Stores Obj in the managed-data store and keeps the returned handle, so the same slot
            // is overwritten on later saves.
            ObjSavedId = this.SaveManagedObject(outState, Obj, ObjSavedId);
            outState.PutInt("ObjSavedId", ObjSavedId);

            outState.PutBoolean("IsCurrentPage", IsCurrentPage);
            outState.PutBoolean("CanUpdate", CanUpdate);

            outState.PutInt("Position", Position);
            outState.PutInt("RequestId", RequestId);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            // A saved Position of -2 means the pager adapter dropped this page, so its old state
            // is ignored and the base is created with no state. A missing bundle takes the same
            // path.
            if (savedInstanceState != null && savedInstanceState.GetInt("Position") != -2)
            {
                base.OnCreate(savedInstanceState);

                mListIndex = savedInstanceState.GetInt("ListIndex");
                mListTop = savedInstanceState.GetInt("ListTop");
                AllowOfflineEditing = savedInstanceState.GetBoolean("AllowOfflineEditing");

                IsLoading = savedInstanceState.GetBoolean("IsLoading");
                IsLoaded = savedInstanceState.GetBoolean("IsLoaded");
                ObjectId = savedInstanceState.GetInt("ObjectId");

                ObjSavedId = savedInstanceState.GetInt("ObjSavedId");
                Obj = (MasterChangesTable)this.RestoreManagedData(savedInstanceState, ObjSavedId);

                IsCurrentPage = savedInstanceState.GetBoolean("IsCurrentPage");
                CanUpdate = savedInstanceState.GetBoolean("CanUpdate");

                Position = savedInstanceState.GetInt("Position");
                RequestId = savedInstanceState.GetInt("RequestId");
            }
            else
            {
                base.OnCreate(null);
            }

            // After recreation this reconnects to an input fragment that was opened before, so its
            // save and close events still reach this new instance.
            if (RequestId > 0)
            {
                FragmentsEventManager.Instance.RegisterTargetListener(RequestId, this);
            }
        }

        /// <summary>
        /// Releases this page's hold on the managed Obj data and its event registration. Both calls
        /// use the ids restored or assigned earlier.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            FragmentsManagedDataManager.UnregisterUsage(ObjSavedId);
            FragmentsEventManager.Instance.UnregisterTarget(RequestId);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.change_log_detail_page_view, container, false);

            mListView = view.FindViewById<ListView>(Resource.Id.ChangeLogDetail_ListView);
            mListView.ScrollStateChanged += HandleScrollStateChanged;

            // mAdapter already exists here, because OnAttach runs before OnCreateView in the
            // fragment lifecycle.
            mListView.Adapter = mAdapter;

            return view;
        }

        public override void OnDestroyView()
        {
            // Unsubscribing keeps handlers from piling up when the view is recreated while the
            // fragment lives on.
            mListView.ScrollStateChanged -= HandleScrollStateChanged;
            base.OnDestroyView();
        }

        /// <summary>
        /// The UpdateUi hooks are called directly, because the property setters skip unchanged
        /// values and the view may be new. UpdateUiAdapterItems is not among them.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            mListView.SetSelectionFromTop(mListIndex, mListTop);

            //refresh the detail
            UpdateUiIsLoading();
            UpdateUiIsLoaded();
            UpdateUiObj();
        }

        /// <summary>
        /// Captures the scroll position before the view can go away. An empty list has no child at
        /// index 0, so the offset falls back to 0.
        /// </summary>
        public override void OnPause()
        {
            mListIndex = mListView.FirstVisiblePosition;
            View v = mListView.GetChildAt(0);
            mListTop = (v == null) ? 0 : v.Top;
            base.OnPause();
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            // The adapter's lifetime follows attachment: it is created here and disposed and
            // cleared in OnDetach. UpdateUiAdapterItems checks it for null.
            mAdapter = new BaseListAdapter<ChangeLogDetailPageViewType>(context);
        }
        public override void OnDetach()
        {
            mAdapter.Dispose();
            mAdapter = null;
            base.OnDetach();
        }

        /// <summary>
        /// Records the position only once scrolling settles, then reports it to the listener with
        /// the top offset first and the index second.
        /// </summary>
        protected void HandleScrollStateChanged(object sender, AbsListView.ScrollStateChangedEventArgs e)
        {
            if (e.ScrollState == Android.Widget.ScrollState.Idle)
            {
                mListIndex = GetListViewScrollPosition(mListView, out mListTop);
                if (mListener != null)
                {
                    mListener.PageScrollPositionChanged(mListTop, mListIndex);
                }
            }
        }

        /// <summary>
        /// Only stores the values. They take effect at the next OnResume or adapter refresh, when
        /// SetSelectionFromTop is called.
        /// </summary>
        public void SetPageScrollPosition(int listTop, int listIndex)
        {
            mListTop = listTop;
            mListIndex = listIndex;
        }

        private void NotifyDataSetChanged()
        {
            if (mAdapter != null)
            {
                mAdapter.NotifyDataSetChanged();
            }
        }

        /**
		 * Shows the appropriate setpoint fragment based on the
		 * setpoint for the specified rich object dexcription
		 * 
		 * Registers this listener as the listener for the setpoint fragment
		 */
        protected void ShowSetpoint(BaseInputFragment fragment, ErrorData errData)
        {
            // A null fragment means no input screen could be built for this setpoint. In that case
            // a short toast shows the message from errData, falling back to the parsing-error
            // string.
            if (fragment != null)
            {
                // Registering first gives an id that both the save and close ids of the input
                // fragment point to, so either outcome calls back into this page.
                RequestId = FragmentsEventManager.Instance.RegisterTargetListener(this);
                fragment.SavedEventListenerId = RequestId;
                fragment.CloseEventListenerId = RequestId;

                ParentActivity.SwitchContent(fragment, android.slidingmenu.lib.BaseSlidingActivity.EChangeFragmentType.NonObjectRootDetail);
            }
            else
            {
                CommonErrorHelper errHelper = new CommonErrorHelper();
                string errMsgStr = errHelper.GetErrorMessage(errData, Core.Resources.Strings.Strings.RichedObjectDetail_ParsingError);
                Toast.MakeText(Context, errMsgStr, ToastLength.Short).Show();
            }
        }

        /**
		 * Updates the setpoint data displayed in the view based on the result of a largely
		 * successful setpoint edit.
		 * 
		 * Note that the property itself isn't actually updated, only its display value and 
		 * ideal value are updated, along with a change in status
		 */
        protected void HandleOnUpdateSetpointData(string newValue, string newDisplay)
        {
            // The subclass applies the values before the input fragment is popped. The reference
            // is then cleared so no stale input fragment is kept.
            UpdateSetpointData(newValue, newDisplay);
            PopBackStack();
            mLastInputFragment = null;
        }

        protected BaseInputFragment mLastInputFragment;

        public void OnSaveClicked(object sender, BaseInputFragment.SetpointEventArgs e)
        {
            // The sender is expected to be the BaseInputFragment that raised the event, and the
            // new value and display text are read from it.
            mLastInputFragment = sender as BaseInputFragment;
            HandleOnUpdateSetpointData(mLastInputFragment.GetNewValue(), mLastInputFragment.GetNewDisplayValue());
        }

        public void OnClosed(object sender, EventArgs e)
        {
            // Tells the changes manager to stop editing this record, keyed by Obj.Id.
            CoreManager.Instance.ChangesManager.StopEditing(Obj.Id);
            mLastInputFragment = null;
        }
    }
}
