/*
 * Shows one selectable row per ChangesStatus value and, after the user confirms, asks the
 * controller to remove changes with the chosen statuses. LoadData builds the rows and sets
 * IsLoaded and then Datas, whose setter calls UpdateUiDatas to bind a ListAdapter to the ListView
 * once the fragment is resumed. OnResume subscribes to the controller's OnDataRemoved event and
 * OnPause unsubscribes, so removal notices are handled only between those calls. When a removal
 * completes, the fragment registered in FragmentsEventManager under
 * ChangeLogRemovedEventListenerId is notified and the back stack is popped. Scroll position and
 * the listener id are kept in the saved-instance Bundle across recreation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.UI.Main.ChangeLog.Helper;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.Main.ChangeLog.Summary
{
    // Frame
    ///<summary>
    /// Summary User Interface related to the ChangeLog Summary Remove.
    ///</summary>
    public class ChangeLogSummaryRemoveFragment : BaseFragment
    {
        // UI - Elements
        // String
        private string mTitle;

        // Data: Controller.
        private IRemoveChangeLogController mController;

        private ListAdapter<ChangesStatus> mAdapter;
        private Android.Widget.ListView mListView;

        /// <summary>
        /// First visible list position, written in OnSaveInstanceState and reapplied in OnResume
        /// together with ListTop.
        /// </summary>
        private int ListIndex { get; set; }

        /// <summary>
        /// Pixel offset of the first visible row's top edge, used with ListIndex to restore the
        /// exact scroll position.
        /// </summary>
        private int ListTop { get; set; }

        // Load status
        private bool mIsLoaded;
        public bool IsLoaded
        {
            get
            {
                return mIsLoaded;
            }
            set
            {
                // The update hook runs only on a real change, so assigning the current value again
                // does nothing.
                if (mIsLoaded != value)
                {
                    mIsLoaded = value;
                    UpdateUiIsLoaded();
                }
            }
        }

        // Datas
        private List<ListItemSelectable<ChangesStatus>> mDatas;
        public List<ListItemSelectable<ChangesStatus>> Datas
        {
            get
            {
                return mDatas;
            }
            set
            {
                // This is a reference comparison: assigning the same list instance again does not
                // rebind, but a new list with identical content does.
                if (mDatas != value)
                {
                    mDatas = value;
                    UpdateUiDatas();
                }
            }
        }
        public int ChangeLogRemovedEventListenerId { get; set; }

        // --

        #region Handle Datas

        private void UpdateUiIsLoaded()
        {
        }

        private void UpdateUiDatas()
        {
            RunOnUiThread(delegate
            {
                // Binding waits until data is loaded and the fragment is resumed; if Datas is set
                // earlier, the explicit UpdateUiDatas call in OnResume binds it later.
                if (IsLoaded && IsResumed)
                {
                    mAdapter = new ListAdapter<ChangesStatus>(Activity, Datas);
                    mAdapter.Min = 1;
                    mListView.Adapter = mAdapter;
                    if (IsResumed)
                    {
                        if (mListView != null && mAdapter != null)
                        {
                            mListView.Adapter = mAdapter;
                        }
                    }
                }
            }, "");
        }

        #endregion

        // --

        #region Constructor & Initialize

        // Constructor
        public ChangeLogSummaryRemoveFragment()
            : base()
        {
            // Both constructors reach Initialize, because the controller constructor chains to
            // this one.
            Initialize();
        }

        // Constructor
        public ChangeLogSummaryRemoveFragment(IRemoveChangeLogController controller)
            : this()
        {
            // When the fragment is created through the parameterless constructor, mController
            // stays null, which is why OnResume and OnPause check it before touching the event.
            this.mController = controller;
        }

        // Initialize
        private void Initialize()
        {
            this.HasLeftMenu = false;
            this.HasRightMenu = false;
            this.HasTitle = true;
            this.IsContentFragment = true;
        }

        #endregion

        // --

        #region Native Lifecycle

        // Create
        public override void OnCreate(Bundle savedInstanceState)
        {
            this.HasOptionsMenu = true;
            base.OnCreate(savedInstanceState);

            // Restore
            if (savedInstanceState != null)
            {
                // Missing keys leave ListIndex and ListTop at 0, so the list starts scrolled to
                // the top.
                if (savedInstanceState.ContainsKey("list_index"))
                {
                    this.ListIndex = savedInstanceState.GetInt("list_index");
                }
                if (savedInstanceState.ContainsKey("list_top"))
                {
                    this.ListTop = savedInstanceState.GetInt("list_top");
                }

                // Android's Bundle.GetInt returns 0 when the key is absent, so no ContainsKey
                // check is needed for this value.
                this.ChangeLogRemovedEventListenerId = savedInstanceState.GetInt("ChangeLogRemovedEventListenerId");
            }

            // Instantiate
            InitializeStaticString();
        }

        // Save State
        public override void OnSaveInstanceState(Bundle outState)
        {
            // Base
            base.OnSaveInstanceState(outState);

            // Save
            this.ListIndex = mListView.FirstVisiblePosition;
            // GetChildAt(0) is the first visible row view; it is null when the list has no rows,
            // in which case the offset falls back to 0.
            View listTopView = mListView.GetChildAt(0);
            this.ListTop = listTopView == null ? 0 : listTopView.Top;

            // Index
            outState.PutInt("list_index", this.ListIndex);
            // Top position
            outState.PutInt("list_top", this.ListTop);

            outState.PutInt("ChangeLogRemovedEventListenerId", this.ChangeLogRemovedEventListenerId);
        }

        // Create View
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = CreateView(inflater, container, savedInstanceState, Resource.Layout.change_log_summary_remove_view);
            // Get References
            mListView = view.FindViewById<Android.Widget.ListView>(Resource.Id.ChangeLogSummaryRemove_ListView);

            InitializeTitleBar();

            return view;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
        }

        // Resume
        public override void OnResume()
        {
            base.OnResume();

            // Reapplies the scroll state restored in OnCreate or captured in the last
            // OnSaveInstanceState.
            mListView.SetSelectionFromTop(ListIndex, ListTop);

            if (mController != null)
            {
                // Subscribing here and unsubscribing in OnPause keeps exactly one handler attached
                // per resume, so repeated resumes do not stack duplicate handlers.
                mController.OnDataRemoved += HandleOnDataRemoved;
            }
            // Rows are built only on the first resume; later resumes reuse the existing Datas.
            if (!IsLoaded)
            {
                LoadData();
            }

            UpdateUiIsLoaded();
            // An explicit call is needed because on later resumes Datas is unchanged, so its
            // setter would not rebind the adapter.
            UpdateUiDatas();
        }

        // Pause
        public override void OnPause()
        {
            base.OnPause();

            if (mController != null)
            {
                mController.OnDataRemoved -= HandleOnDataRemoved;
            }
        }

        #endregion

        // --

        #region UI - Title Bar

        // Initialize Title Bar.
        private void InitializeTitleBar()
        {
            // Title
            UpdateTitleText();
            // Icon
            TitleBarIcon = Resource.Drawable.ic_menu_main_change_log;
            // Buttons
            TitleBarView.AddActionItem((int)ActionTitleBarMenuKey.Save, Resource.Drawable.ic_menu_save, Core.Resources.Strings.Strings.General_Menu_Save, HandleSaveClicked);
        }

        #endregion

        // --

        #region UI - Static

        // Instantiate strings.
        private void InitializeStaticString()
        {
            mTitle = Core.Resources.Strings.Strings.ChangeLogSummaryRemove_Title;
        }

        private void UpdateTitleText()
        {
            TitleBarTitle = mTitle;
        }

        #endregion

        // --

        #region Handle Controller

        // Data removed.
        private void HandleOnDataRemoved(object obj)
        {
            // The listener notification and PopBackStack both run inside RunOnUiThread, whichever
            // thread raises the controller event.
            RunOnUiThread(delegate {
                OnDataRemoved(EventArgs.Empty);
                PopBackStack();
            }, "");
        }

        #endregion

        // --

        #region Handle UI

        // Save clicked.
        private void HandleSaveClicked(object sender, EventArgs e)
        {
            // The query is lazy, so Count, Contains and RemoveByStatus each re-enumerate Datas.
            // Each Id is the loop index written by LoadData, so the Id "2" parses back to
            // (ChangesStatus)2.
            IEnumerable<ChangesStatus> selectedStatus = Datas.Where(d => d.IsSelected == true).Select(d => (ChangesStatus)Int32.Parse(d.Id));

            // Check items to remove.
            if (selectedStatus.Count() > 0)
            {
                string msg = string.Empty;
                // If Pending is among the selected statuses, a dedicated warning replaces the
                // generic confirmation text.
                if (selectedStatus.Contains(ChangesStatus.Pending))
                {
                    msg = Core.Resources.Strings.Strings.ChangeLogRemove_RemovePendingChangesMsg;
                }
                else
                {
                    msg = Core.Resources.Strings.Strings.App_Dialog_AreYouSure;
                }

                // Tapping Yes pops this fragment first and then requests the removal; the No
                // button gets a null handler, so it only closes the dialog.
                EventHandler<DialogClickEventArgs> onYesClicked = delegate
                {
                    PopBackStack();
                    mController.RemoveByStatus(selectedStatus);
                };

                // Alert
                ParentActivity.CreateAndShowAlert(Core.Resources.Strings.Strings.App_Dialog_Confirmation, msg, Core.Resources.Strings.Strings.App_Dialog_Yes, onYesClicked, Core.Resources.Strings.Strings.App_Dialog_No, null, null, null);
            }
        }

        #endregion

        // --

        #region Public Methods

        // Load data.
        public void LoadData()
        {
            List<ListItemSelectable<ChangesStatus>> datas = new List<ListItemSelectable<ChangesStatus>>();

            // The loop below casts each index to ChangesStatus, so it covers every value only
            // while the enum's values run consecutively from 0 to this count minus one.
            int soundsLength = Enum.GetNames(typeof(ChangesStatus)).Length;

            ChangeLogUIHelper helper = new ChangeLogUIHelper();

            for (int i = 0; i < soundsLength; i++)
            {
                // Confirmed is the only status selected by default. Tag and Id both carry the
                // status, and Id is the one read back in HandleSaveClicked.
                datas.Add(new ListItemSelectable<ChangesStatus>()
                {
                    Id = i.ToString(),
                    IsPreviousSelected = false,
                    IsSelected = i == (int)ChangesStatus.Confirmed,
                    Caption = helper.GetChangesStatusString((ChangesStatus)i),
                    Tag = (ChangesStatus)i
                });
            }

            // IsLoaded is set before Datas so that the Datas setter's UpdateUiDatas call already
            // passes the IsLoaded check.
            IsLoaded = true;
            Datas = datas;
        }

        #endregion

        // --

        #region Events

        public interface IChangeLogSummaryRemoveFragmentListener
        {
            /// <summary>
            /// Implemented by the fragment that should react once changes have been removed.
            /// </summary>
            void OnChangeLogDataRemoved(object sender, EventArgs e);
        }

        // OnDataRemoved
        protected void OnDataRemoved(EventArgs e)
        {
            // A null result, from no registration under this id or a fragment that does not
            // implement the interface, means no one is notified.
            IChangeLogSummaryRemoveFragmentListener fragment = FragmentsEventManager.Instance.GetListenerFragment(ChangeLogRemovedEventListenerId) as IChangeLogSummaryRemoveFragmentListener;
            if (fragment != null)
            {
                fragment.OnChangeLogDataRemoved(this, e);
            }
        }

        #endregion
    }
}
