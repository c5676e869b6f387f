/*
 * Shows change-log rows in a grid, with column sorting, a search box in the title bar, a loading
 * indicator, a detail screen and child screens for picking, reordering, filtering and removing
 * data. mController.GetData raises OnLoading and then OnData; HandleOnData assigns DataSet, which
 * sorts by the controller's saved key and direction and derives DisplayDataSet, and that setter
 * pushes rows to the grid on the UI thread. mDataUpdateController decides when to reload: it runs
 * between OnResume and OnPause, its DataUpdateRequired event calls LoadData, and child-screen
 * callbacks set flags on it. State survives recreation through a Bundle and managed-object ids.
 * mController is only assigned here when restoring, so on a fresh start a subclass has to set it
 * before OnResume.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using Common.Util;
using VELSANIA.Core.Main;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.Main.ChangeLog.Summary;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.UI.Common.Controls;
using static VELSANIA.UI.Common.Controls.AppTitleBar;
using VELSANIA.UI.Common.Controls.GridView2;
using VELSANIA.UI.Main.ChangeLog.Detail;
using VELSANIA.UI.RichObject.PropertyReorder;
using VELSANIA.UI.RichObject.PropertySelection;
using VELSANIA.Core.Grid;
using VELSANIA.UI.RichObject.PropertySearchCriteria;
using VELSANIA.UI.Main.LeftMenu;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.UI.Main.ChangeLog;
using android.slidingmenu.lib;
using VELSANIA.Core.Main.ChangeLog.Detail;

namespace VELSANIA.UI.Main.ChangeLog.Summary
{
	public abstract class BaseChangeLogSummaryFragment<TSelectedMetadatasTable> : BaseFragment, IChangeLogSummaryFragment, 
		ChangeLogSummaryRemoveFragment.IChangeLogSummaryRemoveFragmentListener,
		PropertySelectionFragment.IPropertySelectionFragmentListener,
		PropertyReorderFragment.IPropertyReorderFragmentListener where TSelectedMetadatasTable : BaseSelectedMetadatasTable, new()
	{
		/// <summary>
		/// True while mDataSet may not follow the controller's current sort; set by a header click
		/// and cleared once mDataSet is sorted again.
		/// </summary>
		private bool mNeedSort = true;
		private string mTitle;
		private string mGeneralSearch;
		private string mSelectKeyValues;
		private string mSortKeyValues;
		private ProgressBar mProgressBar;
		private Grid mGrid;
		/// <summary>
		/// Last known grid scroll offsets, captured when state is saved and reapplied in OnResume.
		/// </summary>
		private int mGridScrollX = 0;
		private int mGridScrollY = 0;
		/// <summary>
		/// Passed to Grid.SetData and cleared after the first push, so only the first push after a
		/// new view or a new DataSet counts as new data.
		/// </summary>
		private bool mIsNewDataSet;
		private ChangeLogSummaryRightMenuFragment mRightMenu;
		protected BaseChangeLogSummaryController<TSelectedMetadatasTable> mController;
		private ChangeLogSummaryDataUpdateController mDataUpdateController;
		private string mSearchHint;
		private string mSearchKey;
		/// <summary>
		/// mDataSet is the full sorted set; mDisplayDataSet is what the grid shows, either that
		/// same instance or a filtered copy while searching.
		/// </summary>
		private GridDataSet mDataSet;
		private GridDataSet mDisplayDataSet;


		private bool mIsLoading = false;
		/// <summary>
		/// The setter redraws only when the value changes; the redraw is posted through
		/// RunOnUiThread.
		/// </summary>
		public bool IsLoading
		{
			get
			{
				return mIsLoading;
			}
			set 
			{
				if (mIsLoading != value)
				{
					mIsLoading = value;
					UpdateUiIsLoading();
				}
			}
		}

		private bool mIsLoaded = false;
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

		public string SearchHint
		{
			get 
			{
				return mSearchHint;
			}

			set
			{
				mSearchHint = value;
				UpdateUiSearchHint();
			}
		}

		/// <summary>
		/// A new key filters only once data is loaded; it first re-sorts mDataSet if a header click
		/// left it unsorted, then shows a filtered copy in search mode or the full set otherwise.
		/// </summary>
		public string SearchKey
		{
			get
			{
				return mSearchKey;
			}

			set
			{
				if (mSearchKey != value)
				{
					mSearchKey = value;
					if (IsLoaded)
					{
						if (mNeedSort)
						{
							mDataSet = GetSortedDataSet(mDataSet,mController.ChangeLogSummarySortedColumnKey, (ListSortDirection) mController.ChangeLogSummarySortDirection);
							mNeedSort = false;
						}
						if(TitleBarView.Mode == TitleBarMode.Search)
						{
							DisplayDataSet = GetSearchDataSet(mDataSet,SearchKey,true);
						}
						else
						{
							DisplayDataSet = mDataSet;
						}
					}
				}
			}
		}

		/// <summary>
		/// Reference comparison, so assigning the current instance does nothing; Sort works on the
		/// given set itself and that same instance is stored.
		/// </summary>
		public GridDataSet DataSet
		{
			get 
			{
				return mDataSet;
			}
			set
			{
				if (value != mDataSet)
				{
					mDataSet = GetSortedDataSet(value, mController.ChangeLogSummarySortedColumnKey, (ListSortDirection) mController.ChangeLogSummarySortDirection);
					mIsNewDataSet = true;
					mNeedSort = false;

					if(TitleBarMode == TitleBarMode.Search)
					{
						DisplayDataSet = GetSearchDataSet(mDataSet,SearchKey,true);
					}
					else
					{
						DisplayDataSet = mDataSet;
					}
					UpdateSearchInput();
				}
			}
		}

		/// <summary>
		/// A change is drawn at once only while the fragment is resumed; otherwise OnResume draws
		/// it.
		/// </summary>
		public GridDataSet DisplayDataSet
		{
			get 
			{
				return mDisplayDataSet;
			}
			set
			{
				if (value != mDisplayDataSet)
				{
					mDisplayDataSet = value;
					UpdateUiDisplayDataSet();
				}
			}
		}

		/// <summary>
		/// Ids returned by SaveManagedObject are kept and passed back on the next save, and stored
		/// in the Bundle so RestoreManagedData can look the objects up again.
		/// </summary>
		private int DataSetSavedId { get; set; }
		private int DisplayDataSetSavedId { get; set; }
		private int RequestId { get; set; }
		private int ControllerSavedId { get; set; }
		private int DataUpdateControllerSavedId { get; set; }

		/// <summary>
		/// The grid is read only while its view exists; otherwise the offsets from the last save
		/// are written again.
		/// </summary>
		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			ControllerSavedId = SaveManagedObject(outState, mController, ControllerSavedId);
			outState.PutInt("ControllerSavedId", ControllerSavedId);

			outState.PutBoolean("IsNewDataSet", mIsNewDataSet);
			outState.PutBoolean("NeedSort", mNeedSort);
			if (mGrid != null)
			{
				mGridScrollX = mGrid.GetScrollX();
				mGridScrollY = mGrid.GetScrollY();
			}
			outState.PutInt("GridScrollX", mGridScrollX);
			outState.PutInt("GridScrollY", mGridScrollY);

			outState.PutString("SearchHint", SearchHint);
			outState.PutString("SearchKey", SearchKey);
			outState.PutString("SearchHint", SearchHint);

			DataSetSavedId = SaveManagedObject(outState, DataSet, DataSetSavedId);
			outState.PutInt("DataSetSavedId", DataSetSavedId);

			DisplayDataSetSavedId = SaveManagedObject(outState, DisplayDataSet, DisplayDataSetSavedId);
			outState.PutInt("DisplayDataSetSavedId", DisplayDataSetSavedId);

			outState.PutBoolean("IsLoading", IsLoading);
			outState.PutBoolean("IsLoaded", IsLoaded);
			outState.PutInt("RequestId", RequestId);

			DataUpdateControllerSavedId = SaveManagedObject(outState, mDataUpdateController, DataUpdateControllerSavedId);
			outState.PutInt("DataUpdateControllerSavedId", DataUpdateControllerSavedId);
		}

		/// <summary>
		/// HasOptionsMenu is set before base.OnCreate so the options menu is built for this
		/// fragment.
		/// </summary>
		public override void OnCreate(Bundle savedInstanceState)
		{
			HasOptionsMenu = true;

			base.OnCreate(savedInstanceState);
			mTitle = Strings.ChangeLogSummary_Title;
			mGeneralSearch = Strings.General_Search;
			mSelectKeyValues = Strings.RightMenu_KeyInfo_Option_SelectKV;
			mSortKeyValues = Strings.RightMenu_KeyInfo_Option_SortKV;


			if (savedInstanceState != null)
			{
				// The controller is restored first because the DataSet setter reads its sort key
				// and direction.
				ControllerSavedId = savedInstanceState.GetInt("ControllerSavedId");
				mController = (BaseChangeLogSummaryController<TSelectedMetadatasTable>)RestoreManagedData(savedInstanceState, ControllerSavedId);

				mIsNewDataSet = savedInstanceState.GetBoolean("IsNewDataSet");
				mNeedSort = savedInstanceState.GetBoolean("NeedSort");
				mGridScrollX = savedInstanceState.GetInt("GridScrollX");
				mGridScrollY = savedInstanceState.GetInt("GridScrollY");

				// IsLoaded is still false here, so restoring SearchKey filters nothing.
				SearchHint = savedInstanceState.GetString("SearchHint");
				SearchKey = savedInstanceState.GetString("SearchKey");
				SearchHint = savedInstanceState.GetString("SearchHint");

				DataSetSavedId = savedInstanceState.GetInt("DataSetSavedId");
				// The DataSet setter also derives a display set and resets the search hint; the
				// restored DisplayDataSet below then replaces that display set.
				DataSet = (GridDataSet)RestoreManagedData(savedInstanceState, DataSetSavedId);

				DisplayDataSetSavedId = savedInstanceState.GetInt("DisplayDataSetSavedId");
				DisplayDataSet = (GridDataSet)RestoreManagedData(savedInstanceState, DisplayDataSetSavedId);

				IsLoading = savedInstanceState.GetBoolean("IsLoading");
				IsLoaded = savedInstanceState.GetBoolean("IsLoaded");
				RequestId = savedInstanceState.GetInt("RequestId");

				DataUpdateControllerSavedId = savedInstanceState.GetInt("DataUpdateControllerSavedId");
				mDataUpdateController = (ChangeLogSummaryDataUpdateController)RestoreManagedData(savedInstanceState, DataUpdateControllerSavedId);
			}
			else
			{
				SearchHint = mGeneralSearch;
				mDataUpdateController = new ChangeLogSummaryDataUpdateController();
			}


			// A positive RequestId means a child screen was open; registering again lets its
			// results reach the recreated fragment.
			if (RequestId > 0)
			{
				FragmentsEventManager.Instance.RegisterTargetListener(RequestId, this);
			}
		}


		public override void OnDestroy()
		{
			base.OnDestroy();
			FragmentsEventManager.Instance.UnregisterTarget(RequestId);
		}

		/// <summary>
		/// Marks the data as new so the first push to the freshly inflated grid counts as a full
		/// load.
		/// </summary>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View contentView = CreateView(inflater, container, savedInstanceState, Resource.Layout.change_log_view);
			
			mIsNewDataSet = true;
			mGrid = contentView.FindViewById<Grid>(Resource.Id.grid);
			mGrid.ColumnHeaderClick += HandleColumnHeaderClick;
			mGrid.ItemClick += HandleItemClick;
			mProgressBar = (ProgressBar) contentView.FindViewById(Resource.Id.ChangeLogSummary_ProgressBar);

			InitializeTitleBar();

			return contentView;
		}

		public override void OnDestroyView()
		{
			mGrid.ItemClick -= HandleItemClick;
			base.OnDestroyView();
		}

		/// <summary>
		/// Handlers attach here and detach in OnPause; UI changes skipped while paused are replayed
		/// from the stored state before updates start.
		/// </summary>
		public override void OnResume()
		{
			base.OnResume();
			mController.RefreshSearchableMetadatas();
			mController.OnData += HandleOnData;
			mController.OnLoading += HandleOnLoading;
			mDataUpdateController.DataUpdateRequired += HandleDataUpdateRequired;

			mGrid.ScrollMainScrollViewTo(mGridScrollX, mGridScrollY);
			UpdateUiIsLoading();
			UpdateUiIsLoaded();
			UpdateUiDisplayDataSet();
			UpdateUiSearchHint();

			mDataUpdateController.Start(false);
		}

		void HandleDataUpdateRequired(object sender, DataUpdateRequiredEventArgs e)
		{
			LoadData();
		}

		/// <summary>
		/// Stops updates and detaches in the reverse of OnResume, so no callback reaches a paused
		/// fragment.
		/// </summary>
		public override void OnPause()
		{
			base.OnPause();
			mDataUpdateController.Stop();
			mDataUpdateController.DataUpdateRequired -= HandleDataUpdateRequired;
			mController.OnData -= HandleOnData;
			mController.OnLoading -= HandleOnLoading;
			ParentActivity.HideSoftKeyboard(View);
		}

		/// <summary>
		/// Every UpdateUi method drops its work unless the fragment is resumed; OnResume calls them
		/// again to catch up.
		/// </summary>
		private void UpdateUiIsLoading()
		{
			RunOnUiThread(() =>
				{
					if (IsResumed)
					{
						if (IsLoading)
						{
							mProgressBar.Visibility = ViewStates.Visible;
						}
						else
						{
							mProgressBar.Visibility = ViewStates.Gone;
						}
						mGrid.Enabled = !IsLoading;
					}
				});
		}

		private void UpdateUiIsLoaded()
		{
			RunOnUiThread(() =>
				{
					if (IsResumed)
					{
					}
				});
		}

		private void UpdateUiSearchHint()
		{
			RunOnUiThread(() =>
				{
					if (IsResumed)
					{
						TitleBarView.SearchHint = SearchHint;
					}
				});
		}
			
		/// <summary>
		/// Pushes the display set, clears the new-data flag, then redraws sort cursors and the row
		/// count in the title.
		/// </summary>
		private void UpdateUiDisplayDataSet()
		{
			RunOnUiThread(() =>
				{
					if (IsResumed)
					{
						if (DisplayDataSet != null)
						{
							mGrid.SetData(DisplayDataSet, mIsNewDataSet);
							mIsNewDataSet = false;
							mGrid.UpdateSortCursors(mController.ChangeLogSummarySortedColumnKey, (ListSortDirection)mController.ChangeLogSummarySortDirection);
							UpdateTitleText();
						}
					}
				});
		}

		public override Android.Support.V4.App.Fragment GetLeftMenuFragment() 
		{
			return new VELSANIA.UI.Main.LeftMenu.LeftMenuFragment(PluginsHost);
		}

		/// <summary>
		/// Built once and cached; OnRightMenuShowing reads mRightMenu, which this method assigns.
		/// </summary>
		public override Android.Support.V4.App.Fragment GetRightMenuFragment() 
		{
			if (mRightMenu == null)
			{
				mRightMenu = new ChangeLogSummaryRightMenuFragment(this);
			}
			return mRightMenu;
		}

		protected override void OnRightMenuShowing(Android.Support.V4.App.Fragment rightMenuFragment)
		{
			base.OnRightMenuShowing(rightMenuFragment);
			// Empty when there is no data or every section has no rows; All over zero sections
			// also gives true.
			mRightMenu.IsEmpty = ((this.DataSet != null && this.DataSet.Sections != null) ? this.DataSet.Sections.All(s => s.Value.Rows.Values.Count <= 0) : true);
		}

		private void InitializeTitleBar()
		{
			UpdateTitleText();
			TitleBarIcon = Resource.Drawable.ic_menu_main_change_log;
			TitleBarView.EditTxt.ImeOptions = ImeAction.Done;
			TitleBarView.AddActionItem(1, Resource.Drawable.ic_menu_search, Strings.ChangeLogSummary_Title, HandleSearchClicked);
		}

		/// <summary>
		/// mTitle takes the row count summed over sections as {0}; sections of 3 and 4 rows give 7.
		/// </summary>
		private void UpdateTitleText()
		{
			if (mDisplayDataSet != null)
			{
				TitleBarTitle = string.Format(mTitle, mDisplayDataSet.Sections.Sum(s => s.Value.Rows.Count));
			}
			else
			{
				TitleBarTitle = string.Format(mTitle, 0);
			}
		}

		/// <summary>
		/// Success stores the data and marks it loaded; Error shows an alert on the UI thread; both
		/// report IsSuccess to the update controller. Loading changes nothing, yet every state
		/// reaches the final line that hides the indicator.
		/// </summary>
		void HandleOnData(object sender, ChangeLogSummaryEventArgs e)
		{
			D.LogD("HandleOnData - Start {0}", e);
			switch (e.State)
			{
				case global::Common.Data.ResultState.DataSuccess:

					DataSet = e.Data;
					this.mDataUpdateController.SetDataRefreshed(e.IsSuccess);
					IsLoaded = true;
					break;
				case global::Common.Data.ResultState.Error:
					RunOnUiThread(() =>
						{
							CommonErrorHelper errHelper = new CommonErrorHelper();
							string errTitle = errHelper.GetErrorTitle(e.ErrData, string.Empty);
							string errMessage = errHelper.GetErrorMessage(e.ErrData, Strings.Error_GetData);
							string okBtn = Strings.App_Dialog_Ok;

							ParentActivity.CreateAndShowAlert(errTitle, errMessage, okBtn, null,null,null,null,null);
						});
						this.mDataUpdateController.SetDataRefreshed(e.IsSuccess);

					break;
				case global::Common.Data.ResultState.Loading:

					break;
			}
			IsLoading = false;
			D.LogD("HandleOnData - End {0}", e);
		}

		void HandleOnLoading(object sender)
		{
			IsLoading = true;
		}

		/// <summary>
		/// Clicking the sorted column flips its direction and any other column starts ascending:
		/// sorted by A ascending, clicking A gives descending and clicking B gives B ascending. The
		/// shown set is sorted in place and mNeedSort makes the next key change re-sort mDataSet
		/// too.
		/// </summary>
		void HandleColumnHeaderClick (object sender, ColumnHeaderClickEventArgs e)
		{
			string key = e.Column.Key;
			
			ListSortDirection sortDirection = ListSortDirection.Ascending;
			
			if (key == this.mController.ChangeLogSummarySortedColumnKey)
			{
				sortDirection = (this.mController.ChangeLogSummarySortDirection == (int)ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending);
			}
			else
			{
				sortDirection = ListSortDirection.Ascending;
			}

			if (DisplayDataSet != null)
			{
				mNeedSort = true;
				DisplayDataSet = GetSortedDataSet(DisplayDataSet, key, sortDirection);

				mGrid.Adapter.NotifyDataSetChanged();
			}
			// The new order is stored in the controller, and the cursors are drawn from the stored
			// values.
			mController.UpdateChangeLogSortSettings(e.Column.Key, (int)sortDirection);
			mGrid.UpdateSortCursors(this.mController.ChangeLogSummarySortedColumnKey, (ListSortDirection) this.mController.ChangeLogSummarySortDirection);
		}


		/// <summary>
		/// Rows whose Id does not parse as an int open nothing.
		/// </summary>
		void HandleItemClick (object sender, RowClickEventArgs e)
		{
			GridRowData row = e.RowData;
			int orderId = -1;
			if (int.TryParse(row.Id, out orderId))
			{
				mDataUpdateController.SetManualRefresh(false);
				ParentActivity.SwitchContent(ChangeLogDetailFragment.NewInstance(orderId), BaseSlidingActivity.EChangeFragmentType.SlidingMenu);
			}
		}

		void HandleSearchClicked (object sender, EventArgs e)
		{
			TitleBarMode = TitleBarMode.Search;
		}

		/// <summary>
		/// Each text change goes through the SearchKey setter, so the grid filters as the user
		/// types.
		/// </summary>
		protected override void HandleActionbarEditTextChanged(object sender, AppBarTextChangedEventArgs e)
		{
			base.HandleActionbarEditTextChanged(sender, e);
			SearchKey = e.Text;
		}

		#region IPropertySelectionFragmentListener

		public void OnPropertySelectionValueChanged(object sender, string key, bool isSelected)
		{

		}

		/// <summary>
		/// Child-screen results only set flags; mDataUpdateController decides whether to raise
		/// DataUpdateRequired.
		/// </summary>
		public void OnPropertySelectionUpdated(object sender, EventArgs e)
		{
			this.mDataUpdateController.SetPropertySelectionUpdated(false);
		}
		#endregion
		#region PropertyReorderFragment.IPropertyReorderFragmentListener

		public void OnPropertyReorderUpdated(object sender, EventArgs e)
		{
			this.mDataUpdateController.SetPropertyReorderUpdated(false);
		}
		#endregion
		#region ChangeLogSummaryRemoveFragment.IChangeLogSummaryRemoveFragmentListener

		public void OnChangeLogDataRemoved(object sender, EventArgs e)
		{
			this.mDataUpdateController.SetDataRemoved(true);
		}
		#endregion

		#region IChangeLogSummaryFragment

		/// <summary>
		/// Does not load directly; the update controller raises DataUpdateRequired, which calls
		/// LoadData.
		/// </summary>
		public void RefreshData()
		{
			this.mDataUpdateController.SetManualRefresh(true);
		}

		/// <summary>
		/// IsLoaded is cleared first so search input stops filtering the old set until new data
		/// arrives.
		/// </summary>
		public void LoadData()
		{
			IsLoaded = false;
			mController.GetData();
			IsLoading = true;
		}

		/// <summary>
		/// Plain text input without suggestions, and the hint goes back to the general search text.
		/// </summary>
		private void UpdateSearchInput()
		{
			TitleBarSearchInputTypeFlag = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions;
			SearchHint = mGeneralSearch;
		}

		/// <summary>
		/// Sorts the given set in place and returns it, or null for null. Only the change-log id
		/// column gets a SemiNumericComparer as the first comparer; other columns pass null there,
		/// and both pass one as the last argument.
		/// </summary>
		private GridDataSet GetSortedDataSet(GridDataSet dataset, string sortColumnKey, ListSortDirection sortDirection)
		{
			if (dataset != null)
			{
				if (sortColumnKey == new ChangeLogIdProperty().Metadata.Id)
				{
					dataset.Sort(sortColumnKey, sortDirection, new global::Common.Comparer.SemiNumericComparer(false), true, new global::Common.Comparer.SemiNumericComparer(false));
				}
				else
				{
					dataset.Sort(sortColumnKey, sortDirection, null, true, new global::Common.Comparer.SemiNumericComparer(false));
				}
			}
			return dataset;
		}

		/// <summary>
		/// With copyData, builds a new set that shares Columns and copies each section, so
		/// replacing Rows leaves mDataSet untouched. Within each section it keeps rows whose value
		/// in any searchable column contains the key, ignoring case. With key "ab" and searchable
		/// columns A and B, a row with A "xAbc" and one with B "AB" stay and a row matching neither
		/// goes. With no searchable ids every section ends empty.
		/// </summary>
		private GridDataSet GetSearchDataSet(GridDataSet dataset, string searchKey, bool copyData)
		{
			GridDataSet dataSetToReturn = dataset;
			if (dataset != null && searchKey != null)
			{
                if (copyData)
                {
                    dataSetToReturn = new GridDataSet();
                    dataSetToReturn.Columns = dataset.Columns;

                    foreach (KeyValuePair<string, GridSectionData> section in dataset.Sections)
                    {
                        GridSectionData copySection = new GridSectionData(section.Value, true);
                        dataSetToReturn.Sections.Add(section.Key, copySection);
                    }
                }

                // Read from the controller, which OnResume refreshes through
                // RefreshSearchableMetadatas.
                List<string> allSearchableMetadataIds = mController.SearchableMetadatas;

                var dicRowsToReturn = new Dictionary<string, GridRowData>();
                foreach (KeyValuePair<string, GridSectionData> section in dataSetToReturn.Sections)
                {
                    dicRowsToReturn = new Dictionary<string, GridRowData>();
                    IEnumerable<KeyValuePair<string, GridRowData>> rowsWithCells = section.Value.Rows.Where(x => x.Value.Cells.Any(s => allSearchableMetadataIds.Contains(s.Key)));

                    foreach (var smid in allSearchableMetadataIds) //Just search in allowed columns
                    {
                        var dic = rowsWithCells
                                      .Where(j => j.Value.Cells[smid].Value.ToUpper().Contains(searchKey.ToUpper()))
                                      .ToDictionary(v => v.Key, v => v.Value);

                        // The first non-empty match set is taken as is; later ones are merged by
                        // key with Union.
                        if (dicRowsToReturn.Count == 0)
                        {
                            dicRowsToReturn = dic;
                        }
                        else
                        {
                            dicRowsToReturn = dicRowsToReturn.Union(dic).ToDictionary(v => v.Key, v => v.Value);

                        }
                    }
                    section.Value.Rows = dicRowsToReturn;
                }
            }
			return dataSetToReturn;
		}

		/// <summary>
		/// Each Show and Remove method registers this fragment as the target listener, keeps the id
		/// in RequestId and on the child fragment so OnCreate can register again after recreation,
		/// then switches to the child screen.
		/// </summary>
		public void ShowFilterColumnSelection()
		{
			PropertySearchCriteriaController<TSelectedMetadatasTable> psc = new PropertySearchCriteriaController<TSelectedMetadatasTable>(mController.GetSummaryPropertiesMetadatas());
			PropertySearchCriteriaFragment fragment = PropertySearchCriteriaFragment.NewInstance(psc, Strings.SearchCriteria_Title, Strings.SearchCriteria_Description);
			RequestId = fragment.SavedEventListenerId = FragmentsEventManager.Instance.RegisterTargetListener(this);
			ParentActivity.SwitchContent(fragment, BaseSlidingActivity.EChangeFragmentType.SlidingMenu);
		}

		public void ShowSelectKeyValues()
		{
			// Selection results come back through OnPropertySelectionUpdated.
			PropertySelectionController<TSelectedMetadatasTable> psc = new PropertySelectionController<TSelectedMetadatasTable>(mController.GetSummaryPropertiesMetadatas());
			PropertySelectionFragment fragment = PropertySelectionFragment.NewInstance(psc, mSelectKeyValues);
			RequestId = fragment.PropertySelectionEventListenerId = FragmentsEventManager.Instance.RegisterTargetListener(this);
			ParentActivity.SwitchContent(fragment, BaseSlidingActivity.EChangeFragmentType.SlidingMenu);
		}
		
		public void ShowReorderKeyValues()
		{
			// Reorder results come back through OnPropertyReorderUpdated.
			PropertyReorderController<TSelectedMetadatasTable> psc = new PropertyReorderController<TSelectedMetadatasTable>(mController.GetSummaryPropertiesMetadatas());
			PropertyReorderFragment fragment = new PropertyReorderFragment(psc, mSortKeyValues);
			RequestId = fragment.PropertyReorderEventListenerId = FragmentsEventManager.Instance.RegisterTargetListener(this);
			ParentActivity.SwitchContent(fragment, BaseSlidingActivity.EChangeFragmentType.SlidingMenu);
		}

		public void Remove()
		{
			// Gets mController itself, and removals come back through OnChangeLogDataRemoved.
			ChangeLogSummaryRemoveFragment fragment = new ChangeLogSummaryRemoveFragment(mController);
			RequestId = fragment.ChangeLogRemovedEventListenerId = FragmentsEventManager.Instance.RegisterTargetListener(this);
			ParentActivity.SwitchContent(fragment, BaseSlidingActivity.EChangeFragmentType.SlidingMenu);
		}

		#endregion
	}

}
