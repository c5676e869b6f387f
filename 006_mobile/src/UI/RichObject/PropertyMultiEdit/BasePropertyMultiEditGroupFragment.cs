using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using VELSANIA.Core;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model.MultiEdit;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Main;
using VELSANIA.UI.RichObject.PropertyDetail;

namespace VELSANIA.UI.RichObject.PropertyMultiEdit
{
	/// <summary>
	/// Base property multi edit fragment.
	/// The base UI detail for properties of a work order type NoteGroup with multi edit feature.
	/// All other concrete property view types should extend from this base class and override certain methods if needed.
	/// * Generate All Row Item UI List (extends from a BaseListAdapter):
	/// 	* They needed to be declared during compile time where some additional (one or more) UI may needed to be added to the row item in runtime.
	/// 	* Each of the row in the list will represent a property item and based on that property item to generate the necessary UI as needed.
	/// 	* Some additional event data binding handling may need to be implemented as well.
	/// </summary>
	public abstract class BasePropertyMultiEditGroupFragment<TObj> : BasePropertyDetailFragment<TObj>
	{
		#region Local Variables
		/// <summary>
		/// The m done button.
		/// </summary>
		protected ImageButton mDoneBtn;
		/// <summary>
		/// The m progress bar.
		/// </summary>
		ProgressBar mProgressBar;
		/// <summary>
		/// Current scrolled position.
		/// </summary>
		/// <value>The m list top.</value>
		int mListTop = 0;
		/// <summary>
		/// The m list index.
		/// </summary>
		int mListIndex = 0;
		/// <summary>
		/// The m description.
		/// </summary>
		string mDescription;
		/// <summary>
		/// The m description txt.
		/// </summary>
		TextView mDescriptionTxt;
		/// <summary>
		/// The m list view.
		/// </summary>
		protected ListView mListView;

		/// <summary>
		/// The m is dirty.
		/// </summary>
		bool mIsDirty = false;
		/// <summary>
		/// The m is loading.
		/// </summary>
		bool mIsLoading = false;
		/// <summary>
		/// The m is loaded.
		/// </summary>
		bool mIsLoaded = false;

		/// <summary>
		/// The m OriginId.
		/// </summary>
		string mOriginId;
		/// <summary>
		/// The m LocationId.
		/// </summary>
		string mLocationId;
		/// <summary>
		/// The mObjectId.
		/// </summary>
		string mObjectId;

		/// <summary>
		/// The m data.
		/// </summary>
		BaseMultiEditObjectData<TObj> mMultiEditData;

		/// <summary>
		/// The m adapter items.
		/// </summary>
		List<IListItem> mAdapterItems = new List<IListItem>();
		/// <summary>
		/// The m data adapter.
		/// </summary>
		BaseListAdapter<MultiEditDetailPageViewType> mDataAdapter;

		#endregion

		#region Abstract or Virtual Local Methods

		/// <summary>
		/// Rolls the back value.
		/// </summary>
		protected abstract void RollBackKeyValue();

		/// <summary>
		/// Handle the Done button event that trigger the save input action.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments.</param>
		protected abstract void HandleOnSaveInputClicked(object sender, EventArgs e);

		/// <summary>
		/// Handle the close editing detail fragment and go back to the grid views.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments.</param>
		protected abstract void HandleOnCancelInputClicked(object sender, EventArgs e);

		/// <summary>
		/// Return true if this fragment manage to allows offline editing.
		/// </summary>
		/// <value><c>true</c> if allow offline editing; otherwise, <c>false</c>.</value>
		protected override bool AllowOfflineEditing
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Return false if this multi edit paga will not show the "asterisk" mean required.
		/// </summary>
		/// <value><c>true</c> if show is required indicator; otherwise, <c>false</c>.</value>
		protected override bool ShowIsRequiredIndicator
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Return always true in multi edit page, there is alway the case that the user may chane the property when the app data cache (after download) been clear.
		/// </summary>
		/// <value><c>true</c> if is sync update property; otherwise, <c>false</c>.</value>
		protected override bool IsSyncUpdateProperty
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region Data Encapsulation

