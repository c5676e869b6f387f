/*
 * Hosts a list page for editing one property across several objects at once, and marks whether the
 * last edit was applied to all of them. Assigning Data wraps every row in a single list item, and
 * UpdateUiAdapterItems copies that item into the adapter once the fragment is resumed. Updates
 * made before that point are skipped and replayed by OnResume. Row taps and the set-for-all button
 * both lead to EditPropertyRow or HandleGroupContainerClick, and IsSetForAll records which of the
 * two started the edit. Scroll position, flags, ids and Data survive recreation through the
 * saved-state bundle, and Data is held in the managed-data store under DataSavedId.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using VELSANIA.UI.Main;
using Android.Support.V4.View;
using VELSANIA.Core;
using VELSANIA.UI.RichObject.PropertyDetail;
using Java.Lang;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.UI.Common.Controls;
using Android.Support.V4.Content;
using VELSANIA.Core.ResourcesData.Model.MultiEdit;
using System.Linq;

namespace VELSANIA.UI.RichObject.PropertyMultiEdit
{
    public abstract class BasePropertyMultiEditSingleFragment<TObj> : BasePropertyDetailFragment<TObj>
    {
        /// <summary>
        /// Receives the adapter in OnCreateView; its scroll position is read when scrolling stops
        /// and restored after each data refresh.
        /// </summary>
        protected ListView mListView;

        protected View mBtnSetForAll;
        protected TextView mTxtSetForAll;
        protected ImageView mImgSetForAll;

        /// <summary>
        /// Optional owner callback; every use checks it for null first, so the page also works
        /// without one.
        /// </summary>
        protected IMultiEditPageSingleFragmentListener mListener;

        /// <summary>
        /// Saved scroll state: mListIndex is the first visible row and mListTop is that row's pixel
        /// offset. Both are written by scrolling or by SetPageScrollPosition, and they are
        /// reapplied on resume and after each data refresh.
        /// </summary>
        private int mListTop = 0;
        private int mListIndex = 0;

        #region -- View states --
        private bool mIsLoading = false;
        private bool mIsLoaded = false;
        protected override bool AllowOfflineEditing
        {
            get { return true; }
        }
        protected override bool ShowIsRequiredIndicator
        {
            get { return false; }
        }

        protected override bool IsSyncUpdateProperty
        {
            get { return false; }
        }
        /// <summary>
        /// Changes only on a real transition. The order is: raise OnDataLoadingChanged, which also
        /// notifies the listener, then refresh the loading UI.
        /// </summary>
        public bool IsLoading
        {
            get { return this.mIsLoading; }
            set
            {
                if (this.mIsLoading != value)
                {
                    this.mIsLoading = value;
                    this.OnDataLoadingChanged(new PageDataLoadingChangedEventArgs(this.mIsLoading));
                    this.UpdateUiIsLoading();
                }
            }
        }
        public bool IsLoaded
        {
            get { return this.mIsLoaded; }
            set
            {
                if (this.mIsLoaded != value)
                {
                    this.mIsLoaded = value;
                    this.UpdateUiIsLoaded();
                }
            }
        }
        private string mOriginId;
        public override string OriginId
        {
            get
            {
                return this.mOriginId;
            }
            set
            {
                if (this.mOriginId != value)
                {
                    this.mOriginId = value;
                }
            }
        }
        private string mLocationId;
        public override string LocationId
        {
            get
            {
                return this.mLocationId;
            }
            set
            {
                if (this.mLocationId != value)
                {
                    this.mLocationId = value;
                }
            }
        }
        /// <summary>
        /// A new object id empties the current item list in place and pushes the empty list to the
        /// adapter, so rows from the previous object are never shown with the new id.
        /// </summary>
        private string mObjectId;
        public override string ObjectId
        {
            get
            {
                return this.mObjectId;
            }
            set
            {
                if (this.mObjectId != value)
                {
                    this.mObjectId = value;
                    mAdapterItems.Clear();
                    this.UpdateUiAdapterItems();
                }
            }
        }
        private BaseMultiEditObjectData<TObj> mMultiEditData;
        /// <summary>
        /// The setter always rebuilds the page, even when the same instance is assigned again,
        /// which is how GenerateTable refreshes it. A null value gives an item with zero rows.
        /// Because AdapterItems receives a new list each time, its setter always triggers a UI
        /// update.
        /// </summary>
        public BaseMultiEditObjectData<TObj> Data
        {
            get
            {
                return this.mMultiEditData;
            }
            set
            {
                this.mMultiEditData = value;

                List<MultiEditRowData<TObj>> multiEditRows = new List<MultiEditRowData<TObj>>();
                if (mMultiEditData != null)
                {
                    multiEditRows = this.mMultiEditData.GetAllRows();
                }

                var listItem = new PropertyMultiEditPageItem<TObj>(multiEditRows);
                // Row taps are routed to HandleRowClick, which applies the read-only and saving
                // guards before any edit starts.
                listItem.RowClicked += this.HandleRowClick;
                this.AdapterItems = new List<IListItem> { listItem };
            }
        }

        /// <summary>
        /// Created in OnAttach, reused across view recreation, and disposed in OnDetach, so its
        /// lifetime follows attachment rather than the view.
        /// </summary>
        private BaseListAdapter<MultiEditDetailPageViewType> mDataAdapter;
        public BaseListAdapter<MultiEditDetailPageViewType> DataAdapter
        {
            get
            {
                return this.mDataAdapter;
            }
            set
            {
                if (this.mDataAdapter != value)
                {
                    this.mDataAdapter = value;
                }
            }
        }
        private List<IListItem> mAdapterItems = new List<IListItem>();
        public List<IListItem> AdapterItems
        {
            get
            {
                return this.mAdapterItems;
            }
            set
            {
                if (this.mAdapterItems != value)
                {
                    this.mAdapterItems = value;
                    this.UpdateUiAdapterItems();
                }
            }
        }
        /// <summary>
        /// True while an edit started from the set-for-all button is in progress. Row taps reset it
        /// to false, and UpdateProperty copies it into IsValueSetForAll.
        /// </summary>
        public bool IsSetForAll { get; set; }
        private bool mIsValueSetForAll = false;
        /// <summary>
        /// Controls the visibility of the set-for-all image; the setter refreshes the UI only when
        /// the value actually changes.
        /// </summary>
        private bool IsValueSetForAll
        {
            get
            {
                return this.mIsValueSetForAll;
            }
            set
            {
                if (this.mIsValueSetForAll != value)
                {
                    this.mIsValueSetForAll = value;
                    UpdateUiIsValueSetForAll();
                }
            }
        }

        public bool IsSaving { get; set; }

        /// <summary>
        /// Key in the managed-data store under which Data is kept across recreation. It is passed
        /// back into SaveManagedObject on each save, and its usage is unregistered in OnDestroy.
        /// </summary>
        private int DataSavedId { get; set; }

        #endregion

        #region -- Lifecycle --

        protected virtual void UpdateUiIsLoading()
        {
        }
        protected virtual void UpdateUiIsLoaded()
        {
        }
        /// <summary>
        /// Runs on the UI thread and does nothing unless the fragment is resumed and the adapter
        /// exists; in that case OnResume repeats the call later. The adapter's contents are
        /// replaced rather than merged, and the saved scroll position is reapplied after the notify
        /// so the list does not jump to the top.
        /// </summary>
        protected virtual void UpdateUiAdapterItems()
        {
            this.RunOnUiThread(() =>
            {
                if (this.IsResumed && mDataAdapter != null)
                {
                    this.mDataAdapter.Datas.Clear();
                    this.mDataAdapter.Datas.AddRange(this.AdapterItems);
                    this.mDataAdapter.NotifyDataSetChanged();
                    SetListViewScrollPosition(mListView, mListIndex, mListTop);
                }
            }, "");
        }

        /// <summary>
        /// The IsResumed guard keeps this call from reaching mImgSetForAll while OnCreate is
        /// restoring state, which happens before OnCreateView has looked up the image.
        /// </summary>
        private void UpdateUiIsValueSetForAll()
        {
            this.RunOnUiThread(() =>
            {
                if (this.IsResumed)
                {
                    this.mImgSetForAll.Visibility = this.mIsValueSetForAll ? ViewStates.Visible : ViewStates.Gone;
                }
            }, "");
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutInt("ListTop", mListTop);
            outState.PutInt("ListIndex", mListIndex);
            outState.PutBoolean("IsLoading", this.IsLoading);
            outState.PutBoolean("IsLoaded", this.IsLoaded);
            outState.PutString("OriginId", this.OriginId);
            outState.PutString("LocationId", this.LocationId);
            outState.PutString("ObjectId", this.ObjectId);
            outState.PutBoolean("IsSaving", this.IsSaving);
            outState.PutBoolean("IsSetForAll", this.IsSetForAll);
            outState.PutBoolean("IsValueSetForAll", this.IsValueSetForAll);

            // SaveManagedObject receives the previous id and returns the id to store. That
            // returned id is what OnCreate uses to fetch the same Data instance back.
            DataSavedId = this.SaveManagedObject(outState, Data, DataSavedId);
            outState.PutInt("DataSavedId", DataSavedId);
        }
        /// <summary>
        /// Restoring through the property setters also fires their side effects, but the UI hooks
        /// return early because the fragment is not yet resumed.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (savedInstanceState != null)
            {
                mListTop = savedInstanceState.GetInt("ListTop");
                mListIndex = savedInstanceState.GetInt("ListIndex");
                this.IsLoading = savedInstanceState.GetBoolean("IsLoading");
                this.IsLoaded = savedInstanceState.GetBoolean("IsLoaded");
                this.OriginId = savedInstanceState.GetString("OriginId");
                this.LocationId = savedInstanceState.GetString("LocationId");
                // ObjectId has to be restored before Data. Its setter clears the item list, so
                // setting it afterwards would wipe the rows that Data has just built.
                this.ObjectId = savedInstanceState.GetString("ObjectId");
                this.IsSaving = savedInstanceState.GetBoolean("IsSaving");
                this.IsSetForAll = savedInstanceState.GetBoolean("IsSetForAll");
                this.IsValueSetForAll = savedInstanceState.GetBoolean("IsValueSetForAll");

                DataSavedId = savedInstanceState.GetInt("DataSavedId");
                Data = (BaseMultiEditObjectData<TObj>)this.RestoreManagedData(savedInstanceState, DataSavedId);
            }
        }
        public override void OnDestroy()
        {
            base.OnDestroy();

            FragmentsManagedDataManager.UnregisterUsage(DataSavedId);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var parentView = inflater.Inflate(Resource.Layout.multi_edit_detail_page_single, container, false);

            this.mListView = parentView.FindViewById<ListView>(Resource.Id.multieditdetail_listview);
            this.mListView.ScrollStateChanged += this.HandleScrollStateChanged;

            // OnAttach normally creates the adapter already, so this branch covers only the case
            // where none exists yet.
            if (mDataAdapter == null)
            {
                this.DataAdapter = new BaseListAdapter<MultiEditDetailPageViewType>(this.Activity);
            }
            this.mListView.Adapter = this.DataAdapter;

            this.mTxtSetForAll = parentView.FindViewById<TextView>(Resource.Id.multieditdetail_txt_setforall);
            this.mTxtSetForAll.Text = Core.Resources.Strings.Strings.SetForAll;

            this.mImgSetForAll = parentView.FindViewById<ImageView>(Resource.Id.multieditdetail_img_setforall);
            // Tints the set-for-all image with the white background colour.
            this.mImgSetForAll.SetColorFilter(new Color(ContextCompat.GetColor(Context, Resource.Color.white_background)));

            this.mBtnSetForAll = parentView.FindViewById<View>(Resource.Id.multieditdetail_btn_setforall);
            this.mBtnSetForAll.Click += this.HandleSetForAllButtonClick;

            return parentView;
        }
        /// <summary>
        /// Detaches the handlers attached in OnCreateView, so a recreated view does not leave
        /// subscriptions on the old widgets.
        /// </summary>
        public override void OnDestroyView()
        {
            this.mBtnSetForAll.Click -= this.HandleSetForAllButtonClick;
            this.mListView.ScrollStateChanged -= this.HandleScrollStateChanged;

            base.OnDestroyView();
        }

        /// <summary>
        /// Replays every UI update, because updates made while the fragment was not resumed were
        /// skipped.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            SetListViewScrollPosition(mListView, mListIndex, mListTop);

            this.UpdateUiIsLoading();
            this.UpdateUiIsLoaded();
            this.UpdateUiAdapterItems();
            this.UpdateUiIsValueSetForAll();
        }
        public override void OnPause()
        {
            base.OnPause();
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            this.mDataAdapter = new BaseListAdapter<MultiEditDetailPageViewType>(context);
        }

        public override void OnDetach()
        {
            this.mDataAdapter.Dispose();
            this.mDataAdapter = null;

            base.OnDetach();
        }

        #endregion

        #region -- Events --
        /// <summary>
        /// Forwards each loading transition to the listener after the base handling has run.
        /// </summary>
        protected override void OnDataLoadingChanged(PageDataLoadingChangedEventArgs e)
        {
            base.OnDataLoadingChanged(e);

            if (this.mListener != null)
            {
                this.mListener.DataLoadingChanged(this);
            }
        }

        /// <summary>
        /// Ignored while a save is running. Otherwise it starts a set-for-all edit for the property
        /// currently shown by Data.
        /// </summary>
        public void HandleSetForAllButtonClick(object sender, EventArgs e)
        {
            if (this.IsSaving == true) return;

            this.ShowSetForAllSetPoint(sender, Data.GetCurrentProperty());
        }
        /// <summary>
        /// A tap is ignored while saving, when the server settings are read-only, or when the
        /// property's metadata is read-only. A tap that passes these checks clears IsSetForAll,
        /// because it edits only the tapped row.
        /// </summary>
        protected void HandleRowClick(object sender, ListItemRowClickEventArgs<MultiEditRowData<TObj>> e)
        {
            if (this.IsSaving == true) return;

            if (CoreManager.Instance.ServerSettings.ReadOnly) return;

            if (e.RowData.CurrentProperty.Metadata.ReadOnly) return;

            this.IsSetForAll = false;

            if (e.RowData.ValueType == ValueDataType.TYPE_GROUP_CONTAINER)
            {
                this.HandleGroupContainerClick(sender, e.RowData.CurrentProperty);
            }
            else
            {
                this.EditPropertyRow(e.RowData.Key, e.RowData.CurrentProperty);
            }
        }
        /// <summary>
        /// Records the position only once scrolling has stopped, so the listener receives one
        /// update per gesture rather than one per frame. GetListViewScrollPosition returns the
        /// first visible index and writes that row's pixel offset to mListTop.
        /// </summary>
        private void HandleScrollStateChanged(object sender, AbsListView.ScrollStateChangedEventArgs e)
        {
            if (e.ScrollState == ScrollState.Idle)
            {
                mListIndex = GetListViewScrollPosition(mListView, out mListTop);

                if (mListener != null)
                {
                    mListener.PageScrollPositionChanged(mListTop, mListIndex);
                }
            }
        }
        #endregion

        #region -- Public Methods --
        public string GetPropertyDisplayName()
        {
            return mMultiEditData.GetCurrentProperty().Metadata.DisplayName;
        }
        /// <summary>
        /// Only stores the values. They take effect at the next OnResume or the next adapter
        /// refresh.
        /// </summary>
        public void SetPageScrollPosition(int listTop, int listIndex)
        {
            this.mListTop = listTop;
            this.mListIndex = listIndex;
        }
        #endregion

        #region -- Protected Methods --
        /// <summary>
        /// Rebuilds the rows from the data already held, then clears the loading flag before
        /// setting the loaded flag. The listener therefore sees loading end before the loaded state
        /// appears.
        /// </summary>
        protected void GenerateTable()
        {
            this.Data = mMultiEditData;

            this.IsLoading = false;
            this.IsLoaded = true;
        }
        /// <summary>
        /// Marks the edit as set-for-all before delegating, so UpdateProperty can tell the two
        /// kinds of edit apart. For a plain property, the first row whose metadata id matches is
        /// the row that gets edited.
        /// </summary>
        protected void ShowSetForAllSetPoint(object sender, BaseObjProperty<TObj> property)
        {
            this.IsSetForAll = true;

            if (property.Metadata.ValueType == ValueDataType.TYPE_GROUP_CONTAINER)
            {
                this.HandleGroupContainerClick(sender, property);
            }
            else
            {
                MultiEditRowData<TObj> rowData = this.Data.GetRowsWithMetaId(property.Metadata.Id).FirstOrDefault();
                this.EditPropertyRow(rowData.Key, rowData.CurrentProperty);
            }
        }
        #endregion
        /// <summary>
        /// Copies the mode of the edit that produced this update into IsValueSetForAll. For
        /// example, an edit started from the set-for-all button ends with the image visible, and an
        /// edit started from a row tap hides it.
        /// </summary>
        protected override void UpdateProperty(string key, string newValue, string newDisplayValue)
        {
            IsValueSetForAll = IsSetForAll;
        }
        #region -- Interface --
        /// <summary>
        /// Lets the owner follow this page's loading state and scroll position.
        /// </summary>
        public interface IMultiEditPageSingleFragmentListener
        {
            void DataLoadingChanged(BasePropertyMultiEditSingleFragment<TObj> fragment);
            void PageScrollPositionChanged(int listTop, int listIndex);
        }
        #endregion
    }
}
