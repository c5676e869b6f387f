/*
 * Screen that loads a list of selected key infos from a controller, shows it as a drag-to-reorder
 * list and pushes each change back. Controller and adapter events are hooked in OnResume and
 * unhooked in OnPause, and OnResume asks for data only until one load has succeeded. Each move
 * swaps two entries and sends the whole list through SetData. A successful save is reported to the
 * fragment registered under KeyInfosReorderEventListenerId. Loading flags, scroll values, the data
 * and the controller are carried across recreation in the saved instance state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Views;
using Android.Widget;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.UI.Common.Controls.RecycleView.Gesture;
using VELSANIA.UI.Main;

namespace VELSANIA.UI.RichObject.KeyInfoReorder
{
	public class KeyInfosReorderFragment : BaseFragment, IOnStartDragListener
	{
		#region -- Fields --

		private ProgressBar mProgressBar;
		private RecyclerView mRecyclerView;
		private ItemTouchHelper mItemTouchHelper;

		KeyInfosReorderAdapter mAdapter;
		private List<BaseSelectedKeyInfosView> mData;
		private int mScrollX = -1;
		private int mScrollY = -1;

        protected IKeyInfosReorderController mController;

        bool mIsLoading = false;
		bool mIsLoaded = false;
		#endregion

		#region -- Properties --

		/// <summary>
		/// The progress bar is refreshed only when the flag actually changes, so the constructor's
		/// false assignment matches the default and does no UI work.
		/// </summary>
		bool IsLoading
		{
			set
			{
				if (mIsLoading != value)
				{
					mIsLoading = value;
					UpdateUiLoading();
				}
			}
			get { return mIsLoading; }
		}

		bool IsLoaded
		{
			set
			{
				if (mIsLoaded != value)
				{
					mIsLoaded = value;

				}
			}
			get { return mIsLoaded; }
		}

		/// <summary>
		/// Assigning a different list object rebinds the adapter, while assigning the same list,
		/// even after its contents changed, does not.
		/// </summary>
		public List<BaseSelectedKeyInfosView> Data
		{
            set
            {
                if (mData != value)
                {
                	mData = value;
                	UpdateUiData();
                }
            }
			get {
				return mData;
            }
		}

		int DataSavedId { get; set; }
		int ControllerSavedId { get; set; }
		public int KeyInfosReorderEventListenerId { get; set; }
		#endregion

		void UpdateUiLoading()
		{
			RunOnUiThread(() =>
			{
				if (IsResumed && IsLoading)
				{
					mProgressBar.Visibility = ViewStates.Visible;
				}
				else
				{
					mProgressBar.Visibility = ViewStates.Gone;
				}
			}, "");
		}

		void UpdateUiData()
		{
			RunOnUiThread(() =>
			{
				// While the fragment is not resumed the update is dropped, and OnResume calls it
				// again so a list delivered in the meantime still appears.
				if (IsResumed)
				{
					// Unless Data is null, the adapter holds the same list object as mData, which
					// is what lets Adapter_ItemMoved edit mData and then send mAdapter.Datas.
					var datas = Data ?? new List<BaseSelectedKeyInfosView>();
					mAdapter.Datas = datas;
					mAdapter.NotifyDataSetChanged();
				}
			}, "");
		}

		#region -- Fragment creation methods --

		public KeyInfosReorderFragment()
		{
			RetainInstance = false;
			HasLeftMenu = true;
			HasRightMenu = false;
			HasTitle = true;
			IsContentFragment = true;
			IsLoading = false;
		}

		public static KeyInfosReorderFragment NewInstance(IKeyInfosReorderController controller, string title)
		{
			var fragment = new KeyInfosReorderFragment();
			fragment.mController = controller;
			fragment.TitleBarTitle = title;

			return fragment;
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			// Save instance state
			outState.PutBoolean("IsLoading", IsLoading);
			outState.PutBoolean("IsLoaded", IsLoaded);
			outState.PutInt("KeyInfosReorderEventListenerId", KeyInfosReorderEventListenerId);
			outState.PutInt("mScrollX", mScrollX);
			outState.PutInt("mScrollY", mScrollY);

			// SaveManagedObject takes the previous id and returns the one to keep. The ids go into
			// the bundle so OnCreate can fetch both objects back with RestoreManagedData.
			DataSavedId = this.SaveManagedObject(outState, Data, DataSavedId);
			outState.PutInt("DataSavedId", DataSavedId);
			ControllerSavedId = this.SaveManagedObject(outState, mController, ControllerSavedId);
			outState.PutInt("ControllerSavedId", ControllerSavedId);
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// The adapter is created before any view and lives as long as the fragment, so
			// OnCreateView and OnResume can both attach to it.
			mAdapter = new KeyInfosReorderAdapter();


			if (savedInstanceState != null)
			{
				IsLoading = savedInstanceState.GetBoolean("IsLoading");
				IsLoaded = savedInstanceState.GetBoolean("IsLoaded");

				KeyInfosReorderEventListenerId = savedInstanceState.GetInt("KeyInfosReorderEventListenerId");
				mScrollX = savedInstanceState.GetInt("mScrollX");
				mScrollY = savedInstanceState.GetInt("mScrollY");

				DataSavedId = savedInstanceState.GetInt("DataSavedId");
				Data = RestoreManagedData(savedInstanceState, DataSavedId) as List<BaseSelectedKeyInfosView>;
				ControllerSavedId = savedInstanceState.GetInt("ControllerSavedId");
				mController = this.RestoreManagedData(savedInstanceState, ControllerSavedId) as IKeyInfosReorderController;
			}
		}

		public override View CreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle, int resId)
        {
        	// Returns an empty view, because OnCreateView calls the base implementation with the
        	// layout resource rather than this override.
        	return new View(Context);
        }

		public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
		{
			var view = base.CreateView(inflater, viewGroup, bundle, Resource.Layout.property_reorder_fragment);
			mProgressBar = view.FindViewById<ProgressBar>(Resource.Id.ProgressBar);

			mRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.KeyInfoReorder_ListView);
			mRecyclerView.SetAdapter(mAdapter);
			mRecyclerView.SetLayoutManager(new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false));
			// The stored scroll values, -1 unless restored, are applied as child offsets.
			mRecyclerView.OffsetChildrenHorizontal(mScrollX);
			mRecyclerView.OffsetChildrenVertical(mScrollY);

			//add divider
			mRecyclerView.AddItemDecoration(new DividerItemDecoration(Activity, DividerItemDecoration.Vertical));

			// The touch helper works through the adapter's IItemTouchHelperAdapter members, and
			// drags are started by hand from OnStartDrag when a handle is pressed.
			ItemTouchHelper.Callback callback = new SimpleItemTouchHelperCallback(mAdapter);
			mItemTouchHelper = new ItemTouchHelper(callback);
			mItemTouchHelper.AttachToRecyclerView(mRecyclerView);

			return view;
		}


        public override void OnDestroyView()
		{
			base.OnDestroyView();
		}

		public override void OnResume()
		{
			base.OnResume();
			mAdapter.ItemStartReorder += Adapter_ItemRowStartReorder;
			mAdapter.ItemEndReorder += Adapter_ItemRowEndReorder;
			mAdapter.ItemMoved += Adapter_ItemMoved;

			UpdateUiLoading();
			UpdateUiData();

            mController.OnLoading += HandleOnLoading;
            mController.OnGetData += HandleOnGetData;
            mController.OnSetData += HandleOnSetData;

            // Data is fetched only until one load succeeds, so after recreation with IsLoaded
            // restored to true, the restored Data is shown instead.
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

            mController.OnLoading -= HandleOnLoading;
            mController.OnGetData -= HandleOnGetData;
            mController.OnSetData -= HandleOnSetData;
		}
		#endregion

		#region -- Events --

		private void Adapter_ItemRowStartReorder(KeyInfosReorderAdapter.ItemHolder viewHolder, int position)
		{
			viewHolder.ItemView.SetBackgroundResource(Resource.Drawable.app_list_selector_selected);
			OnStartDrag(viewHolder);
		}

		private void Adapter_ItemRowEndReorder(KeyInfosReorderAdapter.ItemHolder viewHolder, int position)
		{
			viewHolder.ItemView.SetBackgroundResource(Resource.Color.transparent);
		}
		#endregion

		private void Adapter_ItemMoved(int fromPosition, int toPosition)
		{


			// The two entries swap places: a move from 2 to 3 exchanges items 2 and 3 in mData,
			// and mAdapter.Datas shows the change because it is the same list.
			var fromItem = mData[fromPosition];
			var toItem = mData[toPosition];
			mData[fromPosition] = toItem;
			mData[toPosition] = fromItem;

			// Every single move saves the full list through the controller, and the OnSetData
			// reply clears the loading flag.
			mController.SetData(mAdapter.Datas);

			mAdapter.NotifyItemMoved(fromPosition, toPosition);
		}
		public void OnStartDrag(RecyclerView.ViewHolder viewHolder)
		{
			if (viewHolder is IItemTouchHelperViewHolder)
			{
				mItemTouchHelper.StartDrag(viewHolder);
			}
		}

		void HandleOnLoading(object sender, EventArgs e)
		{
            IsLoading = true;
		}

		void HandleOnSetData(object sender, KeyInfosReorderSetEventArgs e)
		{
		    // The listener is told only on success, but loading ends either way.
		    if (e.IsSuccess)
		    {
		        OnReorderUpdated(EventArgs.Empty);
		    }

            IsLoading = false;
		}

		void HandleOnGetData(object sender, KeyInfosReorderGetEventArgs e)
		{
            if (e.IsSuccess)
			{
                // ToList makes a new list, so the Data setter always rebinds the adapter here.
                Data = e.Data.ToList();
                IsLoaded = true;
			}

            IsLoading = false;
		}

		protected void OnReorderUpdated(EventArgs e)
		{
			// The listener is looked up by id on each save, so it is reached only if a fragment is
			// registered under that id at that moment.
			var fragmentListener = FragmentsEventManager.Instance.GetListenerFragment(KeyInfosReorderEventListenerId) as IKeyInfosReorderFragmentListener;
			if (fragmentListener != null)
			{
				fragmentListener.OnKeyInfosReorderUpdated(this, e);
			}
		}

		public interface IKeyInfosReorderFragmentListener
		{
			void OnKeyInfosReorderUpdated(object sender, EventArgs e);
		}
	}
}
