using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Runtime;
using VELSANIA.Core;
using VELSANIA.UI.Common.Controls;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.UI.Main;

namespace VELSANIA.UI.RichObject.PropertyDetail
{
	/// <summary>
	/// Base object detail fragment
	/// </summary>
	public abstract class BasePropertyDetailSingleFragment<TObj> : BasePropertyDetailFragment<TObj>
	{
		/// <summary>
		/// The m list view.
		/// </summary>
		protected ListView mListView;
		/// <summary>
		/// The m text last updateed.
		/// </summary>
		protected TextView mTxtLastUpdated;
		/// <summary>
		/// The m adapter.
		/// </summary>
		protected BaseListAdapter<DetailPageViewType> mAdapter;
		/// <summary>
		/// The listener.
		/// </summary>
		protected IDetailPageSingleFragmentListener mListener;
		/// <summary>
		/// The M top.
		/// </summary>
		protected int mListTop = 0;
		/// <summary>
		/// The m list index.
		/// </summary>
		protected int mListIndex = 0;
		/// <summary>
		/// The is loading.
		/// </summary>
		private bool mIsLoading = false;
		/// <summary>
		/// The is loaded.
		/// </summary>
		private bool mIsLoaded = false;
		/// <summary>
		/// The m origin identifier.
		/// </summary>
		private string mOriginId;
		/// <summary>
		/// The m location identifier.
		/// </summary>
		private string mLocationId;
		/// <summary>
		/// The m object identifier.
		/// </summary>
		private string mObjectId;
		/// <summary>
		/// The m obj updated time.
		/// </summary>
		private System.DateTimeOffset mObjUpdatedTime;
		/// <summary>
		/// The m data.
		/// </summary>
		private ObjData<TObj> mData;
		/// <summary>
		/// The m adapter items.
		/// </summary>
		private List<IListItem> mDataAdapterItems;
		/// <summary>
		/// The m complete adapter items.
		/// </summary>
		private List<IListItem> mAdapterItems = new List<IListItem>();

