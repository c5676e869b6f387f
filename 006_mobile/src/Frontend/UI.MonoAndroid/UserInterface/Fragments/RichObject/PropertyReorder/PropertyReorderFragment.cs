/*
 * Shows a list of ObjMetadata entries that the user can drag into a new order, and writes each
 * change back through an IPropertyReorderController. On resume the fragment subscribes to the
 * adapter's reorder events and to the controller's loading, get and set events, and asks the
 * controller for data unless an earlier load succeeded; OnPause removes the same subscriptions.
 * Controller results flow into the IsLoading and Data properties, whose setters refresh the
 * progress bar and adapter on the UI thread. A drag swaps two entries in the data list and sends
 * the list to the controller, and a successful save is reported to the listener fragment
 * registered under PropertyReorderEventListenerId.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.UI.Main;

using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using VELSANIA.UI.Common.Controls.RecycleView.Gesture;

namespace VELSANIA.UI.RichObject.PropertyReorder
{
    public class PropertyReorderFragment : BaseFragment, IOnStartDragListener
    {
        #region Variables
        ProgressBar mProgressBar;
        private RecyclerView mRecyclerView;
        private ItemTouchHelper mItemTouchHelper;
        private PropertyReorderAdapter mAdapter;
        /// <summary>
        /// Offsets applied to the recycler's children in OnCreateView; -1 by default, and carried
        /// across recreation in the saved bundle.
        /// </summary>
        private int mScrollX = -1;
        private int mScrollY = -1;
        /// <summary>
        /// Both flags start false, so the constructor's IsLoading = false does not trigger a UI
        /// update before any view exists.
        /// </summary>
        private bool mIsLoading = false;
        /// <summary>
        /// Set once a GetData call succeeds; OnResume checks it so a resumed or restored fragment
        /// does not fetch again.
        /// </summary>
        private bool mIsLoaded = false;
        #endregion

        #region Properties
        /// <summary>
        /// Setting a different value refreshes the progress bar; assigning the current value does
        /// nothing.
        /// </summary>
        private bool IsLoading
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

        private bool IsLoaded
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

        private List<ObjMetadata> mData;
        /// <summary>
        /// Assigning a different list reference pushes it to the adapter through UpdateUiData.
        /// Reassigning the same list does nothing, so in-place edits need their own adapter
        /// notification, as Adapter_ItemMoved does.
        /// </summary>
        public List<ObjMetadata> Data { 
            get { 
                return mData; 
            }
            set { 
                if ( mData != value ) {
                    mData = value; 
                    UpdateUiData();
                }
            } 
        }

        /// <summary>
        /// Id returned by SaveManagedObject for the data list, kept so the next save passes it back
        /// and OnCreate can restore the list.
        /// </summary>
        int DataSavedId { get; set; }

        private IPropertyReorderController mController;

        int ControllerSavedId { get; set; }

        /// <summary>
        /// Key used with FragmentsEventManager to find the fragment that is told when a reorder is
        /// saved; set by the caller and kept in the saved bundle.
        /// </summary>
        public int PropertyReorderEventListenerId { get; set; }
        #endregion

        #region Views and Data Events
        /// <summary>
        /// Posts to the UI thread and only touches the progress bar while the fragment is resumed.
        /// Updates arriving earlier are dropped, which is why OnResume calls this again.
        /// </summary>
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

        private void UpdateUiData()
        {
            RunOnUiThread(() =>
           {
               if (this.IsResumed)
               {
                   if (this.IsResumed)
                   {
                       // A null Data is shown as an empty list rather than passed to the adapter.
                       var data = Data ?? new List<ObjMetadata>();
                       mAdapter.Datas = data;
                       mAdapter.NotifyDataSetChanged();
                   }
               }
           });
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Leaves the controller and title unset; OnResume uses the controller, so it has to come
        /// from the saved bundle in OnCreate.
        /// </summary>
        public PropertyReorderFragment() : base()
        {
            RetainInstance = false;
            HasLeftMenu = true;
            HasRightMenu = false;
            HasTitle = true;
            IsContentFragment = true;
            IsLoading = false;
        }

        /// <summary>
        /// Supplies the controller that loads and saves the order, and the title bar text.
        /// </summary>
        public PropertyReorderFragment(IPropertyReorderController controller, string title) : base()
        {
            RetainInstance = false;
            HasLeftMenu = true;
            HasRightMenu = false;
            HasTitle = true;
            IsContentFragment = true;
            TitleBarTitle = title;
            mController = controller;
            IsLoading = false;
        }
        #endregion

        #region Fragment method overrides
        public override void OnSaveInstanceState(Android.OS.Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutBoolean("IsLoading", IsLoading);
            outState.PutBoolean("IsLoaded", IsLoaded);
            outState.PutInt("PropertyReorderEventListenerId", PropertyReorderEventListenerId);
            outState.PutInt("mScrollX", mScrollX);
            outState.PutInt("mScrollY", mScrollY);

            // SaveManagedObject receives the previous id and returns the one to keep; that id goes
            // in the bundle under its own key so OnCreate can hand it to RestoreManagedData.
            DataSavedId = SaveManagedObject(outState, Data, DataSavedId);
            outState.PutInt("DataSavedId", DataSavedId);

            
            ControllerSavedId = SaveManagedObject(outState, mController, ControllerSavedId);
            outState.PutInt("ControllerSavedId", ControllerSavedId);
            
        }
        
        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Created here rather than in OnCreateView, so the adapter outlives view recreation
            // and exists before any Data assignment reaches UpdateUiData.
            mAdapter = new PropertyReorderAdapter();

            if (savedInstanceState != null)
            {
                this.IsLoading = savedInstanceState.GetBoolean("IsLoading");
                this.IsLoaded = savedInstanceState.GetBoolean("IsLoaded");
                this.PropertyReorderEventListenerId = savedInstanceState.GetInt("PropertyReorderEventListenerId");
                mScrollX = savedInstanceState.GetInt("mScrollX");
                mScrollY = savedInstanceState.GetInt("mScrollY");
                DataSavedId = savedInstanceState.GetInt("DataSavedId");
                // Restoring through the Data setter queues a UI update that is skipped while not
                // resumed; OnResume then pushes the data to the adapter.
                this.Data = (List<ObjMetadata>)RestoreManagedData(savedInstanceState, DataSavedId);

                ControllerSavedId = savedInstanceState.GetInt("ControllerSavedId");
                this.mController = (IPropertyReorderController)RestoreManagedData(savedInstanceState, ControllerSavedId);
            }
        }

        /// <summary>
        /// Returns a bare View. OnCreateView calls base.CreateView explicitly, which runs the base
        /// class implementation with the layout id and bypasses this override.
        /// </summary>
        public override View CreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle, int resId)
        {
            return new View(this.Context);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
        {
            var view = base.CreateView(inflater, viewGroup, bundle, Resource.Layout.property_reorder_fragment);

            mProgressBar = view.FindViewById<ProgressBar>(Resource.Id.ProgressBar);

            mRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.KeyInfoReorder_ListView);
            mRecyclerView.SetAdapter(mAdapter);
            mRecyclerView.SetLayoutManager(new LinearLayoutManager(this.Activity, LinearLayoutManager.Vertical, false));
            // Shifts the freshly attached children by the stored offsets; with the defaults this
            // is a shift of -1 in each direction.
            mRecyclerView.OffsetChildrenHorizontal(mScrollX);
            mRecyclerView.OffsetChildrenVertical(mScrollY);

            mRecyclerView.AddItemDecoration(new DividerItemDecoration(this.Activity, DividerItemDecoration.Vertical));
            // The touch helper callback wraps the adapter; drags are started by hand through
            // OnStartDrag using mItemTouchHelper.
            SimpleItemTouchHelperCallback callback = new SimpleItemTouchHelperCallback(mAdapter);
            mItemTouchHelper = new ItemTouchHelper(callback);
            mItemTouchHelper.AttachToRecyclerView(mRecyclerView);
            
            return view;
        }

        /// <summary>
        /// Subscriptions are added here and removed in OnPause, so handlers run only while resumed
        /// and are not added twice. The two UI updates apply any state set while paused or during
        /// restore.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            mAdapter.ItemStartReorder += Adapter_ItemRowStartReorder;
            mAdapter.ItemEndReorder += Adapter_ItemRowEndReorder;
            mAdapter.ItemMoved += Adapter_ItemMoved;
            UpdateUiLoading();
            UpdateUiData();

            mController.OnLoading += new EventHandler(HandleOnLoading);
            mController.OnGetData += new EventHandler<PropertyReorderGetEventArgs>(HandleOnGetData);
            mController.OnSetData += new EventHandler<PropertyReorderSetEventArgs>(HandleOnSetData);
            
            // Fetch only when no successful load has happened; a restored IsLoaded of true keeps
            // the restored Data.
            if (!IsLoaded)
            {
                mController.GetData();
            }
            
        }

        public override void OnPause()
        {
            base.OnPause();
            mAdapter.ItemStartReorder -= Adapter_ItemRowStartReorder;
            mAdapter.ItemEndReorder -= Adapter_ItemRowEndReorder;
            mAdapter.ItemMoved -= Adapter_ItemMoved;

            // A new delegate for the same method and instance compares equal to the one added in
            // OnResume, so each of these lines removes that handler.
            mController.OnLoading -= new EventHandler(HandleOnLoading);
            mController.OnGetData -= new EventHandler<PropertyReorderGetEventArgs>(HandleOnGetData);
            mController.OnSetData -= new EventHandler<PropertyReorderSetEventArgs>(HandleOnSetData);
        }
        #endregion

        #region ItemRow Reorder UI Events Handling
        /// <summary>
        /// Raised by the adapter when a row should start moving: highlights the row and hands it to
        /// the touch helper.
        /// </summary>
        private void Adapter_ItemRowStartReorder(PropertyReorderAdapter.ItemHolder viewHolder, int position)
        {
            viewHolder.ItemView.SetBackgroundResource(Resource.Drawable.app_list_selector_selected);
            OnStartDrag(viewHolder);
        }

        private void Adapter_ItemRowEndReorder(PropertyReorderAdapter.ItemHolder viewHolder, int position)
        {
            // Clears the highlight set when the drag started.
            viewHolder.ItemView.SetBackgroundResource(Resource.Color.transparent);

            if (position < 0)
            {
                return;
            }

        }

        /// <summary>
        /// Swaps the two entries instead of shifting the ones between them; for example [A, B, C]
        /// with from 0 and to 2 becomes [C, B, A]. The adapter's list is then sent to the
        /// controller to save, and the RecyclerView is told the item moved. Both positions must be
        /// valid indexes into mData, or the indexer throws.
        /// </summary>
        void Adapter_ItemMoved(int fromPosition, int toPosition)
        {
            var from = mData[fromPosition];
            var to = mData[toPosition];

            mData[fromPosition] = to;
            mData[toPosition] = from;

            mController.SetData(mAdapter.Datas);

            mAdapter.NotifyItemMoved(fromPosition, toPosition);
        }
        #endregion

        #region IOnStartDragListener implementation
        public void OnStartDrag(RecyclerView.ViewHolder viewHolder)
        {
            // Only holders implementing IItemTouchHelperViewHolder are dragged; any other holder
            // is ignored.
            if (viewHolder is IItemTouchHelperViewHolder)
            {
                mItemTouchHelper.StartDrag(viewHolder);
            }
        }
        #endregion

        #region Controller Events
        /// <summary>
        /// The controller signals that a request began; the get and set handlers clear IsLoading
        /// again whatever the outcome.
        /// </summary>
        private void HandleOnLoading(object sender, EventArgs e)
        {
            this.IsLoading = true;
        }
        
        private void HandleOnSetData(object sender, PropertyReorderSetEventArgs e)
        {
            // On a successful save the listener fragment is told; a failed save only ends loading.
            if ( e.IsSuccess)
            {
                OnReorderUpdated(EventArgs.Empty);
            }
            else
            {
            }
            this.IsLoading = false;
        }
        
        private void HandleOnGetData(object sender, PropertyReorderGetEventArgs e)
        {
            if (e.IsSuccess)
            {

                // Setting Data refreshes the adapter, and IsLoaded stops OnResume from fetching
                // again.
                Data = e.Data;
                
                IsLoaded = true;
            }
            else
            {
            }
            this.IsLoading = false;
        }

        #endregion

        #region Event Listener Handling

        /// <summary>
        /// Implemented by the fragment registered under PropertyReorderEventListenerId to hear
        /// about saved reorders.
        /// </summary>
        public interface IPropertyReorderFragmentListener
        {
            void OnPropertyReorderUpdated(object sender, EventArgs e);
        }

        protected void OnReorderUpdated(EventArgs e)
        {
            // Looks up the listener by id on each call; if none is registered or it does not
            // implement the interface, the notification is dropped.
            var listener = FragmentsEventManager.Instance.GetListenerFragment(PropertyReorderEventListenerId) as IPropertyReorderFragmentListener;
            if (listener != null)
            {
                listener.OnPropertyReorderUpdated(this, e);
            }
        }
        #endregion
    }
}
