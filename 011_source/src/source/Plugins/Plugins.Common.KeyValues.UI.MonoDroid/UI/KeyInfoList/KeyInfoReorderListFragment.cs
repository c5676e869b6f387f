/*
 * Shows a reorderable list of key-info entries for one plugin and writes the chosen order back
 * when the screen pauses. The key-info type and plugin name come from the saved state or the
 * arguments, and OnCreate uses them to get a controller from the plugin host. OnResume subscribes
 * and requests the stored list, which arrives in HandleOnLocalKeyInfo. Drags swap entries through
 * Adapter_ItemMoved, and OnPause replaces the controller's list with the adapter's current order.
 */
using System;
using Android.OS;
using VELSANIA.UI.Main;
using Android.Support.V7.Widget;
using VELSANIA.UI.Common.Controls.RecycleView.Gesture;
using VELSANIA.Plugins.Common.KeyValues.UI.Helper;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using System.Collections.Generic;
using VELSANIA.Plugins.Common.KeyValues.Core.Resources.Strings;
using Android.Support.V7.Widget.Helper;
using Android.Widget;
using Android.Views;

namespace VELSANIA.Plugins.Common.KeyValues.UI
{
    public class KeyInfoReorderListFragment : BaseFragment, IOnStartDragListener
    {
        #region Properties

        public IMenu Menu { get;private set; }

        #endregion

        #region Members
        
        RecyclerView mRecyclerView;
        ItemTouchHelper mItemTouchHelper;

        KeyInfoReorderAdapter mAdapter;

        IKeyInfoController mController;

        KeyInfoListFragment.KeyInfoType mKeyInfoType;
        string mPluginName;

        const string PARAM_TYPE = "Type";
        const string PARAM_PLUGIN_NAME = "PluginName";
        #endregion

        /// <summary>
        /// Uses type None and an empty plugin name. OnCreate prefers saved state when there is any.
        /// </summary>
        public KeyInfoReorderListFragment()
            : this(KeyInfoListFragment.KeyInfoType.None, string.Empty)
        {

        }


        private int mScrollX = -1;
        private int mScrollY = -1;

        public KeyInfoReorderListFragment (KeyInfoListFragment.KeyInfoType type, string pluginName)
        {
            HasLeftMenu = true;
            HasRightMenu = false;
            HasTitle = true;
            IsContentFragment = true;
            // The values go into Arguments and are read back in OnCreate, because a fragment
            // re-created by the platform loses its field values but keeps its arguments.
            Arguments = new Bundle ();
            Arguments.PutInt (PARAM_TYPE, (int)type);
            Arguments.PutString (PARAM_PLUGIN_NAME, pluginName);
        }


        public override void OnSaveInstanceState (Bundle outState)
        {
            base.OnSaveInstanceState (outState);

            outState.PutInt ("mKeyInfoType", (int)mKeyInfoType);
            outState.PutString ("mPluginName", mPluginName);
            outState.PutInt ("mScrollX", mScrollX);
            outState.PutInt ("mScrollY", mScrollY);
        }