		/// <summary>
		/// Gets a value indicating whether this <see cref="MOB.UI.RichObject.PropertyDetail.BasePropertyDetailSingleFragment`1"/> allow offline editing.
		/// </summary>
		/// <value><c>true</c> if allow offline editing; otherwise, <c>false</c>.</value>
		protected override bool AllowOfflineEditing {
			// Offline editing is always allowed here, so CanEdit comes out true whatever the
			// connection state, both when sections are built and in UpdateConnectionState.
			get {
				return true;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="MOB.UI.RichObject.PropertyDetail.BasePropertyDetailSingleFragment`1"/> show is required indicator.
		/// </summary>
		/// <value><c>true</c> if show is required indicator; otherwise, <c>false</c>.</value>
		protected override bool ShowIsRequiredIndicator {
			// The required indicator is hidden on every section built by this class.
			get {
				return false;
			}
		}

		/// <summary>
		/// Whether the property should sync update on save
		/// </summary>
		/// <value><c>true</c> if this instance sync update property; otherwise, <c>false</c>.</value>
		protected override bool IsSyncUpdateProperty {
			// Because this is false, saving leaves the input fragment open; the base
			// AfterUpdateProperty only clears its loading flag.
			get {
				return false;
			}
		}

		/// <summary>
		/// Updates the UI adapter items.
		/// </summary>
		protected abstract void UpdateUiAdapterItems();

		/// <summary>
		/// Sets whether there is a loading request or not.
		/// </summary>
		/// <value>The data loading status.</value>
		public bool IsLoading
		{
			set {
				// The event and the UI refresh fire only on a real change. Setting the same value
				// again is silent, and restoring false from the bundle does nothing because false
				// is already the default.
				if (mIsLoading != value) {
					mIsLoading = value;
					OnDataLoadingChanged(new PageDataLoadingChangedEventArgs(mIsLoading));
					UpdateUiIsLoading();
				}
			}
			get { return mIsLoading; }
		}

		/// <summary>
		/// Sets whether there is a data load completed request or not.
		/// </summary>
		/// <value>The data loaded status.</value>
		public bool IsLoaded
		{
			set {
				// Like IsLoading, but no event is raised; only the UI hook runs.
				if (mIsLoaded != value) {
					mIsLoaded = value; 
					UpdateUiIsLoaded();
				}
			}
			get { return mIsLoaded; }
		}

		/// <summary>
		/// Gets or sets the origin identifier.
		/// </summary>
		/// <value>The origin identifier.</value>
		public override string OriginId
		{
			get { return mOriginId; }
			set {
				if (mOriginId != value)
				{
					mOriginId = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the location identifier.
		/// </summary>
		/// <value>The location identifier.</value>
		public override string LocationId
		{
			get { return mLocationId; }
			set {
				if (mLocationId != value)
				{
					mLocationId = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the object identifier.
		/// </summary>
		/// <value>The object identifier.</value>
		public override string ObjectId
		{
			get { return mObjectId; }
			set {
				// A new object id empties the current list in place and refreshes the UI, so rows
				// from the previous object are not shown while new data loads.
				if (mObjectId != value)
				{
					mObjectId = value;
					mAdapterItems.Clear();
					UpdateUiAdapterItems();
				}
			}
		}

		/// <summary>
		/// Gets or sets the obj updated time.
		/// </summary>
		/// <value>The obj updated time.</value>
		public System.DateTimeOffset ObjUpdatedTime
		{
			get { return mObjUpdatedTime; }
			set {
				if (mObjUpdatedTime != value)
				{
					mObjUpdatedTime = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the data.
		/// </summary>
		/// <value>The data.</value>
		protected ObjData<TObj> Data
		{
			get { return mData; }
			set {
				// This is a reference comparison. Reassigning the same instance after changing it
				// does not rebuild the sections.
				if (mData != value)
				{
					mData = value;

					// Assign the new sections to the Page Control
					List<IListItem> queryItems = new List<IListItem> ();
					// Null data yields an empty, newly created list, which still passes the
					// reference check below and so empties the page.
					if (mData != null) {
						foreach (var objSection in mData.VisibleSections) {
							// Each visible section becomes one page item. Its CanEdit is fixed
							// from the connection state at build time; later changes are applied
							// by UpdateConnectionState.
							var pageSectionItem = new PropertyDetailPageItem<TObj>(objSection.Caption, objSection.Rows);
							// Can only edit the section if offline editing is allowed or the machine is online
							pageSectionItem.CanEdit = AllowOfflineEditing || CoreManager.Instance.Machine.IsOnline;
							pageSectionItem.ShowIsRequiredIndicator = ShowIsRequiredIndicator;
							// Row clicks from every section are routed to HandleRowClicked.
							// Handlers are attached to the newly created items on each rebuild.
							pageSectionItem.RowClicked += HandleRowClicked;
							queryItems.Add(pageSectionItem);
						}
					}
					// Assigning a new list triggers GenerateAdapterItems through the
					// DataAdapterItems setter.
					DataAdapterItems = queryItems;
				}
			}
		}

		/// <summary>
		/// Gets or sets the data adapter items.
		/// </summary>
		/// <value>The data adapter items.</value>
		public List<IListItem> DataAdapterItems {
			get { return mDataAdapterItems; }
			set {
				// Reference comparison: only a different list instance regenerates the adapter
				// items.
				if (mDataAdapterItems != value) {
					mDataAdapterItems = value;
					GenerateAdapterItems();
				}
			}
		}

		/// <summary>
		/// Gets or sets the adapter items.
		/// </summary>
		/// <value>The adapter items.</value>
		public List<IListItem> AdapterItems {
			get { return mAdapterItems; }
			set {
				if (mAdapterItems != value) {
					mAdapterItems = value;
					UpdateUiAdapterItems ();
				}
			}
		}

		/// <summary>
		/// Gets or sets the object.
		/// </summary>
		/// <value>The object.</value>
		public TObj Obj { get; set; }

		/// <summary>
		/// Gets or sets the data saved identifier.
		/// </summary>
		/// <value>The data saved identifier.</value>
		int DataSavedId { get; set; }

		/// <summary>
		/// Gets or sets the object saved identifier.
		/// </summary>
		/// <value>The object saved identifier.</value>
		int ObjSavedId { get; set; }

		/// <summary>
		/// Returns the list scroll position.
		/// </summary>
		/// <param name="listTop">List top.</param>
		/// <param name="listIndex">List index.</param>
		public void SetPageScrollPosition(int listTop, int listIndex)
		{
			// These values are only stored. They are applied by SetListViewScrollPosition on the
			// next OnResume, so calling this while the list is visible does not move it.
			mListTop = listTop;
			mListIndex = listIndex;
		}

		/// <summary>
		/// Generates the adapter items.
		/// </summary>
		protected virtual void GenerateAdapterItems()
		{
			// Copying into a new list gives the AdapterItems setter a different reference, so it
			// refreshes. It also keeps AdapterItems separate from DataAdapterItems, so overrides
			// can add items without changing the data list. DataAdapterItems must be non-null
			// here; the Data setter always supplies a list.
			List<IListItem> items = new List<IListItem>();
			items.AddRange(DataAdapterItems);
			AdapterItems = items;
			// The setter above has already called UpdateUiAdapterItems, so it runs twice per
			// rebuild and overrides must tolerate repeated calls.
			UpdateUiAdapterItems();
		}

		#region Child Fragment overrides
		/// <summary>
		/// Updates the user interface with the loading state.
		/// </summary>
		protected virtual void UpdateUiIsLoading()
		{
		}
		/// <summary>
		/// Updates the user interface with the loaded state.
		/// </summary>
		protected virtual void UpdateUiIsLoaded()
		{
		}
		#endregion
		#region Fragment overrides

		/// <summary>
		/// Raises the save instance state event.
		/// </summary>
		/// <param name="outState">Out state.</param>
		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			outState.PutInt("ListIndex", mListIndex);
			outState.PutInt("ListTop", mListTop);
			outState.PutBoolean("IsLoading", IsLoading);
			outState.PutBoolean("IsLoaded", IsLoaded);
			outState.PutString("OriginId", OriginId);
			outState.PutString("LocationId", LocationId);
			outState.PutString("ObjectId", ObjectId);
			SaveDateTimeOffset(outState, "ObjUpdatedTime", ObjUpdatedTime);
			// The current id is passed in and the returned id replaces it. The id is written to
			// the bundle so OnCreate can fetch the same managed object back.
			DataSavedId = this.SaveManagedObject(outState, Data, DataSavedId);
			outState.PutInt("DataSavedId", DataSavedId);
			ObjSavedId = this.SaveManagedObject(outState, Obj, ObjSavedId);
			outState.PutInt("ObjSavedId", ObjSavedId);
		}

		/// <summary>
		/// Raises the create event.
		/// </summary>
		/// <param name="savedInstanceState">Saved instance state.</param>
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			// This restore runs before OnCreateView, so the UI hooks triggered by the setters run
			// without a list view. OnResume repeats those hooks once the views exist.
			if (savedInstanceState != null)
			{
				mListIndex = savedInstanceState.GetInt("ListIndex");
				mListTop = savedInstanceState.GetInt("ListTop");
				// Restoring true here raises DataLoadingChanged and notifies mListener if one is
				// already set.
				IsLoading = savedInstanceState.GetBoolean("IsLoading");
				IsLoaded = savedInstanceState.GetBoolean("IsLoaded");
				OriginId = savedInstanceState.GetString("OriginId");
				LocationId = savedInstanceState.GetString("LocationId");
				// Setting ObjectId clears the item list before Data is restored below. Restoring
				// Data then rebuilds the sections, so this order leaves the restored rows in
				// place.
				ObjectId = savedInstanceState.GetString("ObjectId");
				ObjUpdatedTime = RestoreDateTimeOffset(savedInstanceState, "ObjUpdatedTime");
				DataSavedId = savedInstanceState.GetInt("DataSavedId");
				// GetInt returns 0 for a missing key. The stored object must be an ObjData<TObj>
				// for this cast to succeed.
				Data = (ObjData<TObj>)this.RestoreManagedData(savedInstanceState, DataSavedId);
				ObjSavedId = savedInstanceState.GetInt("ObjSavedId");
				Obj = (TObj)this.RestoreManagedData(savedInstanceState, ObjSavedId);
			}
		}

		/// <summary>
		/// Raises the create view event.
		/// </summary>
		/// <param name="inflater">Inflater.</param>
		/// <param name="root">Root.</param>
		/// <param name="bundle">Bundle.</param>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup root, Bundle bundle)
		{
			base.OnCreateView(inflater, root, bundle);

			// attachToRoot is false because the fragment manager adds the returned view to the
			// container itself.
			var view = inflater.Inflate(Resource.Layout.detail_page_single, root, false);
			mListView = view.FindViewById<ListView>(Resource.Id.Detail_ListView);
			mListView.ScrollStateChanged += HandleScrollStateChanged;
			// mAdapter was created in OnAttach, which runs before OnCreateView.
			mListView.Adapter = mAdapter;
			mTxtLastUpdated = view.FindViewById<TextView>(Resource.Id.Detail_Txt_LastUpdated);

			return view;
		}

		/// <summary>
		/// Raises the destroy view event.
		/// </summary>
		public override void OnDestroyView()
		{
			// The handler is detached before base.OnDestroyView; mListView was set in
			// OnCreateView.
			mListView.ScrollStateChanged -= HandleScrollStateChanged;
			base.OnDestroyView();
		}

		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		public override void OnDestroy()
		{
			base.OnDestroy();

			// release the managed data from memory
			FragmentsManagedDataManager.UnregisterUsage(DataSavedId);
		}

		/// <Docs>To be added.</Docs>
		/// <summary>
		/// Raises the resume event.
		/// </summary>
		public override void OnResume()
		{
			// Always call the superclass so it can save the view hierarchy state
			base.OnResume();

			// restore the scroll position
			SetListViewScrollPosition(mListView, mListIndex, mListTop);

			// These re-apply loading, loaded and item state that may have been set in OnCreate
			// before the views existed.
			UpdateUiIsLoading ();
			UpdateUiIsLoaded ();

			UpdateUiAdapterItems ();
		}

		/// <summary>
		/// Raises the attach event.
		/// </summary>
		/// <param name="context">Context.</param>
		public override void OnAttach(Context context)
		{
			// Always call the superclass so it can save the view hierarchy state
			base.OnAttach(context);

			// One adapter is created per attach, disposed in OnDetach, and bound to the list in
			// OnCreateView.
			mAdapter = new BaseListAdapter<DetailPageViewType>(context);
		}

		/// <summary>
		/// Raises the detach event.
		/// </summary>
		public override void OnDetach()
		{
			// OnDetach follows OnDestroyView, so the list view no longer holds this adapter.
			// Clearing the field makes NotifyDataSetChanged a no-op after detach.
			mAdapter.Dispose();
			mAdapter = null;
			base.OnDetach();
		}

		/// <Docs>To be added.</Docs>
		/// <summary>
		/// Raises the pause event.
		/// </summary>
		public override void OnPause()
		{
			base.OnPause();
		}
		#endregion

		#region Dispatchers

		/// <summary>
		/// Dispatchs the data loading changed.
		/// </summary>
		/// <param name="e">E.</param>
		protected override void OnDataLoadingChanged(PageDataLoadingChangedEventArgs e)
		{
			base.OnDataLoadingChanged(e);

			// The listener is notified after the base event's subscribers.
			if (mListener != null)
				mListener.DataLoadingChanged(this);
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Handles the connection state change.
		/// </summary>
		/// <param name="isOnline">If set to <c>true</c> is online.</param>
		protected override void UpdateConnectionState(bool isOnline)
		{
			base.UpdateConnectionState(isOnline);

			// Update UI controls that at not bounded by the connected state to the new state
			bool isDirty = false;
			// isDirty becomes true only when at least one item is an IEditablePageAdapter, so the
			// adapter is refreshed only when an edit state was written.
			if (AdapterItems != null)
			{
				foreach (var item in AdapterItems)
				{
					if (item != null)
					{
						// Items that are not IEditablePageAdapter keep their state.
						var adapter = item as IEditablePageAdapter;
						if (adapter != null)
						{
							adapter.CanEdit = AllowOfflineEditing || isOnline;
							isDirty = true;
						}
					}
				}
				// Rebind the items if there is some enabled state changed to cause re-rendering
				if (isDirty)
					NotifyDataSetChanged();
			}
		}

		/// <summary>
		/// Notifies the data set changed.
		/// </summary>
		protected void NotifyDataSetChanged()
		{
			if (mAdapter != null)
				mAdapter.NotifyDataSetChanged();
		}

		/// <summary>
		/// Handles the row clicked.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		protected virtual void HandleRowClicked(object sender, ListItemRowClickEventArgs<ObjRowData<TObj>> e)
		{
			// Edit the section item if user is not readOnly and the row is not read-only
			if (!CoreManager.Instance.ServerSettings.ReadOnly)
			{
				// The server-wide read-only setting is checked first, then the row's own flag.
				// Link rows go to HandleGroupContainerClick; every other type opens an input
				// fragment keyed by the row key.
				if (!e.RowData.Metadata.ReadOnly)
				{
					if (e.RowData.Metadata.ValueType == ValueDataType.Link)
					{
						var property = e.RowData.Property;
						HandleGroupContainerClick(sender, property);
					}
					else
					{
						EditPropertyRow (e.RowData.Key, e.RowData.Property);
					}
				}
			}
		}

		/// <summary>
		/// Handles the scroll state changed.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		protected void HandleScrollStateChanged(object sender, AbsListView.ScrollStateChangedEventArgs e)
		{
			// If the list has stopped scrolling then save the position
			if (e.ScrollState == Android.Widget.ScrollState.Idle)
			{
				// Obtain and save the scroll position
				mListIndex = GetListViewScrollPosition (mListView, out mListTop);

				// notify fragment listeners
				if (mListener != null)
					mListener.PageScrollPositionChanged(mListTop, mListIndex);
			}
		}
		#endregion

		/// <summary>
		/// Detail fragment events interface.
		/// </summary>
		public interface IDetailPageSingleFragmentListener
		{
			/// <summary>
			/// Datas the loading changed.
			/// </summary>
			/// <param name="fragment">Fragment.</param>
			void DataLoadingChanged(BasePropertyDetailSingleFragment<TObj> fragment);
			/// <summary>
			/// Pages the scroll position changed.
			/// </summary>
			/// <param name="listTop">List top.</param>
			/// <param name="listIndex">List index.</param>
			void PageScrollPositionChanged (int listTop, int listIndex);
		}
	}
}
