/*
 * Fragment screen that lets the user pick one location from an expandable tree. A controller built
 * from the supported types and the current selection loads the rows and reports them through
 * OnDataLoading and OnData. The fragment stores them in DisplayLocations, which pushes them to the
 * adapter on the UI thread. An expand tap asks the controller for a new display list, and a row
 * tap sends the chosen id to the listener fragment registered under SavedEventListenerId. Handlers
 * are attached in OnResume and removed in OnPause, and the display list survives recreation
 * through the managed-object store.
 */
using System;
using System.Collections.Generic;

using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

using VELSANIA.Core.Helpers;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.Main.Location;


namespace VELSANIA.UI.Main.Location
{
	public class LocationTreeSelectionFragment
        : BaseFragment
	{
        #region Events
		public class LocationSelectionEventArgs : EventArgs
		{
			public string SelectedLocationId { get; set; }
		}

		public interface ILocationSelectionListener
		{
			void OnSaveClicked(object sender, LocationTreeSelectionFragment.LocationSelectionEventArgs e);
		}
        #endregion

        /// <summary>
        /// Compenents
        /// </summary>
        RecyclerView mRecyclerView;

		/// <summary>
		/// Progress Bar
		/// </summary>
		ProgressBar mProgressBar;

		LocationTreeSelectionAdapter mAdapter;

		List<ExpandableLocationTable> mLocations;

		List<ExpandableLocationTable> mDisplayLocations;
        /// <summary>
        /// Handle returned by SaveManagedObject for the display list. It is fed into the next save
        /// call and written to the bundle so that OnCreate can fetch the list again.
        /// </summary>
        int mDisplayLocationsSavedId;

		// Fields
		String[] mSupportedLocationType;
		String mSelectedLocationId;
		string BUNDLE_TAG_SUPPORTED_LOCATION = "SupportedLocationType";
		string BUNDLE_TAG_SELECTED_LOCATION_ID = "SelectedLocationId";

		public static readonly string ARGUMENT_LISTENERID = "ListenerId";
		/// <summary>
		/// Id under which FragmentsEventManager keeps the fragment that receives the selection.
		/// NewInstance does not set it, so the caller must; it is saved and restored with state.
		/// </summary>
		public int SavedEventListenerId
		{
			set;
			get;
		}

		LocationTreeSelectionController mController;

		bool mIsLoading = false;
        public bool IsLoading
        {
            get
            {
                return mIsLoading;
            }
            set
            {
				// Only a real change posts a UI update.
				if (mIsLoading != value)
				{
					mIsLoading = value;
					UpdateUiIsLoading();
				}
            }
        }

		public List<ExpandableLocationTable> DisplayLocations
		{
			get
			{
				return mDisplayLocations;
			}
			set
			{
				if (mDisplayLocations != value)
				{
					mDisplayLocations = value;
					UpdateUiDisplayLocations();
				}
			}
		}

		void UpdateUiIsLoading()
		{
			RunOnUiThread(() =>
			{
				// If the fragment is not resumed when the posted action runs, the progress bar is
				// left as it is, even though mIsLoading has already changed.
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

		void UpdateUiDisplayLocations()
		{
			RunOnUiThread(() =>
			{
				// Same guard for the list: mDisplayLocations keeps the new value, but the adapter
				// keeps its old list until a later change gets through.
				if (IsResumed)
				{
					mAdapter.Locations = mDisplayLocations;
				}
			});
		}

        /// <summary>
        /// The settings are stored in fields, not in an arguments bundle, so they survive
        /// recreation only through OnSaveInstanceState.
        /// </summary>
        public static LocationTreeSelectionFragment NewInstance(int titleIcon, String[] supportedLocationType, string selectedLocationId)
		{
			// instantiate
			LocationTreeSelectionFragment instance = new LocationTreeSelectionFragment();
			instance.TitleBarIcon = titleIcon;
            instance.TitleBarTitle = Strings.LocationTreeSelection_Title;
			instance.mSupportedLocationType = supportedLocationType;
			instance.mSelectedLocationId = selectedLocationId;

			return instance;
		}

		public LocationTreeSelectionFragment()
		{
			// create settings
			RetainInstance = false;
			HasLeftMenu = false;
			HasRightMenu = false;
			HasTitle = true;
			IsContentFragment = true;
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			// base
			base.OnSaveInstanceState(outState);

			// save data
			outState.PutStringArray(BUNDLE_TAG_SUPPORTED_LOCATION, mSupportedLocationType);
			outState.PutString(BUNDLE_TAG_SELECTED_LOCATION_ID, mSelectedLocationId);
			outState.PutInt(ARGUMENT_LISTENERID, SavedEventListenerId);
            // The row list goes into the managed store rather than into the bundle itself; only
            // the returned id is written to the bundle.
            mDisplayLocationsSavedId = SaveManagedObject(outState, mDisplayLocations, mDisplayLocationsSavedId);
            outState.PutInt("mDisplayLocationsSavedId", mDisplayLocationsSavedId);
        }

		public override void OnCreate(Bundle savedInstanceState)
		{
			// base
			base.OnCreate(savedInstanceState);

			// read data
			if (savedInstanceState != null)
			{
				mSupportedLocationType = savedInstanceState.GetStringArray(BUNDLE_TAG_SUPPORTED_LOCATION);
				mSelectedLocationId = savedInstanceState.GetString(BUNDLE_TAG_SELECTED_LOCATION_ID);
				SavedEventListenerId = savedInstanceState.GetInt(ARGUMENT_LISTENERID);
				// data
				mDisplayLocationsSavedId = savedInstanceState.GetInt("mDisplayLocationsSavedId");
				// The controller and adapter created below are rebuilt from these restored values.
				mDisplayLocations = (List<ExpandableLocationTable>)RestoreManagedData(savedInstanceState, mDisplayLocationsSavedId);
			}
			else
			{
				// A fresh start gets an empty list so that the adapter has something to count
				// before data arrives.
				mDisplayLocations = new List<ExpandableLocationTable>();
			}
			mController = new LocationTreeSelectionController(mSupportedLocationType, mSelectedLocationId);
			// The adapter and the fragment start out sharing the same list instance.
			mAdapter = new LocationTreeSelectionAdapter(mDisplayLocations);
        }

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Use this to return your custom view for this Fragment
			var view = ViewWrapper.CreateView(inflater, container, savedInstanceState, Resource.Layout.location_tree_selection_fragment);

			mProgressBar = view.FindViewById<ProgressBar>(Resource.Id.location_tree_progressbar);
            mRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.location_tree_recycler);

            mRecyclerView.SetLayoutManager(new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false));
			mRecyclerView.AddItemDecoration(new DividerItemDecoration(Activity, DividerItemDecoration.Vertical));
			mRecyclerView.SetAdapter(mAdapter);

			return view;
		}

        /// <summary>
        /// Subscribes before calling GetDisplayList so that an OnData raised during the call is
        /// received. IsLoading is set true and then false around the call; if the controller raises
        /// OnDataLoading or OnData later, they set it again.
        /// </summary>
        public override void OnResume()
		{
            // base
			base.OnResume();
            
            // call back
			mAdapter.RowClicked += Adapter_RowClick;
			mAdapter.ExpandClicked += Adapter_ExpandClick;
			mController.OnData += Handle_OnData;
			mController.OnDataLoading += Handle_OnDataLoading;

			// load it
            IsLoading = true;
			mController.GetDisplayList(mSelectedLocationId);
			IsLoading = false;
		}

		/// <summary>
		/// Unsubscribes so that controller results arriving after the pause do not reach the
		/// fragment; OnResume attaches the handlers again, giving one subscription per resume.
		/// </summary>
		public override void OnPause()
		{
			// base
			base.OnPause();

			// remove call back
			mController.OnData -= Handle_OnData;
			mController.OnDataLoading -= Handle_OnDataLoading;
			mAdapter.RowClicked -= Adapter_RowClick;
			mAdapter.ExpandClicked -= Adapter_ExpandClick;
		}

		void Handle_OnDataLoading(object sender)
		{
			IsLoading = true;
		}

		/// <summary>
		/// Setting DisplayLocations hands the rows to the adapter before loading is cleared.
		/// </summary>
		void Handle_OnData(object sender, LocationTreeSelectionEventArgs e)
		{
			mLocations = e.Locations;
			DisplayLocations = e.DisplayLocations;
			IsLoading = false;
		}

		/// <summary>
		/// If the controller returns the same list instance, the setter does nothing, so
		/// NotifyDataSetChanged below is what redraws the rows.
		/// </summary>
		void Adapter_ExpandClick(ExpandableLocationTable obj)
		{
			DisplayLocations = mController.UpdateDisplayList(obj, mDisplayLocations);
			mAdapter.NotifyDataSetChanged();
        }

		/// <summary>
		/// The listener is looked up by id on each tap. If none is registered, or it lacks the
		/// interface, the tap is dropped; otherwise the row's Guid is sent as the selected id.
		/// </summary>
		void Adapter_RowClick(ExpandableLocationTable obj)
		{
			LocationTreeSelectionFragment.ILocationSelectionListener listener = FragmentsEventManager.Instance.GetListenerFragment(SavedEventListenerId) as LocationTreeSelectionFragment.ILocationSelectionListener;
			if (listener != null)
			{
				listener.OnSaveClicked(this, new LocationTreeSelectionFragment.LocationSelectionEventArgs() { SelectedLocationId = obj.Guid });
			}
		}
	}
}
