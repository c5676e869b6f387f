using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using VELSANIA.Core;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Main;
using Newtonsoft.Json;
using Android.OS;
using Android.Views;
using Android.Content;

using Widget = Android.Widget;
using Android.App;


namespace VELSANIA.UI.RichObject.PropertyDetail
{
	/// <summary>
	/// Base fragment that shows each visible section of Data as one editable group in a list.
	/// Subclasses supply the save handler and can override the hooks for adding items, the title
	/// bar and validation.
	/// </summary>
	public abstract class BasePropertyDetailGroupFragment<TObj> : BasePropertyDetailFragment<TObj>
		where TObj : new()
	{		
		#region UI

		/// <summary>
		/// The m list view for page details.
		/// </summary>
		protected Widget::ListView mListView;


		/// <summary>
		/// The m txt last updated.
		/// </summary>
		protected Widget::TextView mTxtLastUpdated;

		/// <summary>
		/// The m done button.
		/// </summary>
		Widget::ImageButton mDoneBtn;

		/// <summary>
		/// The m progress bar for the loading process.
		/// </summary>
		Widget::ProgressBar mProgressBar;

		/// <summary>
		/// The m description text view.
		/// </summary>
		Widget::TextView mDescriptionTxt;

		/// <summary>
		/// The m adapter for page details.
		/// </summary>
		protected BaseListAdapter<DetailPageViewType> mAdapter;
		#endregion

		#region Events

		protected abstract void HandleOnSaveInputClicked (object sender, EventArgs args);

		#endregion

		#region Local Variable

		/// <summary>
		/// The top.
		/// </summary>
		protected int mListTop = 0;

		/// <summary>
		/// The index of the m list.
		/// </summary>
		protected int mListIndex = 0;

		private bool mIsLoaded = false;

		private List<IListItem> mAdapterItems = new List<IListItem> ();

		private bool mIsDirty = false;

		private bool mIsLoading;

		private string mOriginId;

		private string mLocationId;



		private string mObjectId;


		private DateTimeOffset mObjUpdatedTime;

		/// <summary>
		/// The m data.
		/// </summary>
		ObjData<TObj> mData;

		private List<IListItem> mDataAdapterItems;

		/// <summary>
		/// The m description.
		/// </summary>
		private string mDescription;

		protected override bool AllowOfflineEditing {
			get {
				return true;
			}
		}

		protected override bool ShowIsRequiredIndicator {
			get {
				return true;
			}
		}

		protected override bool IsSyncUpdateProperty {
			get {
				return true;
			}
		}

		public bool IsLoading {
			get {
				return mIsLoading;
			}
			set {
				if (mIsLoading != value) {
					mIsLoading = value;

					// Call event
					OnDataLoadingChanged (new PageDataLoadingChangedEventArgs (mIsLoading));

					// Update UI
					UpdateUiIsLoading ();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is loaded.
		/// </summary>
		/// <value><c>true</c> if this instance is loaded; otherwise, <c>false</c>.</value>
		public bool IsLoaded {
			get {
				return mIsLoaded;
			}
			set {
				if (mIsLoaded != value) {
					mIsLoaded = value;

					// Update UI
					UpdateUiIsLoaded ();
				}
			}
		}

		public override string OriginId {
			get {
				return mOriginId;
			}
			set {
				if (mOriginId != value) {
					mOriginId = value;
				}
			}
		}

		public override string LocationId {
			get {
				return mLocationId;
			}
			set {
				if (mLocationId != value) {
					mLocationId = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the object identifier.
		/// </summary>
		/// <value>The object identifier.</value>
		public override string ObjectId {
			get { return mObjectId; }
			set {
				if (mObjectId != value) {
					mObjectId = value;

					// Remove any adapter items associated with the current ObjectId
					mAdapterItems.Clear ();

					// Update the current UI
					UpdateUiAdapterItems ();
				}
			}
		}

		public DateTimeOffset ObjUpdatedTime {
			get {
				return mObjUpdatedTime;
			}
			set {
				if (mObjUpdatedTime != value) {
					mObjUpdatedTime = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the m data.
		/// </summary>
		/// <value>The m data.</value>
		protected ObjData<TObj> Data {
			get {
				return this.mData;
			}
			set {
				if (this.mData != value) {
					this.mData = value;

					var result = new List<IListItem> ();

					if (this.mData != null) {
						foreach (ObjSectionData<TObj> section in this.mData.VisibleSections) {
							PropertyDetailPageItem<TObj> item = new PropertyDetailPageItem<TObj> (section.Caption, section.Rows);
							// CanEdit is only fixed when the items are built.
							// UpdateConnectionState sets it again when the connection changes.
							item.CanEdit = this.AllowOfflineEditing || CoreManager.Instance.Machine.IsOnline;
							item.ShowIsRequiredIndicator = this.ShowIsRequiredIndicator;
							item.RowClicked += HandleRowClicked;

							result.Add (item);
						}
					}

					// One group item is built per visible section, and a null Data gives an empty
					// list. Assigning DataAdapterItems then runs GenerateAdapterItems, which
					// pushes the items to the list view.
					this.DataAdapterItems = result;
				}
			}
		}

		/// <summary>
		/// Gets or sets the adapter items.
		/// </summary>
		/// <value>The adapter items.</value>
		public List<IListItem> DataAdapterItems {
			get {
				return this.mDataAdapterItems;
			}
			set {
				if (this.mDataAdapterItems != value) {
					this.mDataAdapterItems = value;

					// Re-generate the adapter items
					this.GenerateAdapterItems ();
				}
			}
		}

		/// <summary>
		/// Gets or sets the adapter items.
		/// </summary>
		/// <value>The adapter items.</value>
		public List<IListItem> AdapterItems {
			get {
				return this.mAdapterItems;
			}
			set {
				if (this.mAdapterItems != value) {
					this.mAdapterItems = value;

					// Update UI
					this.UpdateUiAdapterItems ();
				}
			}
		}

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Description {
			get {
				return this.mDescription;
			}
			set {
				if (this.mDescription != value) {
					this.mDescription = value;

					// Update UI
					this.UpdateUiDescription ();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is dirty.
		/// A dirty state is one that there were something that the user has
		/// changed but not yet done the operation
		/// </summary>
		/// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
		public bool IsDirty {
			get {
				return this.mIsDirty;
			}
			set {
				if (this.mIsDirty != value) {
					this.mIsDirty = value;

					// Update UI
					this.UpdateUiIsDirty ();
				}
			}
		}

		int DataSavedId { get; set; }

		#endregion

		#region Helpers

		/// <summary>
		/// Generates the adapter items.
		/// </summary>
		protected virtual void GenerateAdapterItems ()
		{
			// A new list makes the AdapterItems setter see a different reference, so it always
			// fires. DataAdapterItems must not be null here, or AddRange throws.
			var originalItems = new List<IListItem> ();

			// Base
			originalItems.AddRange (DataAdapterItems);

			AdapterItems = originalItems;
			UpdateUiAdapterItems ();
		}

		#endregion

		#region UI

		/// <summary>
		/// Shows or hides the progress bar depending on the loading state.
		/// </summary>
		protected virtual void UpdateUiIsLoading ()
		{
			// Every UI update runs on the UI thread and does nothing unless the fragment is
			// resumed. OnResume replays all of them, so state set earlier, such as during OnCreate
			// restore, still reaches the views.
			this.RunOnUiThread (() => {
				if (this.IsResumed) {
					if (this.IsLoading) {
						this.mProgressBar.Visibility = ViewStates.Visible;
					} else {
						this.mProgressBar.Visibility = ViewStates.Gone;
					}
				}
			});
		}

		/// <summary>
		/// Updates the "Done" button from the loaded state.
		/// </summary>
		protected virtual void UpdateUiIsLoaded ()
		{
			this.RunOnUiThread (() => {
				if (this.IsResumed) {
					// The Done button is enabled only when the data is loaded, the user has
					// changed something and the server is not read-only. UpdateUiIsDirty and
					// InitializeTitleBar apply the same rule, so keep all three in step.
					this.mDoneBtn.Enabled = this.IsLoaded && this.IsDirty && !CoreManager.Instance.ServerSettings.ReadOnly;
				}
			});
		}

		/// <summary>
		/// Updates the ui description.
		/// </summary>
		protected void UpdateUiDescription ()
		{
			this.RunOnUiThread (() => {
				if (this.IsResumed) {
					this.mDescriptionTxt.Text = this.Description;
				}
			});
		}

		/// <summary>
		/// Updates the UI from being dirty.
		/// </summary>
		protected void UpdateUiIsDirty ()
		{
			this.RunOnUiThread (() => {
				if (this.IsResumed) {
					this.mDoneBtn.Enabled = this.IsLoaded && this.IsDirty && !CoreManager.Instance.ServerSettings.ReadOnly;
				}
			});
		}

		/// <summary>
		/// Updates the ui adapter items.
		/// </summary>
		protected virtual void UpdateUiAdapterItems ()
		{
			this.RunOnUiThread (() => {
				if (this.IsResumed && this.mAdapter != null) {
					// The adapter keeps its own copy of the items, so it is emptied and refilled.
					// The saved scroll position is applied after the refresh.
					this.mAdapter.Datas.Clear ();
					this.mAdapter.Datas.AddRange (AdapterItems);
					this.mAdapter.NotifyDataSetChanged ();
					BaseFragment.SetListViewScrollPosition (mListView, mListIndex, mListTop);
				}
			});
		}

		#endregion

		public override void OnSaveInstanceState (Bundle outState)
		{
			base.OnSaveInstanceState (outState);

			outState.PutInt ("ListIndex", this.mListIndex);
			outState.PutInt ("ListTop", this.mListTop);

			outState.PutString ("Description", this.Description);

			outState.PutBoolean ("IsDirty", this.IsDirty);
			outState.PutBoolean ("IsLoading", this.IsLoading);
			outState.PutBoolean ("IsLoaded", this.IsLoaded);

			outState.PutString ("OriginId", this.OriginId);
			outState.PutString ("LocationId", this.LocationId);
			outState.PutString ("ObjectId", this.ObjectId);

			SaveDateTimeOffset (outState, "ObjUpdatedTime", this.ObjUpdatedTime);

			// Data is kept outside the bundle by SaveManagedObject, which returns an id. The id is
			// stored in the bundle so OnCreate can fetch the object again, and OnDestroy releases
			// that id.
			this.DataSavedId = this.SaveManagedObject (outState, this.Data, this.DataSavedId);
			outState.PutInt ("DataSavedId", this.DataSavedId);
		}

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			if (savedInstanceState != null) {
				this.mListIndex = savedInstanceState.GetInt ("ListIndex");
				this.mListTop = savedInstanceState.GetInt ("ListTop");

				this.Description = savedInstanceState.GetString ("Description");

				this.IsDirty = savedInstanceState.GetBoolean ("IsDirty");
				this.IsLoading = savedInstanceState.GetBoolean ("IsLoading");
				this.IsLoaded = savedInstanceState.GetBoolean ("IsLoaded");

				this.OriginId = savedInstanceState.GetString ("OriginId");
				this.LocationId = savedInstanceState.GetString ("LocationId");
				// Setting ObjectId clears the adapter items. It must therefore run before Data is
				// restored, or the rebuilt groups would be wiped.
				this.ObjectId = savedInstanceState.GetString ("ObjectId");

				this.ObjUpdatedTime = RestoreDateTimeOffset (savedInstanceState, "ObjUpdatedTime");

				this.DataSavedId = savedInstanceState.GetInt ("DataSavedId");
				// The cast assumes the stored object was saved from this fragment's Data, so it is
				// an ObjData of TObj or null.
				this.Data = (ObjData<TObj>)this.RestoreManagedData (savedInstanceState, this.DataSavedId);
			}
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup root, Bundle bundle)
		{
			base.OnCreateView (inflater, root, bundle);

			// Create the view
			var oView = CreateView (inflater, root, bundle, Resource.Layout.detail_page_group);

			// Reference the list view
			mListView = oView.FindViewById<Android.Widget.ListView> (Resource.Id.Detail_ListView);

			// This handler is removed in OnDestroyView, so each created view is subscribed exactly
			// once.
			mListView.ScrollStateChanged += this.HandleScrollStateChanged;

			// Set the details of the adapter
			mListView.Adapter = mAdapter;

			// Progress bar
			mProgressBar = oView.FindViewById<Widget::ProgressBar> (Resource.Id.Detail_ProgressBar);

			// Description
			mDescriptionTxt = oView.FindViewById<Widget::TextView> (Resource.Id.Detail_Txt_Description);

			// Initialize title bar
			InitializeTitleBar ();

			return oView;
		}

		public override void OnDestroyView ()
		{
			mListView.ScrollStateChanged -= this.HandleScrollStateChanged;

			base.OnDestroyView ();		
		}

		public override void OnDestroy ()
		{
			base.OnDestroy ();

			FragmentsManagedDataManager.UnregisterUsage (DataSavedId);
		}

		public override void OnResume ()
		{
			base.OnResume ();

			// The list position is applied as soon as the fragment resumes, and again after the
			// adapter items are refilled below.
			this.mListView.SetSelectionFromTop (this.mListIndex, this.mListTop);

			this.UpdateUiIsLoading ();
			this.UpdateUiIsLoaded ();
			this.UpdateUiDescription ();
			this.UpdateUiIsDirty ();
			this.UpdateUiAdapterItems ();
		}

		/// <summary>
		/// On attach.
		/// </summary>
		/// <param name="context">Context.</param>
		public override void OnAttach (Context context)
		{
			base.OnAttach (context);

			// The adapter lives from attach to detach. OnCreateView hands it to the list view, and
			// code that runs after detach checks it for null.
			this.mAdapter = new BaseListAdapter<DetailPageViewType> (context);
		}

		public override void OnDetach ()
		{
			this.mAdapter.Dispose ();
			this.mAdapter = null;

			base.OnDetach ();
		}

		public override void OnPause ()
		{
			base.OnPause ();
		}

		void HandleRowClicked (object sender, ListItemRowClickEventArgs<ObjRowData<TObj>> e)
		{
			// A row can only be edited when neither the server nor the row is read-only. Container
			// groups go to HandleGroupContainerClick, which does nothing unless a subclass
			// overrides it.
			if (!CoreManager.Instance.ServerSettings.ReadOnly && !e.RowData.Metadata.ReadOnly) {
				if (e.RowData.Metadata.ValueType == ValueDataType.ContainerGroup) {
					HandleGroupContainerClick (sender, e.RowData.Property);
				} else {
					EditPropertyRow (e.RowData.Key, e.RowData.Property);
				}
			}
		}

		protected override void HandleGroupContainerClick (object sender, BaseObjProperty<TObj> property)
		{
		}

		/// <summary>
		/// Raises the cancel input event triggered when the user clicked the cancel button (the "X" button)
		/// </summary>
		void HandleOnCancelInputClicked (object sender, EventArgs e)
		{
			// How if user has made changes
			if (IsDirty) {
				// Create the dialog
				EventHandler<Android.Content.DialogClickEventArgs> onYes = (object ss, Android.Content.DialogClickEventArgs ee) => {
					// Confirming the discard pops the back stack twice. Leaving without changes
					// pops it only once.
					PopBackStack ();
					PopBackStack ();
				};

				ParentActivity.CreateAndShowAlert (
					Strings.App_Dialog_Confirmation,
					Strings.App_Dialog_Unsaved,
					Strings.App_Dialog_Yes,
					onYes,
					Strings.App_Dialog_No);

			} else {
				PopBackStack ();
			}
		}

		public override bool OnBackPressed ()
		{
			// How if user has made changes
			if (IsDirty) {
				EventHandler<Android.Content.DialogClickEventArgs> onYes = (object ss, Android.Content.DialogClickEventArgs ee) => {
					PopBackStack ();
					base.OnBackPressed ();
				};

				ParentActivity.CreateAndShowAlert (
					Strings.App_Dialog_Confirmation,
					Strings.App_Dialog_Unsaved,
					Strings.App_Dialog_Yes,
					onYes,
					Strings.App_Dialog_No);

				// Returning true keeps the activity from going back while the dialog is open.
				// Going back happens only if the user confirms.
				return true;
			} else {
				return base.OnBackPressed ();
			}
		}

		/// <summary>
		/// Raises the home button clicked event.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		protected override void OnHomeButtonClicked (object sender, HandledEventArgs e)
		{
			// How if user has made changes
			if (IsDirty) {
				EventHandler<Android.Content.DialogClickEventArgs> onYes = (object ss, Android.Content.DialogClickEventArgs ee) => {
					// Poorly used but we still need to do this in order to avoid asking again after we popped the back stack
					e.Handled = false;
					PopBackStack ();
					base.OnHomeButtonClicked (sender, e);
				};

				ParentActivity.CreateAndShowAlert (
					Strings.App_Dialog_Confirmation,
					Strings.App_Dialog_Unsaved,
					Strings.App_Dialog_Yes,
					onYes,
					Strings.App_Dialog_No);

				// Mark that the click still needs to wait
				e.Handled = true;
			}

			// This runs in both cases. When there are changes it receives Handled set to true, so
			// the base call does not leave yet.
			base.OnHomeButtonClicked (sender, e);
		}

		/// <summary>
		/// Raised when the scroll state of the list is changed
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		void HandleScrollStateChanged (object sender, Widget::AbsListView.ScrollStateChangedEventArgs e)
		{
			if (e.ScrollState == Widget::ScrollState.Idle) {
				// The position is read only when scrolling stops, so these fields hold the last
				// position at rest.
				this.mListIndex = BaseFragment.GetListViewScrollPosition (this.mListView, out this.mListTop);
			}
		}

		protected override void UpdateConnectionState (bool isOnline)
		{
			base.UpdateConnectionState (isOnline);

			// Update the items inside
			bool toBeUpdated = false;
			if (this.AdapterItems != null) {
				foreach (IListItem item in this.AdapterItems) {
					if (item != null) {
						IEditablePageAdapter container = item as IEditablePageAdapter;

						if (container != null) {
							// A group is editable whenever offline editing is allowed or the
							// device is online. With AllowOfflineEditing true, that means every
							// group.
							container.CanEdit = this.AllowOfflineEditing | isOnline;
							toBeUpdated = true;
						}
					}
				}

				if (toBeUpdated) {
					this.NotifyDataSetChanged ();
				}
			}
		}

		/// <summary>
		/// Notifies the data set changed.
		/// </summary>
		protected void NotifyDataSetChanged ()
		{
			if (this.mAdapter != null) {
				this.mAdapter.NotifyDataSetChanged ();
			}
		}

		/// <summary>
		/// Generates the change list. The value is a malleable dictionary of
		/// a given entity model in which all properties are of type string
		/// </summary>
		/// <returns>The change list.</returns>
		protected Dictionary<string, string> GetChangeList ()
		{
			var result = new Dictionary<string, string> ();

			// Data must not be null. Keys must be unique across all visible editable rows, because
			// Dictionary.Add throws on a duplicate.
			foreach (ObjSectionData<TObj> section in this.Data.VisibleSections) {
				foreach (ObjRowData<TObj> row in section.VisibleRows) {
					if (!row.Metadata.ReadOnly) {
						result.Add (row.Key, row.Property.ActualValue);
					}
				}
			}

			return result;
		}

		protected virtual void InitializeTitleBar ()
		{
			// FigureOut the buttons on the titlebar that we want to display
			mDoneBtn = TitleBarView.AddActionItem (Resource.Id.Menu_Save, Resource.Drawable.app_title_save_button, Strings.General_Menu_Save, HandleOnSaveInputClicked);
			mDoneBtn.Enabled = IsLoaded && IsDirty && !CoreManager.Instance.ServerSettings.ReadOnly;

			TitleBarView.AddActionItem (Resource.Id.Menu_Cancel, Resource.Drawable.ic_menu_close_clear_cancel, Strings.General_Menu_Cancel, HandleOnCancelInputClicked);
		}

		protected virtual bool PerformChecking ()
		{
			// This walks all sections but only their visible, editable rows. It stops at the first
			// failing row and shows a single alert, checking required values before min and max.
			foreach (ObjSectionData<TObj> section in this.Data.Sections) {
				List<ObjRowData<TObj>> rows = section.VisibleRows;

				foreach (ObjRowData<TObj> row in rows) {
					if (!row.Metadata.ReadOnly) {

						if (!row.Property.IsRequiredFieldFillIn ()) {
							String title = Strings.App_Dialog_Error_Title;
							String message = String.Format (Strings.Error_MessageNotDefined, row.Metadata.DisplayName);
							String buttonOK = Strings.App_Dialog_Ok;

							ParentActivity.CreateAndShowAlert (title, message, buttonOK);

							return false;
						}

						if (!row.Property.CheckMinMax ()) {
							String title = Strings.App_Dialog_Error_Title;
							String message = String.Format (Strings.Error_MessageOutOfRange, row.Metadata.DisplayName);
							String buttonOK = Strings.App_Dialog_Ok;

							ParentActivity.CreateAndShowAlert (title, message, buttonOK);

							return false;
						}
					}
				}
			}

			return true;
		}
	}
}
