/*
 * Shows a drill-down list for choosing key infos. The root fragment loads the data, and each tap
 * on a branch pushes a new fragment over that branch's children. Only the root subscribes to the
 * controller's loading, get and set events, between OnResume and OnPause, and it calls GetData
 * until a successful load sets IsLoaded. Leaf taps toggle the node, tell the controller to add or
 * remove the key, and pass the change up through ValueChanged: each pushed fragment looks up its
 * parent in FragmentsEventManager by KeyInfosSelectionEventListenerId until the root records the
 * change. UI refreshes are skipped while not resumed and replayed in OnResume.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.OS;
using Android.Views;
using Android.Widget;
using VELSANIA.Core;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.UI.Main;

namespace VELSANIA.UI.RichObject.KeyInfoSelector
{
    public class KeyInfosSelectFragment : BaseFragment, IExKeyInfosSelectionListener
    {
        /// <summary>
        /// Implemented by whatever is registered under KeyInfosSelectionEventListenerId;
        /// OnSelectionUpdated casts to it and skips the call when the cast fails.
        /// </summary>
        public interface IKeyInfosSelectionFragmentListener
        {
            void OnKeyInfosSelectionUpdated(object sender, EventArgs e);
        }

        /// <summary>
        /// Set true by HandleOnValueChanged and cleared by a successful HandleOnSetData.
        /// </summary>
        private bool mIsDirty = false;

        private bool mIsLoading = false;

        /// <summary>
        /// Only a successful GetData result sets this. While it is false, every OnResume of the
        /// root requests data again, so a failed load is retried on the next resume.
        /// </summary>
        private bool mIsLoaded = false;

        private ProgressBar mProgressBar;

        private ListView mListView;

        private KeyInfosSelectTreeAdapter mAdapter;

        /// <summary>
        /// True only for fragments made by the two-argument NewInstance. It decides which fragment
        /// talks to the controller and which one keeps mSelectedKeyInfoIds.
        /// </summary>
        private bool mIsRoot;

        /// <summary>
        /// The root's top-level categories, or a branch's children for a pushed fragment.
        /// </summary>
        private IEnumerable<KeyInfosSelectTreeNode> mTreeNodes;

        /// <summary>
        /// Kept up to date only in the root. It is seeded from the loaded data ordered by
        /// SortOrder, then added to or removed from as leaves toggle.
        /// </summary>
        private List<string> mSelectedKeyInfoIds;

        bool IsDirty
        {
            get => mIsDirty;
            set
            {
                if (mIsDirty == value) return;
                mIsDirty = value;
                UpdateUiIsDirty();
            }
        }

        public bool IsLoading
        {
            get => mIsLoading;
            set
            {
                // The equality check keeps repeated assignments of the same value from posting
                // extra UI refreshes.
                if (mIsLoading == value) return;
                mIsLoading = value;
                UpdateUiLoading();
            }
        }

        public bool IsLoaded
        {
            get => mIsLoaded;
            set
            {
                if (mIsLoaded == value) return;
                mIsLoaded = value;
            }
        }

        public bool IsRoot
        {
            get => mIsRoot;
            set
            {
                if (mIsRoot == value) return;
                mIsRoot = value;
            }
        }

        public IEnumerable<KeyInfosSelectTreeNode> TreeNodes
        {
            get => mTreeNodes;
            set
            {
                // This is a reference comparison, so assigning the same collection again does not
                // rebuild the adapter.
                if (mTreeNodes == value) return;
                mTreeNodes = value;
                UpdateUiTreeNodes();
            }
        }

        /// <summary>
        /// Holds the id returned by SaveManagedObject; it is passed back on the next save and is
        /// used by OnCreate to restore the object.
        /// </summary>
        int TreeNodesSavedId { get; set; }

        int SelectedKeyInfoIdsSavedId { get; set; }

        public IKeyInfosSelectionController Controller { get; set; }

        int ControllerSavedId { get; set; }

        /// <summary>
        /// The id under which the parent registered itself; ValueChanged and OnSelectionUpdated use
        /// it to find where to forward.
        /// </summary>
        public int KeyInfosSelectionEventListenerId { get; set; }

        /// <summary>
        /// The id this fragment got when it registered as the target listener for the child it last
        /// pushed; it stays zero until a branch is opened.
        /// </summary>
        int RequestId { get; set; }

        void UpdateUiLoading()
        {
            RunOnUiThread(() =>
            {
                // The views may not exist yet, so this returns early; OnResume calls it again to
                // catch up.
                if (!IsResumed) return;
                if (IsLoading)
                {
                    mProgressBar.Visibility = ViewStates.Visible;
                }
                else
                {
                    mProgressBar.Visibility = ViewStates.Gone;
                }
            });
        }

        void UpdateUiIsDirty()
        {
        }

        /// <summary>
        /// Recomputes each top-level node's Description, recursing into nested branches, from the
        /// nodes' IsSelected values, then replaces the adapter. Any state held in the nodes
        /// therefore shows on the next resume or TreeNodes assignment.
        /// </summary>
        void UpdateUiTreeNodes()
        {
            RunOnUiThread(() =>
            {
                if (!IsResumed) return;
                if (TreeNodes != null)
                {
                    foreach (var treeNode in TreeNodes)
                    {
                        UpdateTreeNodeDescription(treeNode);
                    }

                    mAdapter = new KeyInfosSelectTreeAdapter(Context, TreeNodes);
                    mListView.Adapter = mAdapter;
                }
            });
        }

        /// <summary>
        /// Creates the root fragment without tree nodes; the nodes come from Controller.GetData on
        /// its first resume.
        /// </summary>
        public static KeyInfosSelectFragment NewInstance(IKeyInfosSelectionController controller, string title)
        {
            var fragment = new KeyInfosSelectFragment();
            fragment.TitleBarTitle = title;
            fragment.Controller = controller;
            fragment.IsRoot = true;
            fragment.HasOverflowMenu = controller.ShowBasicAdvancedSelection;
            return fragment;
        }

        /// <summary>
        /// Creates a pushed fragment over a branch's children. It shares the parent's controller
        /// and never loads data itself.
        /// </summary>
        public static KeyInfosSelectFragment NewInstance(IKeyInfosSelectionController controller, IEnumerable<KeyInfosSelectTreeNode> treeNodes, string title)
        {
            var fragment = new KeyInfosSelectFragment();
            fragment.TitleBarTitle = title;
            fragment.Controller = controller;
            fragment.IsRoot = false;
            fragment.TreeNodes = treeNodes;
            fragment.HasOverflowMenu = controller.ShowBasicAdvancedSelection;
            return fragment;
        }

        public KeyInfosSelectFragment()
        {
            RetainInstance = false;

            HasLeftMenu = false;

            HasRightMenu = false;
            HasOverflowMenu = false;
            HasTitle = true;
            IsContentFragment = true;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutBoolean(nameof(IsDirty), IsDirty);
            outState.PutBoolean(nameof(IsLoading), IsLoading);
            outState.PutBoolean(nameof(IsLoaded), IsLoaded);
            outState.PutBoolean(nameof(IsRoot), IsRoot);

            // The id that SaveManagedObject returns is written next to the state, so OnCreate can
            // read it back and pass it to RestoreManagedData.
            TreeNodesSavedId = this.SaveManagedObject(outState, TreeNodes, TreeNodesSavedId);
            outState.PutInt(nameof(TreeNodesSavedId), TreeNodesSavedId);

            SelectedKeyInfoIdsSavedId = this.SaveManagedObject(outState, mSelectedKeyInfoIds, SelectedKeyInfoIdsSavedId);
            outState.PutInt(nameof(SelectedKeyInfoIdsSavedId), SelectedKeyInfoIdsSavedId);

            ControllerSavedId = this.SaveManagedObject(outState, Controller, ControllerSavedId);
            outState.PutInt(nameof(ControllerSavedId), ControllerSavedId);

            outState.PutInt(nameof(KeyInfosSelectionEventListenerId), KeyInfosSelectionEventListenerId);
            outState.PutInt(nameof(RequestId), RequestId);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (savedInstanceState != null)
            {
                // The restored values go through the property setters, whose UI refreshes return
                // early because the fragment is not resumed yet.
                IsDirty = savedInstanceState.GetBoolean(nameof(IsDirty));
                IsLoading = savedInstanceState.GetBoolean(nameof(IsLoading));
                IsLoaded = savedInstanceState.GetBoolean(nameof(IsLoaded));
                IsRoot = savedInstanceState.GetBoolean(nameof(IsRoot));

                TreeNodesSavedId = savedInstanceState.GetInt(nameof(TreeNodesSavedId));
                TreeNodes = (IEnumerable<KeyInfosSelectTreeNode>)this.RestoreManagedData(savedInstanceState, TreeNodesSavedId);

                SelectedKeyInfoIdsSavedId = savedInstanceState.GetInt(nameof(SelectedKeyInfoIdsSavedId));
                mSelectedKeyInfoIds = (List<string>)this.RestoreManagedData(savedInstanceState, SelectedKeyInfoIdsSavedId);

                ControllerSavedId = savedInstanceState.GetInt(nameof(ControllerSavedId));
                Controller = (IKeyInfosSelectionController)this.RestoreManagedData(savedInstanceState, ControllerSavedId);

                KeyInfosSelectionEventListenerId = savedInstanceState.GetInt(nameof(KeyInfosSelectionEventListenerId));
                RequestId = savedInstanceState.GetInt(nameof(RequestId));
            }

            // After recreation, the parent re-registers under its saved RequestId so that a child
            // still on the back stack can find it again.
            if (RequestId > 0)
            {
                FragmentsEventManager.Instance.RegisterTargetListener(RequestId, this);
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // Drops the registration made for a child; RequestId is zero if no branch was ever
            // opened.
            FragmentsEventManager.Instance.UnregisterTarget(RequestId);
        }

        public override void OnResume()
        {
            base.OnResume();

            // These subscriptions are paired with OnPause. While a child is on top, the root is
            // paused and receives no controller events.
            if (IsRoot)
            {
                Controller.OnLoading += HandleOnLoading;
                Controller.OnGetData += HandleOnGetData;
                Controller.OnSetData += HandleOnSetData;

                if (!IsLoaded)
                {
                    Controller.GetData();
                }
            }

            // Changes to the properties made while paused were skipped, so they are applied here.
            UpdateUiLoading();
            UpdateUiIsDirty();
            UpdateUiTreeNodes();
        }

        public override void OnPause()
        {
            base.OnPause();

            if (IsRoot)
            {
                Controller.OnLoading -= HandleOnLoading;
                Controller.OnGetData -= HandleOnGetData;
                Controller.OnSetData -= HandleOnSetData;
            }
        }

        public override View CreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle, int resId)
        {
            return new View(Context);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Calls the base implementation directly, bypassing this class's CreateView override,
            // to inflate the selection layout.
            var view = base.CreateView(inflater, container, savedInstanceState, Resource.Layout.property_selection_fragment);

            mProgressBar = view.FindViewById<ProgressBar>(Resource.Id.ProgressBar);
            mListView = view.FindViewById<ListView>(Resource.Id.list);
            mListView.ItemClick += HandleItemClick;

            return view;
        }

        public override void OnDestroyView()
        {
            mListView.ItemClick -= HandleItemClick;

            base.OnDestroyView();
        }

        public override void ShowOverflowMenu() //当包含有高级项时
        {
            var optionMenu = new KeyInfosSelectOverflowMenu(Context);
            optionMenu.SetShowAdvancedChecked(Controller.IsShowAdvanced);
            // Subscribing after the initial state is set keeps that assignment from reaching the
            // handler and flipping IsShowAdvanced.
            optionMenu.ShowAdvancedCheckedChanged += HandleOnShowAdvancedCheckedChanged;
            optionMenu.Show(TitleBarView.FindViewById(Resource.Id.action_bar_right_indicator_image));
        }

        void HandleOnShowAdvancedCheckedChanged(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Flips the shared controller flag instead of reading e.IsChecked; because the
            // checkbox was seeded from the same flag, the two stay in step.
            Controller.IsShowAdvanced = !Controller.IsShowAdvanced;
            if (mAdapter != null)
            {
                mAdapter.IsShowAdvanced = Controller.IsShowAdvanced;
            }
        }

        void HandleOnLoading(object sender, EventArgs e)
        {
            IsLoading = true;
        }

        void HandleOnGetData(object sender, KeyInfosSelectionGetEventArgs e)
        {
            // On failure, IsLoaded stays false and the tree is left unchanged, but the loading
            // state is still cleared below.
            if (e.IsSuccess)
            {
                IsLoaded = true;

                var root = new KeyInfosSelectTreeNode(e.Data);

                //初始化已被选中的项目
                mSelectedKeyInfoIds = e.Data.Where(i => i.IsSelected).OrderBy(j => j.SortOrder).Select(k => k.Id).ToList();

                // The parsed root node itself is dropped: its categories become this list, and the
                // setter rebuilds the adapter.
                TreeNodes = root.Children;
            }
            IsLoading = false;
        }

        void HandleItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var item = JavaTypeConverter.ToNetObject<KeyInfosSelectTreeNode>(mAdapter.GetItem(e.Position));

            // Branch taps open a new fragment and leaf taps toggle in place; any other node type
            // is ignored.
            if (item.NodeType == TreeNodeType.Branch)
            {
                HandleOnBranchItemClicked(item);
            }
            else if (item.NodeType == TreeNodeType.Leaf)
            {
                // The node is toggled first, so the controller call, ValueChanged and
                // NotifyDataSetChanged all see the new state.
                item.IsSelected = !item.IsSelected;

                if (item.IsSelected)
                {
                    Controller.AddLocalKey(item.Key);
                }
                else
                {
                    Controller.RemoveLocalKey(item.Key);
                }

                ValueChanged(item.Key, item.IsSelected);

                mAdapter.NotifyDataSetChanged();
            }
        }

        void HandleOnBranchItemClicked(KeyInfosSelectTreeNode item)
        {
            var fragment = KeyInfosSelectFragment.NewInstance(
                Controller,
                item.Children,
                item.Text);
            // One registration id serves both sides: this fragment keeps it as RequestId for
            // unregistering and re-registering, and the child keeps it to find this fragment.
            RequestId = fragment.KeyInfosSelectionEventListenerId = FragmentsEventManager.Instance.RegisterTargetListener(this);
            ParentActivity.SwitchContent(fragment, android.slidingmenu.lib.BaseSlidingActivity.EChangeFragmentType.Horizontal);
        }

        /// <summary>
        /// Runs only in the root; a removal drops the first matching id.
        /// </summary>
        protected virtual void HandleOnValueChanged(string key, bool isSelected)
        {
            if (isSelected)
            {
                mSelectedKeyInfoIds.Add(key);
            }
            else
            {
                mSelectedKeyInfoIds.Remove(key);
            }
            IsDirty = true;
        }

        void HandleOnSetData(object sender, KeyInfosSelectionSetEventArgs e)
        {
            // On success the dirty flag is cleared, the listener is notified and the fragment
            // leaves the screen. On failure it stays open with a toast. In both cases loading
            // ends.
            if (e.IsSuccess)
            {
                IsDirty = false;

                OnSelectionUpdated(EventArgs.Empty);

                RunOnUiThread(() => {
                    PopBackStack();
                });
            }
            else
            {
                RunOnUiThread(() =>
                {
                    Toast.MakeText(Context, Strings.Error_SetDataFailed, ToastLength.Short).Show();
                });
            }
            IsLoading = false;
        }

        void HandleMenuCancelClick(object sender, EventArgs e)
        {
            PopBackStack();
        }

        protected void OnSelectionUpdated(EventArgs e)
        {
            //通知前一界面更新
            var listener = FragmentsEventManager.Instance.GetListenerFragment(KeyInfosSelectionEventListenerId) as IKeyInfosSelectionFragmentListener;
            listener?.OnKeyInfosSelectionUpdated(this, e);
        }

        /// <summary>
        /// Builds a branch summary depth first. Nested branches get their own description first and
        /// contribute it if it is not blank, and selected leaves contribute their Text. For leaves
        /// A (selected), B and C (selected), the builder holds "A, C, "; Trim gives "A, C," and
        /// TrimEnd gives "A, C". With nothing selected, the description is empty.
        /// </summary>
        void UpdateTreeNodeDescription(KeyInfosSelectTreeNode node)
        {
            StringBuilder builder = new StringBuilder();
            foreach (var item in node.Children)
            {
                if (item.NodeType == TreeNodeType.Branch)
                {
                    UpdateTreeNodeDescription(item);
                    if (!string.IsNullOrWhiteSpace(item.Description))
                    {
                        builder.AppendFormat("{0}, ", item.Description);
                    }
                }
                else
                {
                    if (item.IsSelected)
                    {   //显示叶子节点
                        builder.AppendFormat("{0}, ", item.Text);
                    }
                }
            }
            node.Description = builder.ToString().Trim().TrimEnd(',');
        }

        /// <summary>
        /// In a pushed fragment the change goes to the fragment registered under its listener id,
        /// and this repeats up the chain until the root applies it. If the lookup yields no
        /// listener, the change is dropped.
        /// </summary>
        public void ValueChanged(string key, bool isSelected)
        {
            if (IsRoot)
            {
                HandleOnValueChanged(key, isSelected);
            }
            else
            {
                var listener = FragmentsEventManager.Instance.GetListenerFragment(KeyInfosSelectionEventListenerId) as IExKeyInfosSelectionListener;
                listener?.ValueChanged(key, isSelected);
            }
        }
    }
}
