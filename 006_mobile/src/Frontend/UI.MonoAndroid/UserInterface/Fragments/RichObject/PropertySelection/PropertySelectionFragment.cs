/*
 * Shows one level of a property tree as a list: tapping a branch opens a new fragment for its
 * children, and tapping a leaf toggles its selection. Only the root instance subscribes to the
 * IPropertySelectionController, loads the tree and the selected ids, and records each toggle in
 * mSelectedKeyInfoIds and in the controller. Child instances get their nodes from NewInstance and
 * pass each toggle through FragmentsEventManager to the fragment that opened them, up the chain to
 * the root, which also tells its own registered listener. Branch rows show a summary of the
 * selected leaves beneath them, rebuilt whenever the nodes are shown.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;

using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.UI.Main;


using VELSANIA.UI.RichObject.PropertyReorder;

namespace VELSANIA.UI.RichObject.PropertySelection
{
    public class PropertySelectionFragment : BaseFragment, IExPropertySelectionListener
    {
        #region Variables
        private ProgressBar mProgressBar;
        private ListView mListView;
        private PropertySelectionAdapter mAdapter;
        /// <summary>
        /// Index of the first visible row and its top offset, captured when scrolling stops and
        /// used to restore the list position.
        /// </summary>
        private int mListTop = 0;
        private int mListIndex = 0;
        /// <summary>
        /// Becomes true after any local toggle at the root and false again after a successful save.
        /// </summary>
        private bool mIsDirty = false;
        private bool mIsLoading = false;
        private bool mIsLoaded = false;
        #endregion

        #region Properties
        
        /// <summary>
        /// True for the instance that talks to the controller; set by NewInstance and restored from
        /// the bundle.
        /// </summary>
        private bool mIsRoot;
        private IEnumerable<PropertySelectionData> mTreeNodes;
        /// <summary>
        /// Ids of selected properties delivered by GetData; they must be loaded before
        /// HandleOnValueChanged runs, since it adds to and removes from this list.
        /// </summary>
        private List<string> mSelectedKeyInfoIds;

        private IPropertySelectionController mController;


        private bool IsDirty
        {
            get
            {
                return mIsDirty;
            }
            set
            {
                if (mIsDirty != value)
                {
                    mIsDirty = value;
                    UpdateUiIsDirty();
                }
            }
        }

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
                    UpdateUiLoading();
                }
            }
        }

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
                }
            }
        }

        public bool IsRoot {
            get { return this.mIsRoot; }
            set { if (this.mIsRoot != value) { this.mIsRoot = value; } }
        }

        /// <summary>
        /// Setting a different sequence re-renders the list through UpdateUiTreeNodes; nothing is
        /// drawn while the fragment is not resumed, and OnResume renders again.
        /// </summary>
        public IEnumerable<PropertySelectionData> TreeNodes
        {
            get { return this.mTreeNodes; }
            set { if (this.mTreeNodes != value) { this.mTreeNodes = value; UpdateUiTreeNodes(); } }
        }

        int TreeNodesSavedId { get; set; }
        
        int SelectedKeyInfoIdsSavedId { get; set; }

        int ControllerSavedId { get; set; }

        /// <summary>
        /// Id of the fragment to notify; for a child it is the parent's registration id returned in
        /// HandleOnBranchItemClicked.
        /// </summary>
        public int PropertySelectionEventListenerId { get; set; }

        /// <summary>
        /// Id under which this fragment registered as the target of a child it opened; zero when no
        /// child has been opened.
        /// </summary>
        private int RequestId { get; set; }
        #endregion

        #region Views and Data Events
        private void UpdateUiLoading()
        {
            RunOnUiThread(() =>
            {
                if (this.IsResumed)
                {
                    if (IsLoading)
                    {
                        mProgressBar.Visibility = Android.Views.ViewStates.Visible;
                    }
                    else
                    {
                        mProgressBar.Visibility = Android.Views.ViewStates.Gone;
                    }
                }
            });
        }

        private void UpdateUiIsDirty()
        {
        }

        /// <summary>
        /// Runs on the UI thread only while resumed. Descriptions are recomputed first so branch
        /// rows reflect the current selections, then a fresh adapter replaces the old one and the
        /// saved scroll position is reapplied.
        /// </summary>
        private void UpdateUiTreeNodes()
        {
            RunOnUiThread(() =>
            {
                if (this.IsResumed)
                {
                    if (TreeNodes != null)
                    {

                        // Create a child node have same parent and the fixed count with Selected data
                        foreach (var node in TreeNodes)
                            UpdateTreeNodeDescription(node);
                        
                        mAdapter = new PropertySelectionAdapter(Context, TreeNodes);
                        mListView.Adapter = mAdapter;
                        
                        mListView.SetSelectionFromTop(mListIndex, mListTop);
                    }
                }
            });
        }
        #endregion

        #region Constructor
        public PropertySelectionFragment()
            : base()
        {
            this.RetainInstance = false;
            this.HasLeftMenu = false;
            this.HasRightMenu = false;
            this.HasOverflowMenu = false;
            this.HasTitle = true;
            this.IsContentFragment = true;
        }
        /// <summary>
        /// Root instance: it has no nodes yet, and they arrive from the controller's GetData in
        /// OnResume.
        /// </summary>
        public static PropertySelectionFragment NewInstance( IPropertySelectionController controller, string title)
        {
            PropertySelectionFragment fragment = new PropertySelectionFragment();
            fragment.TitleBarTitle = title;
            fragment.mController = controller;

            fragment.mIsRoot = true;

            return fragment;
        }
        /// <summary>
        /// Child instance for a branch: it shows the given nodes and never subscribes to the
        /// controller. TreeNodes is assigned before the fragment is resumed, so the list is first
        /// drawn in OnResume.
        /// </summary>
        public static PropertySelectionFragment NewInstance(IPropertySelectionController controller, IEnumerable<PropertySelectionData> treeNodes, string title)
        {
            PropertySelectionFragment fragment = new PropertySelectionFragment();
            fragment.TitleBarTitle = title;
            fragment.mController = controller;

            fragment.mIsRoot = false;
            fragment.TreeNodes = treeNodes;

            return fragment;
        }
        #endregion

        #region Fragment method overrides

        public override void OnSaveInstanceState(Android.OS.Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutInt("ListIndex", mListIndex);
            outState.PutInt("ListTop", mListTop);
            outState.PutBoolean("IsDirty", IsDirty);
            outState.PutBoolean("IsLoading", IsLoading);
            outState.PutBoolean("IsLoaded", IsLoaded);

            outState.PutBoolean("IsRoot", this.IsRoot);

            // Each managed object is saved with its previous id, and the returned id is stored so
            // OnCreate can restore it.
            TreeNodesSavedId = SaveManagedObject(outState, this.TreeNodes, TreeNodesSavedId);
            outState.PutInt("TreeNodesSavedId", TreeNodesSavedId);

            SelectedKeyInfoIdsSavedId = SaveManagedObject(outState, this.mSelectedKeyInfoIds, SelectedKeyInfoIdsSavedId);
            outState.PutInt("SelectedKeyInfoIdsSavedId", SelectedKeyInfoIdsSavedId);

            ControllerSavedId = SaveManagedObject(outState, this.mController, ControllerSavedId);
            outState.PutInt("ControllerSavedId", ControllerSavedId);

            outState.PutInt("PropertySelectionEventListenerId", PropertySelectionEventListenerId);
            outState.PutInt("RequestId", RequestId);
        }

        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (savedInstanceState != null)
            {
                mListIndex = savedInstanceState.GetInt("ListIndex");
                mListTop = savedInstanceState.GetInt("ListTop");
                IsDirty = savedInstanceState.GetBoolean("IsDirty");
                this.IsLoading = savedInstanceState.GetBoolean("IsLoading");
                this.IsLoaded = savedInstanceState.GetBoolean("IsLoaded");
                
                this.IsRoot = savedInstanceState.GetBoolean("IsRoot");
                
                TreeNodesSavedId = savedInstanceState.GetInt("TreeNodesSavedId");                
                this.TreeNodes = (IEnumerable<PropertySelectionData>)RestoreManagedData(savedInstanceState, TreeNodesSavedId);

                SelectedKeyInfoIdsSavedId = savedInstanceState.GetInt("SelectedKeyInfoIdsSavedId");               
                this.mSelectedKeyInfoIds = (List<string>)RestoreManagedData(savedInstanceState, SelectedKeyInfoIdsSavedId);

                ControllerSavedId = savedInstanceState.GetInt("ControllerSavedId");
                this.mController = (IPropertySelectionController)RestoreManagedData(savedInstanceState, ControllerSavedId);
                PropertySelectionEventListenerId = savedInstanceState.GetInt("PropertySelectionEventListenerId");
                RequestId = savedInstanceState.GetInt("RequestId");                
            }

            // After recreation the fragment re-registers under the same RequestId so a child that
            // is still open can find it; OnDestroy undoes the registration.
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
        /// Restores the scroll position, and for the root subscribes to the controller and loads
        /// once; the updates at the end redraw state that was set while not resumed.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            mListView.SetSelectionFromTop(mListIndex, mListTop);

            if (mIsRoot)
            {
                mController.OnLoading += new EventHandler(HandleOnLoading);
                mController.OnGetData += new EventHandler<PropertySelectionGetEventArgs>(HandleOnGetData);
                mController.OnSetData += new EventHandler<PropertySelectionSetEventArgs>(HandleOnSetData);

                if (!IsLoaded)
                {
                    mController.GetData();
                }
            }
            
            UpdateUiLoading();
            UpdateUiIsDirty();
            UpdateUiTreeNodes();
        }

        public override void OnPause()
        {
            base.OnPause();
            if (mIsRoot)
            {
                mController.OnLoading -= new EventHandler(HandleOnLoading);
                mController.OnGetData -= new EventHandler<PropertySelectionGetEventArgs>(HandleOnGetData);
                mController.OnSetData -= new EventHandler<PropertySelectionSetEventArgs>(HandleOnSetData);
            }
        }

        /// <summary>
        /// Returns a bare View. OnCreateView calls base.CreateView explicitly, running the base
        /// class implementation rather than this override.
        /// </summary>
        public override View CreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle, int resId)
        {
            return new View(this.Context);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.CreateView(inflater, container, savedInstanceState, Resource.Layout.property_selection_fragment);
            mProgressBar = view.FindViewById<ProgressBar>(Resource.Id.ProgressBar);
            
            mListView = (ListView)view.FindViewById(Resource.Id.list);
            // These handlers are removed in OnDestroyView, so they follow the view's lifetime
            // rather than resume and pause.
            mListView.ScrollStateChanged += new EventHandler<AbsListView.ScrollStateChangedEventArgs>(HandleScrollStateChanged);
            mListView.ItemClick += HandleItemClick;
            
            return view;
        }
        
        public override void OnDestroyView()
        {
            mListView.ItemClick -= HandleItemClick;
            mListView.ScrollStateChanged -= new EventHandler<AbsListView.ScrollStateChangedEventArgs>(HandleScrollStateChanged);
            base.OnDestroyView();
        }
        #endregion

        #region Controller Events
        private void HandleOnLoading(object sender, EventArgs e)
        {
            this.IsLoading = true;
        }

        private void HandleOnGetData(object sender, PropertySelectionGetEventArgs e)
        {
            if (e.IsSuccess)
            {
                IsLoaded = true;
                mSelectedKeyInfoIds = e.SelectedMetadataIds;
                // The root shows the children of the returned top node, not the top node itself.
                TreeNodes = e.Data.Children;
            }
            else
            {
            }
            this.IsLoading = false;
        }

        /// <summary>
        /// On success the listener is told and this fragment leaves the back stack; on failure a
        /// short toast is shown and the fragment stays. Both paths end loading.
        /// </summary>
        private void HandleOnSetData(object sender, PropertySelectionSetEventArgs e)
        {
            if (e.IsSuccess)
            {
                IsDirty = false;
                OnSelectionUpdated(EventArgs.Empty);

                RunOnUiThread(() =>
                {
                    PopBackStack();
                });
            }
            else
            {
                RunOnUiThread(() =>
                {
                    Toast.MakeText(this.Context, VELSANIA.Core.Resources.Strings.Strings.Error_SetDataFailed, ToastLength.Short).Show();
                });
            }
            this.IsLoading = false;
        }
        #endregion

        #region ListView UI Events Handling
        private void HandleItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The adapter returns a Java object, which is converted back to the .NET item before
            // its node type is checked; node types other than branch or leaf are ignored.
            var item = JavaTypeConverter.ToNetObject<PropertySelectionData>(mAdapter.GetItem(e.Position));
            if (item.NodeType == TreeNodeType.Branch)
            {
                HandleOnBranchItemClicked(item);
            }
            else if (item.NodeType == TreeNodeType.Leaf)
            {
                // Toggles the leaf and reports the change through ValueChanged, which carries it
                // to the root, then redraws the rows.
                item.IsSelected = !item.IsSelected;
                this.ValueChanged(item.Key, item.IsSelected);
                // Native UI update
                mAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Handles the on branch item clicked.
        /// </summary>
        /// <param name="item">Item.</param>
        private void HandleOnBranchItemClicked(PropertySelectionData item)
        {
            // The child gets the same controller and the branch's children. This fragment
            // registers as a target, and the returned id becomes both its RequestId and the
            // child's listener id, which links the two.
            PropertySelectionFragment fragment = PropertySelectionFragment.NewInstance(this.mController, item.Children, item.Text);
            this.RequestId = fragment.PropertySelectionEventListenerId = FragmentsEventManager.Instance.RegisterTargetListener(this);
            this.ParentActivity.SwitchContent(fragment, android.slidingmenu.lib.BaseSlidingActivity.EChangeFragmentType.Reorder);
        }

        /// <summary>
        /// Runs only on the root path. It keeps the selected id list and the controller's local
        /// keys in step, marks the selection dirty and tells the registered listener. List.Add
        /// appends even a duplicate key, and Remove drops only the first match.
        /// </summary>
        protected virtual void HandleOnValueChanged(string key, bool isSelected)
        {
            if (isSelected)
            {
                mSelectedKeyInfoIds.Add(key);
                mController.AddLocalKey(key);
            }
            else
            {
                mSelectedKeyInfoIds.Remove(key);
                mController.RemoveLocalKey(key);
            }
            IsDirty = true;

            var listener = FragmentsEventManager.Instance.GetListenerFragment(this.PropertySelectionEventListenerId) as IPropertySelectionFragmentListener;
            if (listener != null)
            {
                listener.OnPropertySelectionValueChanged(this, key, isSelected);
            }
        }

        void HandleMenuCancelClick(object sender, EventArgs e)
        {
            RunOnUiThread(() =>
           {
               PopBackStack();
           });
        }

        /// <summary>
        /// Records the position only when scrolling stops, so positions passed mid-scroll are not
        /// stored.
        /// </summary>
        protected void HandleScrollStateChanged(object sender, AbsListView.ScrollStateChangedEventArgs e)
        {
            if (e.ScrollState == ScrollState.Idle)
            {
                mListIndex = GetListViewScrollPosition(mListView, out mListTop);
            }
        }

        #endregion

        #region Event Listener Handling
        /// <summary>
        /// Implemented by the fragment registered under the root's listener id, which is told of
        /// each toggle and of each successful save.
        /// </summary>
        public interface IPropertySelectionFragmentListener
        {
            void OnPropertySelectionValueChanged(object sender, string key, bool isSelected);
            void OnPropertySelectionUpdated(object sender, EventArgs e);
        }

        protected void OnSelectionUpdated(EventArgs e)
        {
            var listener = FragmentsEventManager.Instance.GetListenerFragment(this.PropertySelectionEventListenerId) as IPropertySelectionFragmentListener;
            if (listener != null)
            {
                listener.OnPropertySelectionUpdated(this, e);
            }
        }
        #endregion

        #region Property Tree Data Handling
        /// <summary>
        /// Builds a comma-separated summary of the selected leaves under a node, recursing into
        /// branches first so nested summaries are ready. Example: a selected leaf Name, an
        /// unselected leaf Age and a branch summarised as City, Zip give "Name, City, Zip, "; Trim
        /// removes the final space and TrimEnd the final comma, leaving "Name, City, Zip". With
        /// nothing selected the description is empty.
        /// </summary>
        private void UpdateTreeNodeDescription(PropertySelectionData node)
        {
            System.Text.StringBuilder description = new System.Text.StringBuilder();
            foreach (PropertySelectionData child in node.Children)
                if (child.NodeType == TreeNodeType.Branch) // recursive until leaf
                {
                    UpdateTreeNodeDescription(child);
                    if (!string.IsNullOrWhiteSpace(child.Description))
                        description.AppendFormat("{0}, ", child.Description);
                }
                else
                {
                    if (child.IsSelected)
                        description.AppendFormat("{0}, ", child.Text);
                }
            node.Description = description.ToString().Trim().TrimEnd(',');
        }
        #endregion

        #region IPropertySelectionListener implementation
        /// <summary>
        /// The root handles the change itself. A child forwards it to the fragment registered under
        /// its listener id, which repeats this until the root is reached; if no fragment is found
        /// under that id, nothing further happens.
        /// </summary>
        public void ValueChanged(string key, bool isSelected)
        {
            if (IsRoot)
            {
                HandleOnValueChanged(key, isSelected);
            }
            else
            {
                var listener = FragmentsEventManager.Instance.GetListenerFragment(this.PropertySelectionEventListenerId) as IExPropertySelectionListener;
                if (listener != null)
                {
                    listener.ValueChanged(key, isSelected);
                }
            }
        }
        #endregion
    }
}