        public override void OnCreate (Bundle savedInstanceState)
        {
            base.OnCreate (savedInstanceState);
            mAdapter = new KeyInfoReorderAdapter ();

            // Saved state takes priority over Arguments, so a restored fragment keeps its type,
            // plugin and scroll offsets.
            if (savedInstanceState != null) {
                mKeyInfoType = (KeyInfoListFragment.KeyInfoType)savedInstanceState.GetInt ("mKeyInfoType");
                mPluginName = savedInstanceState.GetString ("mPluginName");
                mScrollX = savedInstanceState.GetInt ("mScrollX");
                mScrollY = savedInstanceState.GetInt ("mScrollY");
            }
            else if (Arguments != null) {
                mKeyInfoType = (KeyInfoListFragment.KeyInfoType)Arguments.GetInt (PARAM_TYPE);
                mPluginName = Arguments.GetString (PARAM_PLUGIN_NAME);
            }

            // The controller is fetched only when the host lists the plugin by name. Otherwise
            // mController stays null, the resume and pause steps skip all controller work, and the
            // list stays empty.
            if (PluginsHost != null && PluginsHost.Plugins != null &&
                PluginsHost.Plugins.ContainsKey (mPluginName)) 
            {
                // The cast throws if the registered plugin does not implement IKeyInfoSubscriber.
                IKeyInfoSubscriber subscriber = (IKeyInfoSubscriber)PluginsHost.Plugins [mPluginName];
                mController = subscriber.GetKeyInfoController (mKeyInfoType);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
        {
            View rootView = CreateView(inflater, viewGroup, bundle, Resource.Layout.key_info_reorder_list); 

            mRecyclerView = rootView.FindViewById<RecyclerView> (Resource.Id.KeyInfoReorder_ListView);
            mRecyclerView.SetAdapter (mAdapter);
            mRecyclerView.SetLayoutManager (new LinearLayoutManager (Activity, LinearLayoutManager.Vertical, false));
            // Shifts the children by the stored offsets, which start at -1 and change only when
            // saved state is restored.
            mRecyclerView.OffsetChildrenHorizontal (mScrollX);
            mRecyclerView.OffsetChildrenVertical (mScrollY);
            mRecyclerView.AddItemDecoration (new DividerItemDecoration (Activity, DividerItemDecoration.Vertical));

            // The touch helper gets the adapter through its IItemTouchHelperAdapter side and runs
            // the drags started in OnStartDrag.
            ItemTouchHelper.Callback callback = new SimpleItemTouchHelperCallback(mAdapter);
            mItemTouchHelper = new ItemTouchHelper (callback);
            mItemTouchHelper.AttachToRecyclerView (mRecyclerView);

            InitializeTitleBar ();

            return rootView;
        }

        #region Members

        void InitializeTitleBar()
        {
            TitleBarTitle = KeyValuesStrings.KeyValueReorder_Title_SortKeyValues;
            TitleBarIcon = Resource.Drawable.ic_menu_key_values;
        }


        public override void OnResume() 
        {
            base.OnResume ();

            // Handlers are attached here and removed in OnPause, so events reach the fragment only
            // while it is resumed.
            mAdapter.ItemStartReorder += Adapter_ItemRowStartReorder;
            mAdapter.ItemEndReorder += Adapter_ItemRowEndReorder;
            mAdapter.ItemMoved += Adapter_ItemMoved;
            if (mController != null) {
                mController.OnLocalKeyInfo += HandleOnLocalKeyInfo;
                // The list is requested after subscribing, so the reply cannot be missed.
                mController.GetLocalKeyInfo ();
            }
        }

        public override void OnPause() 
        {
            base.OnPause ();

            mAdapter.ItemStartReorder -= Adapter_ItemRowStartReorder;
            mAdapter.ItemEndReorder -= Adapter_ItemRowEndReorder;
            mAdapter.ItemMoved -= Adapter_ItemMoved;

            if (mController != null) 
            {
                mController.OnLocalKeyInfo -= HandleOnLocalKeyInfo;
                // The controller's list is cleared and refilled with each Id in the adapter's
                // current order, so a list shown as A, C, B is stored as A, C, B.
                mController.RemoveAllLocalKeyInfo ();

                if (mAdapter != null && mAdapter.Datas != null) {
                    foreach (KeyInfoItem data in mAdapter.Datas) {
                        mController.AddLocalKeyInfo(data.Id);
                    }
                }
            }
        }

        void HandleOnLocalKeyInfo (object arg1, LocalKeyInfoEventArgs arg2)
        {
            // The reply may come from another thread, so the adapter is updated on the UI thread,
            // and only while the fragment is still resumed.
            RunOnUiThread (() => 
                {
                    if (IsResumed) {
                        // Copying keeps the swaps made by Adapter_ItemMoved inside the adapter's
                        // own list.
                        mAdapter.Datas = new List<KeyInfoItem>(arg2.KeyInfos);
                        mAdapter.NotifyDataSetChanged ();
                    }
                });
        }

        void Adapter_ItemRowStartReorder (KeyInfoReorderAdapter.ItemHolder viewHolder, int position)
        {
            // The row stays highlighted until Adapter_ItemRowEndReorder resets it to transparent.
            viewHolder.ItemView.SetBackgroundResource(Resource.Drawable.app_list_selector_selected);
            OnStartDrag (viewHolder);
        }

        void Adapter_ItemRowEndReorder (KeyInfoReorderAdapter.ItemHolder viewHolder, int position)
        {
            viewHolder.ItemView.SetBackgroundResource (Resource.Color.transparent);
        }

        void Adapter_ItemMoved (int fromPosition, int toPosition)
        {
            List<KeyInfoItem> datas = mAdapter != null ? mAdapter.Datas : null;

            if (datas != null) {
                // Entries are swapped, not shifted. For neighbouring positions such as 2 and 3,
                // this gives the same order as a remove and an insert.
                KeyInfoItem fromData = datas [fromPosition];
                KeyInfoItem toData = datas [toPosition];
                datas [fromPosition] = toData;
                datas [toPosition] = fromData;
                mAdapter.NotifyItemMoved (fromPosition, toPosition);
            }
        }

        public void OnStartDrag(RecyclerView.ViewHolder viewHolder)
        {
            // Only holders that take part in touch-helper callbacks are dragged, and
            // KeyInfoReorderAdapter.ItemHolder is one of them.
            if (viewHolder is IItemTouchHelperViewHolder) {
                mItemTouchHelper.StartDrag (viewHolder);
            }
        }

        #endregion

 
    }
}
