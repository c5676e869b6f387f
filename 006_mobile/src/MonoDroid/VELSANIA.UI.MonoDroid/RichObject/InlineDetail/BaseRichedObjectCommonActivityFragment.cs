/*
 * Drives an Android fragment that shows a riched object's sections as an editable list and checks
 * the edits before leaving. Assigning Data builds one page item per visible section and stores
 * them in DataAdapterItems. That triggers GenerateAdapterItems, which sets AdapterItems, which
 * copies the items into the adapter on the UI thread once the fragment is resumed. The IsLoading,
 * IsLoaded and IsDirty flags drive the progress bar and the save button. Adapter edits and
 * UpdateKeyValue mark the fragment dirty, and then back, home and cancel ask for confirmation
 * first. OnResume replays every UI update, because each setter skips the views while the fragment
 * is not resumed.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using VELSANIA.Core;
using VELSANIA.Core.Error;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.RichObject.InlineDetail
{
    /// <summary>
    /// TKeyInfo and TKeyValue are the row metadata and row value types carried by RichedObjectData,
    /// and subclasses supply how sections and error data become list items.
    /// </summary>
    public abstract class BaseRichedObjectCommonActivityFragment<TKeyInfo, TKeyValue>
        : BaseRichedObjectDetailFragment
        where TKeyInfo : IKeyInfo, new()
        where TKeyValue : IObjKeyValue, new()
    {
        protected string StrErrorHeader;

        protected RecyclerView mRecyclerView;
        protected ProgressBar mProgressBar;
        protected ImageButton mDoneBtn;

        /// <summary>
        /// Created in OnCreate and kept for the fragment's lifetime, so the recycler view gets the
        /// same adapter each time its view is rebuilt.
        /// </summary>
        protected BaseRichedObjectAdapter mAdapter;

        protected bool mIsLoading = false;
        protected bool mIsLoaded = false;

        protected RichedObjectData<TKeyInfo, TKeyValue> mData;

        /// <summary>
        /// Because this is true, every item built in the Data setter gets CanEdit = true whatever
        /// the online state, unless a subclass overrides it.
        /// </summary>
        protected override bool AllowOfflineEditing => true; // InsideRichedObject always could be edited offline

        protected override bool ShowIsRequiredIndicator => !CoreManager.Instance.ServerSettings.ReadOnly;

        private bool mIsDirty = false;
        public bool IsDirty
        {
            get { return mIsDirty; }
            // Assigning the value it already holds does nothing, so no UI refresh is queued.
            set
            {
                // Prevent call this function twice when initializing values
                if (mIsDirty == value)
                    return;

                mIsDirty = value;
                // Queues a UI refresh, but the save button it updates depends only on IsLoaded and
                // the server read-only setting, not on this flag.
                UpdateUiIsDirty();
            }
        }

        public bool IsLoading
        {
            get { return mIsLoading; }
            set
            {
                // Prevent call this function twice when initializing values
                if (mIsLoading == value)
                    return;
                mIsLoading = value;
                // Shows or hides the progress bar, but only while resumed; otherwise OnResume
                // applies the current value later.
                UpdateUiIsLoading();
            }
        }

        public bool IsLoaded
        {
            get { return mIsLoaded; }
            set
            {
                // Prevent call this function twice when initializing values
                if (mIsLoaded == value)
                    return;
                mIsLoaded = value;
                UpdateUiIsLoaded();
            }
        }

        public virtual RichedObjectData<TKeyInfo, TKeyValue> Data
        {
            get { return mData; }
            set
            {
                // Reference comparison, so assigning the same instance again does not rebuild the
                // list even if its contents changed.
                if (mData != value)
                {
                    mData = value;
                    // Runs before the items are built, so a subclass can adjust the data that the
                    // list will show.
                    HandleBeforeShowTable(mData);

                    var items = new List<IListItem>();
                    foreach (RichedObjectSectionData<TKeyInfo, TKeyValue> category in mData.VisibleSections)
                    {
                        RichedObjectDetailPageItem<TKeyInfo, TKeyValue> item = CreateDataListItem(category);
                        // Item editability is fixed when the list is built; a later change in
                        // connectivity is not applied until Data is assigned a new instance.
                        item.CanEdit = AllowOfflineEditing || CoreManager.Instance.Machine.IsOnline;
                        item.ShowIsRequiredIndicator = ShowIsRequiredIndicator;
                        items.Add(item);
                    }

                    // Setting this property chains into GenerateAdapterItems and then
                    // AdapterItems, which pushes the rows into the adapter.
                    DataAdapterItems = items;
                }
            }
        }

        protected abstract RichedObjectDetailPageItem<TKeyInfo, TKeyValue> CreateDataListItem(
            RichedObjectSectionData<TKeyInfo, TKeyValue> category);

        private List<IListItem> mDataAdapterItems;
        public List<IListItem> DataAdapterItems
        {
            get { return mDataAdapterItems; }
            set
            {
                if (mDataAdapterItems != value)
                {
                    mDataAdapterItems = value;
                    GenerateAdapterItems();
                }
            }
        }

        private List<ErrorExtraData> mErrorExtraData;
        public List<ErrorExtraData> ErrorExtraData
        {
            get { return mErrorExtraData; }
            set
            {
                if (mErrorExtraData != value)
                {
                    mErrorExtraData = value;
                    // The subclass turns the whole error list into a single list item, which is
                    // then stored in ErrorAdapterItems.
                    IListItem item = CreateErrorExtraListItem(mErrorExtraData);
                    ErrorAdapterItems = item;
                }
            }
        }

        protected abstract IListItem CreateErrorExtraListItem(List<ErrorExtraData> mErrorExtraData);


        private IListItem mErrorAdapterItems;
        private IListItem ErrorAdapterItems
        {
            get { return mErrorAdapterItems; }
            set
            {
                if (mErrorAdapterItems != value)
                {
                    mErrorAdapterItems = value;
                    // Regenerates the adapter items, but the base GenerateAdapterItems copies only
                    // the data items, so an override is what places this error item in the list.
                    GenerateAdapterItems();
                }
            }
        }

        private List<IListItem> mAdapterItems;
        public List<IListItem> AdapterItems
        {
            get { return mAdapterItems; }
            set
            {
                if (mAdapterItems != value)
                {
                    mAdapterItems = value;
                    // Always receives the fresh list built by GenerateAdapterItems, so the
                    // reference check passes and the adapter is refreshed.
                    UpdateUiAdapterItems();
                }
            }
        }

        protected virtual void UpdateUiAdapterItems()
        {
            // The property setters may run off the UI thread, so adapter changes are posted to it.
            RunOnUiThread(() =>
            {
                // When the fragment is not resumed the update is skipped, and OnResume calls this
                // again so the adapter catches up.
                if (IsResumed && mAdapter != null && AdapterItems != null)
                {
                    // Replaces the adapter's contents rather than appending, so the adapter always
                    // mirrors AdapterItems.
                    mAdapter.Datas.Clear();
                    mAdapter.Datas.AddRange(AdapterItems);
                    mAdapter.NotifyDataSetChanged();
                }
            });
        }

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
                }
            });
        }

        private void UpdateUiIsLoaded()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    // Saving needs data to be loaded and a server that is not read-only; for
                    // example, IsLoaded true with ReadOnly true leaves the button disabled.
                    mDoneBtn.Enabled = IsLoaded && !CoreManager.Instance.ServerSettings.ReadOnly;
                }
            });
        }

        private void UpdateUiIsDirty()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    mDoneBtn.Enabled = IsLoaded && !CoreManager.Instance.ServerSettings.ReadOnly;
                }
            });
        }

        /// <summary>
        /// Builds a new list each time, so the AdapterItems reference check always sees a change;
        /// subclasses override this to combine data and error items.
        /// </summary>
        protected virtual void GenerateAdapterItems()
        {
            var items = new List<IListItem>();

            if (DataAdapterItems != null)
                items.AddRange(DataAdapterItems);

            AdapterItems = items;
        }

        /// <summary>
        /// Holds the key that SaveManagedObject returns, which is written into the bundle so
        /// OnCreate can pass it to RestoreManagedData.
        /// </summary>
        int mErrorExtraDataSavedId = 0; // Save key for OnSaveInstanceState
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutBoolean("IsDirty", IsDirty);

            // The previous key is passed in and the returned key replaces it, so repeated saves
            // keep using one consistent key.
            mErrorExtraDataSavedId = this.SaveManagedObject(outState, ErrorExtraData, mErrorExtraDataSavedId);
            outState.PutInt("ErrorExtraDataSavedId", mErrorExtraDataSavedId);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // A null bundle means a fresh start, so the flags keep their defaults and no error
            // data is restored.
            if (savedInstanceState != null)
            {
                // This runs before any view exists; the setter's UI refresh is skipped while not
                // resumed, and OnResume applies it later.
                IsDirty = savedInstanceState.GetBoolean("IsDirty");

                mErrorExtraDataSavedId = savedInstanceState.GetInt("ErrorExtraDataSavedId");
                // Assigning through the property builds the error list item straight away, before
                // the views are created.
                ErrorExtraData = (List<ErrorExtraData>) this.RestoreManagedData(savedInstanceState, mErrorExtraDataSavedId);
            }

            StrErrorHeader = Strings.RichedObjectDetail_ListErr_Header;

            mAdapter = new BaseRichedObjectAdapter();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = CreateView(inflater, container, savedInstanceState, Resource.Layout.riched_object_activity);

            // recyclerview
            mRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.richedobjectactivity_recyclerview);
            // A vertical, non-reversed list with a divider between rows.
            mRecyclerView.SetLayoutManager(new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false));
            mRecyclerView.SetAdapter(mAdapter);
            mRecyclerView.AddItemDecoration(new DividerItemDecoration(Activity,
                DividerItemDecoration.Vertical));

            // progress indicator
            mProgressBar = view.FindViewById<ProgressBar>(Resource.Id.richedobjectactivity_progressbar);

            // Must run after the view is created, because it creates mDoneBtn, which the UI update
            // methods use once resumed.
            InitializeTitleBar();

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Handlers are attached on resume and removed on pause, so one resume–pause cycle
            // never leaves a second copy that would fire twice.
            mAdapter.ItemClick += Adapter_ItemClick;
            mAdapter.BooleanItemChanged += Adapter_BooleanItemChanged;
            mAdapter.TextChanged += Adapter_TextChanged;

            // Every update method returns early while the fragment is not resumed, so all four are
            // run here to apply the state set in the meantime.
            UpdateUiIsLoading();
            UpdateUiIsLoaded();
            UpdateUiIsDirty();
            UpdateUiAdapterItems();
        }

        public override void OnPause()
        {
            base.OnPause();

            mAdapter.ItemClick -= Adapter_ItemClick;
            mAdapter.BooleanItemChanged -= Adapter_BooleanItemChanged;
            mAdapter.TextChanged -= Adapter_TextChanged;
        }

        public override bool OnBackPressed()
        {
            // While edits are unsaved, the back press is consumed and only leaves after the user
            // confirms; choosing No keeps the fragment open.
            if (IsDirty)
            {
                EventHandler<DialogClickEventArgs> continueDelegate = (ss, ee) =>
                {
                    // Pops this fragment and then runs the default back handling.
                    PopBackStack();
                    base.OnBackPressed();
                }
                ;

                ParentActivity.CreateAndShowAlert(Strings.App_Dialog_Confirmation, Strings.App_Dialog_Unsaved,
                    Strings.App_Dialog_Yes, continueDelegate, Strings.App_Dialog_No, null);
                // Returning true tells the caller the back press was handled while the dialog is
                // open.
                return true;
            }

            return base.OnBackPressed();
        }

        protected override void OnHomeButtonClicked(object sender, System.ComponentModel.HandledEventArgs e)
        {
            if (IsDirty)
            {
                // Confirming clears Handled so that the base handler performs its normal home
                // navigation.
                EventHandler<DialogClickEventArgs> continueDelegate = (ss, ee) =>
                {
                    e.Handled = false;
                    PopBackStack();
                    base.OnHomeButtonClicked(sender, e);
                }
                ;

                ParentActivity.CreateAndShowAlert(Strings.App_Dialog_Confirmation, Strings.App_Dialog_Unsaved,
                    Strings.App_Dialog_Yes, continueDelegate, Strings.App_Dialog_No, null);

                // Marks the event handled before the base call below, so the base handler sees it
                // as handled while the dialog waits for an answer.
                e.Handled = true;
            }

            base.OnHomeButtonClicked(sender, e);
        }

        protected virtual void InitializeTitleBar()
        {
            // The save button starts in the same state that UpdateUiIsLoaded would give it.
            mDoneBtn = TitleBarView.AddActionItem(Resource.Id.Menu_Save, Resource.Drawable.app_title_save_button,
                Strings.General_Menu_Save, HandleOnSaveInputClicked);
            mDoneBtn.Enabled = IsLoaded && !CoreManager.Instance.ServerSettings.ReadOnly;

            TitleBarView.AddActionItem(Resource.Id.Menu_Cancel, Resource.Drawable.ic_menu_close_clear_cancel,
                Strings.General_Menu_Cancel, HandleOnCancelInputClicked);
        }

        /// <summary>
        /// Stops at the first failing row, shows one error dialog, and returns false, so the user
        /// fixes one field at a time.
        /// </summary>
        protected virtual bool PerformChecking()
        {
            // Goes through all sections, not only visible ones, but checks only the visible rows
            // within each.
            foreach (RichedObjectSectionData<TKeyInfo, TKeyValue> sectionValue in mData.Sections)
            {
                foreach (RichedObjectRowData<TKeyInfo, TKeyValue> rowValue in sectionValue.VisibleRows)
                {
                    // Read-only rows cannot be edited, so they are not checked.
                    if (KeyValueDataHelper.IsReadOnly(rowValue.KeyInfo, rowValue.KeyValue))
                        continue;

                    // The required check comes before the range check, so an empty required field
                    // reports as missing rather than out of range.
                    if (!KeyValueDataHelper.CheckRequiredField(rowValue.ValueType, rowValue.KeyInfo.Required, rowValue.KeyValue.Value))
                    {
                        // Without a parent activity, validation still fails but no dialog is
                        // shown.
                        if (ParentActivity != null)
                        {
                            var title = Strings.App_Dialog_Error_Title;
                            var message = string.Format(Strings.Error_MessageNotDefined, rowValue.KeyInfo.DisplayName);
                            var okBtn = Strings.App_Dialog_Ok;

                            ParentActivity.CreateAndShowAlert(
                                title,
                                message,
                                okBtn, null,
                                null, null
                            );
                        }

                        return false;
                    }

                    // Range check on the row's value against its own Min and Max, for example a
                    // value of 12 with Max 10 fails here.
                    if (!KeyValueDataHelper.CheckMinMax(rowValue.ValueType, rowValue.KeyValue.Value, rowValue.KeyValue.Min, rowValue.KeyValue.Max))
                    {
                        if (ParentActivity != null)
                        {
                            var title = Strings.App_Dialog_Error_Title;
                            var message = string.Format(Strings.Error_MessageOutOfRange, rowValue.KeyInfo.DisplayName);
                            var okBtn = Strings.App_Dialog_Ok;

                            ParentActivity.CreateAndShowAlert(
                                title,
                                message,
                                okBtn, null,
                                null, null
                            );
                        }

                        return false;
                    }
                }
            }

            return true;
        }

        protected virtual void HandleOnSaveInputClicked(object sender, EventArgs e)
        {
            // Leaves only when validation passes; a failed check keeps the fragment open with the
            // error dialog shown.
            if (PerformChecking())
                PopBackStack();
        }

        protected virtual void HandleOnCancelInputClicked(object sender, EventArgs e)
        {
            if (IsDirty)
            {
                // Confirming calls PopBackStack twice, while the clean branch below calls it once.
                EventHandler<DialogClickEventArgs> continueDelegate = (ss, ee) =>
                {
                    PopBackStack();
                    PopBackStack();
                }
                ;

                ParentActivity.CreateAndShowAlert(Strings.App_Dialog_Confirmation, Strings.App_Dialog_Unsaved,
                    Strings.App_Dialog_Yes, continueDelegate, Strings.App_Dialog_No, null);
            }
            else
                PopBackStack();
        }

        protected virtual void HandleRowClicked(int position, int section, int row)
        {
            EditKeyValueRow(position, section, row);
        }

        #region Event Handling	

        private void Adapter_ItemClick(object sender, RichedObjectDetailAdapterClickEventArgs e)
        {
            // Converts the adapter's flat position into section and row indices before the row is
            // handled.
            mAdapter.GetActualPosition(e.Position, out int section, out int row);
            HandleRowClicked(e.Position, section, row);
        }

        void Adapter_BooleanItemChanged(int obj)
        {
            // Any toggle or text edit in the list marks the data as changed.
            IsDirty = true;
        }

        void Adapter_TextChanged(int obj)
        {
            IsDirty = true;
        }
#endregion

        #region HandleBeforeShowTable

        /// <summary>
        /// Empty by default; subclasses can prepare the data before it is turned into list items.
        /// </summary>
        protected virtual void HandleBeforeShowTable(RichedObjectData<TKeyInfo, TKeyValue> mData) 
        {}

        #endregion

        #region New PagedPostedFieldsBaseFragment implementation

        /// <summary>
        /// Without an adapter, -1 is returned for both indices, which the row lookups below treat
        /// as out of range.
        /// </summary>
        protected override void GetActualPosition(int position, out int section, out int row)
        {
            if (mAdapter != null)
            {
                mAdapter.GetActualPosition(position, out section, out row);
            }
            else
            {
                section = -1;
                row = -1;
            }
        }

        protected override ValueDataType GetRowDataType(int section, int row)
        {
            // The indices refer to visible sections and rows; for example, section 2 with two
            // visible sections gives Unknown instead of an exception.
            if (section >= 0 && row >= 0 && Data != null && Data.VisibleSections.Count > section
                && Data.VisibleSections[section].VisibleRows.Count > row)
            {
                return KeyValueDataHelper.GetKeyValueDataType(Data.VisibleSections[section].VisibleRows[row].KeyInfo
                    .ValueType);
            }

            return ValueDataType.Unknown;
        }

        protected override IKeyInfo GetRowKeyInfo(int section, int row)
        {
            if (section >= 0 && row >= 0 && Data != null && Data.VisibleSections.Count > section
                && Data.VisibleSections[section].VisibleRows.Count > row)
            {
                return Data.VisibleSections[section].VisibleRows[row].KeyInfo;
            }

            return null;
        }

        protected override IObjKeyValue GetRowKeyValue(int section, int row)
        {
            if (section >= 0 && row >= 0 && Data != null && Data.VisibleSections.Count > section
                && Data.VisibleSections[section].VisibleRows.Count > row)
            {
                return Data.VisibleSections[section].VisibleRows[row].KeyValue;
            }

            return null;
        }

        /// <summary>
        /// Uses the same visible-section and visible-row indices as the lookups above and ignores
        /// any index out of range.
        /// </summary>
        protected override void UpdateKeyValue(int sectionIndex, int rowIndex, string newValue, string newDisplayValue)
        {
            if (sectionIndex >= 0 && rowIndex >= 0 && Data != null && Data.VisibleSections.Count > sectionIndex
                && Data.VisibleSections[sectionIndex].VisibleRows.Count > rowIndex)
            {
                // The row's own display text and its key value are both updated, so the list and
                // the stored value stay in step.
                Data.VisibleSections[sectionIndex].VisibleRows[rowIndex].DisplayValue = newDisplayValue;

                var keyValue = Data.VisibleSections[sectionIndex].VisibleRows[rowIndex].KeyValue;

                keyValue.Value = newValue;
                keyValue.Display = newDisplayValue;

                // Called after the value is stored but before the list is redrawn, so a subclass
                // can recompute dependent rows.
                OnBeforeUpdatedDataDisplayed();

                IsDirty = true;

                // Redraws the existing adapter items, which reflect the edited row, without
                // rebuilding the list.
                NotifyDataSetChanged();
            }
        }

        protected virtual void OnBeforeUpdatedDataDisplayed()
        {
        }
#endregion

        protected void NotifyDataSetChanged()
        {
            // Does nothing when no adapter exists yet.
            mAdapter?.NotifyDataSetChanged();
        }
    }

}