		#region State

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Description
		{
			get { return mDescription; }
			set
			{
				if (mDescription == value)
					return;
				mDescription = value;
				UpdateUiDescription();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this page has unsaved changes.
		/// </summary>
		/// <value><c>true</c> if is dirty; otherwise, <c>false</c>.</value>
		public bool IsDirty
		{
			get { return mIsDirty; }
			set
			{
				if (mIsDirty == value)
					return;
				mIsDirty = value;
				UpdateUiIsDirty();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this page is loading.
		/// </summary>
		/// <value><c>true</c> if is loading; otherwise, <c>false</c>.</value>
		public bool IsLoading
		{
			get { return mIsLoading; }
			set
			{
				if (mIsLoading == value)
					return;
				mIsLoading = value;
				UpdateUiIsLoading();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this page is loaded.
		/// </summary>
		/// <value><c>true</c> if is loaded; otherwise, <c>false</c>.</value>
		public bool IsLoaded
		{
			get { return mIsLoaded; }
			set
			{
				if (mIsLoaded == value)
					return;
				mIsLoaded = value;
				UpdateUiIsLoaded();
			}
		}

		/// <summary>
		/// Gets or sets the origin identifier.
		/// </summary>
		/// <value>The origin identifier.</value>
		public override string OriginId
		{
			get { return mOriginId; }
			set
			{
				if (mOriginId == value)
					return;
				mOriginId = value;
			}
		}

		/// <summary>
		/// Gets or sets the location identifier.
		/// </summary>
		/// <value>The location identifier.</value>
		public override string LocationId
		{
			get { return mLocationId; }
			set
			{
				if (mLocationId == value)
					return;
				mLocationId = value;
			}
		}

		/// <summary>
		/// Gets or sets the object identifier.
		/// Changing it clears the displayed rows.
		/// </summary>
		/// <value>The object identifier.</value>
		public override string ObjectId
		{
			get { return mObjectId; }
			set
			{
				if (mObjectId == value)
					return;
				mObjectId = value;
				mAdapterItems.Clear();
				UpdateUiAdapterItems();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the values are set for all selected objects.
		/// </summary>
		public bool IsSetForAll { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether a save is in progress.
		/// </summary>
		public bool IsSaving { get; set; }
		#endregion

		#region Model (Was in DataModel.cs)

		/// <summary>
		/// Gets or sets the data.
		/// </summary>
		/// <value>The data.</value>
		public BaseMultiEditObjectData<TObj> Data
		{
			get { return mMultiEditData; }
			set
			{
				mMultiEditData = value;
				var list = new List<MultiEditRowData<TObj>>();
				if (mMultiEditData != null)
				{
					if (IsSetForAll)
					{
						list = mMultiEditData.GetGroupRows(ParentId).Where(p => p.ObjId == mMultiEditData.GetSelectedObjects().First().ObjId).ToList();
					}
					else
					{
						list = mMultiEditData.GetGroupRows(ParentId).Where(p => p.ObjId == ObjectId).ToList() ;
					}	
				}
				var item = new PropertyMultiEditPageItem<TObj>(list);
				item.RowClicked += HandleRowClick;
				AdapterItems = new List<IListItem> { item };
			}
		}
		#endregion

		#region Adapter

		/// <summary>
		/// Gets or sets the details adapter.
		/// This is the Adapter that underline the core control used by the UI fragment.
		/// </summary>
		/// <value>The details adapter.</value>
		public BaseListAdapter<MultiEditDetailPageViewType> DataAdapter
		{
			get { return mDataAdapter; }
			set
			{
				if (mDataAdapter == value)
					return;
				mDataAdapter = value;
			}
		}

		/// <summary>
		/// Gets or sets the adapter items.
		/// The sub items to be used by the adapter for row display.
		/// </summary>
		/// <value>The adapter items.</value>
		public List<IListItem> AdapterItems
		{
			get {
				return mAdapterItems;
			}
			set
			{ 
				if (mAdapterItems == value)
					return;
				mAdapterItems = value;
				UpdateUiAdapterItems();
			}
		}
		#endregion
		#endregion

		#region Binding Methods

		#region UI

		/// <summary>
		/// Updates the UI description.
		/// </summary>
		void UpdateUiDescription()
		{
			RunOnUiThread(delegate
			{
				if (IsResumed)
				{
					mDescriptionTxt.Text = Description;
				}
			}, "");
		}

		/// <summary>
		/// Updates the UI is dirty.
		/// </summary>
		void UpdateUiIsDirty()
		{
			RunOnUiThread(delegate
			{
				if (IsResumed)
				{
					if (IsDirty && !CoreManager.Instance.ServerSettings.ReadOnly)
						mDoneBtn.Enabled = true;
					else
						mDoneBtn.Enabled = false;
				}
			}, "");
		}

		/// <summary>
		/// Updates the UI is loading.
		/// </summary>
		protected virtual void UpdateUiIsLoading()
		{
			RunOnUiThread(delegate
			{
				if (IsResumed)
				{
					if (IsLoading)
						mProgressBar.Visibility = ViewStates.Visible;
					else
						mProgressBar.Visibility = ViewStates.Gone;
				}
			}, "");
		}

		/// <summary>
		/// Updates the UI is loaded.
		/// </summary>
		protected virtual void UpdateUiIsLoaded()
		{
			RunOnUiThread(delegate
			{
				if (IsResumed)
				{
					if ((!CoreManager.Instance.ServerSettings.ReadOnly && IsDirty))
						mDoneBtn.Enabled = true;
					else
						mDoneBtn.Enabled = false;
				}
			}, "");
		}

		/// <summary>
		/// Updates the UI adapter items.
		/// </summary>
		protected virtual void UpdateUiAdapterItems()
		{
			RunOnUiThread(delegate
			{
				if (IsResumed && DataAdapter != null)
				{
					DataAdapter.Datas.Clear();
					DataAdapter.Datas.AddRange(AdapterItems);
					DataAdapter.NotifyDataSetChanged();
					SetListViewScrollPosition(mListView, mListIndex, mListTop);
				}
			}, "");
		}

		#endregion
		#endregion

		#region Class Life Cycle
		#region State of the Editing Page
		int DataSavedId { get; set; }

		/// <summary>
		/// Called when [save instance state].
		/// </summary>
		/// <param name="outState">Out state.</param>
		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			// Remember data.
			outState.PutInt("ListTop", mListTop);
			outState.PutInt("ListIndex", mListIndex);

			outState.PutString("Description", Description);
			outState.PutBoolean("IsDirty", IsDirty);
			outState.PutBoolean("IsLoading", IsLoading);
			outState.PutBoolean("IsLoaded", IsLoaded);

			outState.PutString("OriginId", OriginId);
			outState.PutString("LocationId", LocationId);
			outState.PutString("ObjectId", ObjectId);

			outState.PutBoolean("IsSaving", IsSaving);
			outState.PutBoolean("IsSetForAll", IsSetForAll);
    
			DataSavedId = this.SaveManagedObject(outState, Data, DataSavedId);
			outState.PutInt("DataSavedId", DataSavedId);
		}

		/// <summary>
		/// Raises the create event.
		/// </summary>
		/// <param name="savedInstanceState">Saved instance state.</param>
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			if (savedInstanceState != null)
			{
				// Restore data.
				mListTop = savedInstanceState.GetInt("ListTop");
				mListIndex = savedInstanceState.GetInt("ListIndex");

				Description = savedInstanceState.GetString("Description");
				IsDirty = savedInstanceState.GetBoolean("IsDirty");
				IsLoading = savedInstanceState.GetBoolean("IsLoading");
				IsLoaded = savedInstanceState.GetBoolean("IsLoaded");
        
				OriginId = savedInstanceState.GetString("OriginId");
				LocationId = savedInstanceState.GetString("LocationId");
				ObjectId = savedInstanceState.GetString("ObjectId");

				IsSaving = savedInstanceState.GetBoolean("IsSaving");
				IsSetForAll = savedInstanceState.GetBoolean("IsSetForAll");
				DataSavedId = savedInstanceState.GetInt("DataSavedId");
				Data = (BaseMultiEditObjectData<TObj>) this.RestoreManagedData(savedInstanceState, DataSavedId);
			}
		}

		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		public override void OnDestroy()
		{
			base.OnDestroy();
			// Clear remember data.
			FragmentsManagedDataManager.UnregisterUsage(DataSavedId);
		}
		#endregion

		/// <summary>
		/// Raises the create view event.
		/// </summary>
		/// <returns>The create view.</returns>
		/// <param name="inflater">Inflater.</param>
		/// <param name="container">Container.</param>
		/// <param name="savedInstanceState">Saved instance state.</param>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = CreateView(inflater, container, savedInstanceState, Resource.Layout.multi_edit_detail_page_group);

			mListView = view.FindViewById<ListView>(Resource.Id.SowMultiEditDetail_ListView);
			mListView.ScrollStateChanged += HandleScrollStateChanged;
			if (DataAdapter == null)
			{
				DataAdapter = new BaseListAdapter<MultiEditDetailPageViewType>(Activity);
			}
			mListView.Adapter = DataAdapter;
			mProgressBar = view.FindViewById<ProgressBar>(Resource.Id.SowMultiEditDetail_ProgressBar);

			mDescriptionTxt = view.FindViewById<TextView>(Resource.Id.SowMultiEditDetail_Txt_Description);
			InitializeTitleBar();
			return view;
		}
    
		/// <summary>
		/// Raises the destroy view event.
		/// </summary>
		public override void OnDestroyView()
		{
			mListView.ScrollStateChanged -= HandleScrollStateChanged;
			base.OnDestroyView();
		}
    
		/// <summary>
		/// Raises the resume event.
		/// </summary>
		public override void OnResume()
		{
			base.OnResume();
			SetListViewScrollPosition(mListView, mListIndex, mListTop);
			UpdateUiIsLoading();
			UpdateUiIsLoaded();
			UpdateUiDescription();
			UpdateDirtyFlag();
			UpdateUiIsDirty();
			UpdateUiAdapterItems();
		}
    
		/// <summary>
		/// Raises the detach event.
		/// </summary>
		public override void OnDetach()
		{
			mDataAdapter = null;
			base.OnDetach();
		}
		#endregion

		#region View Events

		/// <summary>
		/// Handles the row click.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments.</param>
		protected void HandleRowClick(object sender, ListItemRowClickEventArgs<MultiEditRowData<TObj>> e)
		{
			if (IsSaving)
				return;
			if (!CoreManager.Instance.ServerSettings.ReadOnly && !e.RowData.CurrentProperty.Metadata.ReadOnly)
			{
				if (e.RowData.ValueType == ValueDataType.ucaGroup)
				{
					this.HandleGroupContainerClick(sender, e.RowData.CurrentProperty);
				}
				else
				{
					EditPropertyRow(e.RowData.Key, e.RowData.CurrentProperty);
				}
			}

		}

		protected override void HandleGroupContainerClick(object sender, BaseObjProperty<TObj> property)
		{
			// Do nothing.
		}
		/// <summary>
		/// Raises the back pressed event.
		/// </summary>
		/// <returns><c>true</c>, if back pressed was oned, <c>false</c> otherwise.</returns>
		public override bool OnBackPressed()
		{
			if (IsDirty)
			{
				EventHandler<DialogClickEventArgs> handler = (ss, ee) => 
				{
					RollBackKeyValue();
					PopBackStack();
					base.OnBackPressed();
				};

				ParentActivity.CreateAndShowAlert(Strings.App_Dialog_Confirmation, Strings.App_Dialog_Unsaved,
												  Strings.App_Dialog_Yes, handler,
												  Strings.App_Dialog_No);
				return true;
			}
			return base.OnBackPressed();
		}

		/// <summary>
		/// Raises the home button clicked event.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments.</param>
		protected override void OnHomeButtonClicked(object sender, System.ComponentModel.HandledEventArgs e)
		{
			if (IsDirty)
			{
				EventHandler<DialogClickEventArgs> handler = (ss, ee) =>
				{
					e.Handled = false;
					RollBackKeyValue();
					PopBackStack();
					base.OnHomeButtonClicked(sender, e);
				};

				ParentActivity.CreateAndShowAlert(Strings.App_Dialog_Confirmation, Strings.App_Dialog_Unsaved,
												  Strings.App_Dialog_Yes, handler,
												  Strings.App_Dialog_No);
				e.Handled = true;
			}
			base.OnHomeButtonClicked(sender, e);
		}

		/// <summary>
		/// Handle the scroll state change event and remember the scroll position.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Arguments.</param>
		void HandleScrollStateChanged(object sender, AbsListView.ScrollStateChangedEventArgs e)
		{
			if (e.ScrollState == ScrollState.Idle)
			{
				mListIndex = GetListViewScrollPosition(mListView, out mListTop);
			}
		}
		#endregion

		#region Starting Point

		/// <summary>
		/// Initializes the title bar.
		/// </summary>
		protected virtual void InitializeTitleBar()
		{
			// Add the Done button
			mDoneBtn = TitleBarView.AddActionItem(Resource.Id.Menu_Save, Resource.Drawable.app_title_save_button,
			                              Strings.General_Menu_Save, HandleOnSaveInputClicked);
			if (IsDirty && !CoreManager.Instance.ServerSettings.ReadOnly)
				mDoneBtn.Enabled = true;
			else
				mDoneBtn.Enabled = false;

			// Add the Cancel button
			TitleBarView.AddActionItem(Resource.Id.Menu_Cancel, Resource.Drawable.ic_menu_close_clear_cancel,
			                           Strings.General_Menu_Cancel, HandleOnCancelInputClicked);
		}
		#endregion

		#region Functions

		/// <summary>
		/// Gets the display name of the property.
		/// </summary>
		/// <returns>The property display name.</returns>
		public string GetPropertyDisplayName()
		{
			return mMultiEditData.GetCurrentProperty().Metadata.DisplayName;
		}

		/// <summary>
		/// Generates the table.
		/// </summary>
		protected void GenerateTable()
		{
			Data = mMultiEditData;
			IsLoading = false;
			IsLoaded = true;
		}

		/// <summary>
		/// Performs the checking.
		/// </summary>
		/// <returns><c>true</c>, if checking was performed, <c>false</c> otherwise.</returns>
		protected bool PerformChecking()
		{
			List<MultiEditRowData<TObj>> multiEditRowDatas = IsSetForAll ? Data.GetAllGroupRows() : Data.GetGroupRowsWithObjectId(ObjectId);
			foreach (var rowData in multiEditRowDatas)
			{
				if (!rowData.CurrentProperty.Metadata.ReadOnly)
				{
					if (!rowData.CurrentProperty.IsRequiredFieldFillIn())
					{
						if (ParentActivity != null)
						{
							string title = Strings.App_Dialog_Error_Title;
							string message = string.Format(Strings.Error_MessageNotDefined, rowData.CurrentProperty.Metadata.DisplayName);
							string button = Strings.App_Dialog_Ok;
							ParentActivity.CreateAndShowAlert(title, message, button);
						}
						return false;
					}

					if (!rowData.CurrentProperty.CheckMinMax())
					{
						if (ParentActivity != null)
						{
							string title = Strings.App_Dialog_Error_Title;
							string message = string.Format(Strings.Error_MessageOutOfRange, rowData.CurrentProperty.Metadata.DisplayName);
							string button = Strings.App_Dialog_Ok;
							ParentActivity.CreateAndShowAlert(title, message, button);
						}
						return false;
					}
				}
			}
			return true;
		}
    
		/// <summary>
		/// Updates the dirty flag.
		/// </summary>
		void UpdateDirtyFlag()
		{
			int count = 0;
			if (string.IsNullOrEmpty(ObjectId))
			{
				count = Data.GetGroupRows(ParentId).Where(p => p.IsDirty).Count();
			}
			else
			{
				count = Data.GetGroupRows(ParentId).Where(p => p.IsDirty && p.ObjId == ObjectId).Count();
			}	
			IsDirty = count > 0;
		}

		#endregion
	}
}
