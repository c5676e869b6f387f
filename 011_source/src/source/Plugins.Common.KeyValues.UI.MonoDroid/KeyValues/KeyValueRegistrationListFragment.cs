/*
 * Shows the registrations recorded for one key value and lets the user open, add or inspect info
 * for them, with list adapters for the registration rows and for key/value info pairs. The guid
 * and display name come from Initialize or, after re-creation, from the saved bundle. OnCreateView
 * builds the views and title bar, then each OnResume subscribes to the controller's
 * registration-data event and asks it for a refreshed list. The event handler reads the
 * registration settings and info rows, then fills the list or shows the empty text on the UI
 * thread, and OnPause removes the subscriptions again. Row taps, the add button and the info
 * button each replace the content with another fragment through ParentActivity.SwitchContent.
 */
using System;
using System.Linq;

using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;

using VELSANIA.Plugins.Common.KeyValues.Core.Controller;

namespace VELSANIA.Plugins.Common.KeyValues.UI
{
	/// <summary>
	/// Content fragment with a title bar and no side menus; Initialize must set the key value
	/// before the view is created, because the title bar reads mDisplayName.
	/// </summary>
	public class KeyValueRegistrationListFragment : VELSANIA.UI.Main.BaseFragment
	{

		#region Members
		/// <summary>
		/// Created once in the constructor; its OnKeyValuesRegistrationData event is the only route
		/// by which the list gets filled.
		/// </summary>
		private KeyValuesController mController;
		/// <summary>
		/// Bundle keys shared by OnSaveInstanceState and OnCreate so the guid and title survive
		/// re-creation of the fragment.
		/// </summary>
		private const string KEYVALUE_GUID = "KeyValueGuid";
		private const string KEYVALUE_DISPLAYNAME = "KeyValueDisplayName";
		private string mKeyValueGuid;
		private string mDisplayName;
		/// <summary>
		/// Reset to false on every data event and set from settings.HasInfoSection only when
		/// settings exist.
		/// </summary>
		private bool mHasInfos;
		/// <summary>
		/// Handed to the info list fragment; it stays null until a successful event with an info
		/// section has arrived.
		/// </summary>
		private string mInfoHeadline;
		private string mTopInfoSection;
		private string mBottomInfoSection;

		/// <summary>
		/// Pairs of info DisplayName and "Value Unit", trimmed: value 12 with unit "kg" gives "12
		/// kg", with an empty unit "12 " trims to "12".
		/// </summary>
		private System.Collections.ObjectModel.ObservableCollection<System.Collections.Generic.KeyValuePair<string, string>> mTopInfos;
		private System.Collections.ObjectModel.ObservableCollection<System.Collections.Generic.KeyValuePair<string, string>> mBottomInfos;

		private ListView mListView;
		private ProgressBar mProgressBar;
		private TextView mNoControllerText;
		private TextView mSubTitle;
		private ImageButton mInfoButton;
		private ImageButton mRegistrationButton;
		#endregion

		public KeyValueRegistrationListFragment() : base()
		{
			HasLeftMenu = false;
			HasRightMenu = false;
			HasTitle = true;
			IsContentFragment = true;

			mController = new KeyValuesController();
		}

		/// <summary>
		/// Plain setter; when the fragment is re-created, OnCreate overwrites these values from the
		/// saved bundle.
		/// </summary>
		public void Initialize(string keyValueGuid, string displayName)
		{
			mKeyValueGuid = keyValueGuid;
			mDisplayName = displayName;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// Only keys present in the bundle are restored, so a missing key keeps whatever
			// Initialize set.
			if (savedInstanceState != null)
			{
				if (savedInstanceState.ContainsKey(KEYVALUE_GUID))
				{
					mKeyValueGuid = savedInstanceState.GetString(KEYVALUE_GUID);
				}
				if (savedInstanceState.ContainsKey(KEYVALUE_DISPLAYNAME))
				{
					mDisplayName = savedInstanceState.GetString(KEYVALUE_DISPLAYNAME);
				}
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Looks up views that later event callbacks write to, so this must run before any data
			// event reaches the handler.
			View view = CreateView(inflater, container, savedInstanceState, Resource.Layout.registration_view);

			mProgressBar = view.FindViewById<ProgressBar>(Resource.Id.Registration_ProgressBar);
			mListView = view.FindViewById<ListView>(Resource.Id.Registration_List);
			mSubTitle = view.FindViewById<TextView>(Resource.Id.Registration_Subtitle);

			mNoControllerText = view.FindViewById<TextView>(Resource.Id.Registration_Txt_NoHistory);

			InitializeTitleBar();

			return view;
		}

		/// <summary>
		/// The adapter's GetItem hands out a Java wrapper, so the row is converted back to a
		/// RegistrationsCacheTable before use.
		/// </summary>
		void OnRegistrationController_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			int position = e.Position;
			ListView parent = (ListView)e.Parent;
			var adapter = (KeyValueRegistrationListAdapter)parent.Adapter;
			var action = JavaTypeConverter.ToNetObject<VELSANIA.Plugins.Common.KeyValues.Core.Model.RegistrationsCacheTable>(adapter.GetItem(position));

			if (action != null)
			{
				int registrationId = 0;
				// Id is parsed from its string form; if parsing fails registrationId stays 0.
				int.TryParse(action.Id.ToString(),out registrationId);

				KeyValueRegistrationAddEditFragment kvRegistrationAddEditFragment = new KeyValueRegistrationAddEditFragment();
				// Opens the add/edit fragment with false as the first argument, whereas the add
				// button passes true with id 0.
				kvRegistrationAddEditFragment.Initialize(false, action.KeyValueGuid, registrationId);
				ParentActivity.SwitchContent(kvRegistrationAddEditFragment);
			}
		}

		void InitializeTitleBar()
		{
			base.TitleBarTitle = mDisplayName;
			TitleBarIcon = Resource.Drawable.ic_menu_main_change_log;

			// The info button is added hidden; the data handler shows it once settings report an
			// info section.
			mInfoButton = TitleBarView.AddActionItem(Resource.Id.Registration_Menu_ShowInfo, Resource.Drawable.ic_menu_changelog, VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Info, OnInfoActionItemClicked);
			ShowInfoButton(false);
			// Guests get no add button, so mRegistrationButton can stay null, which is why every
			// later use checks it.
			if(!VELSANIA.Core.Main.Security.Controller.SecurityAccessController.IsGuestUser())
				mRegistrationButton = TitleBarView.AddActionItem(Resource.Id.Registration_Menu_AddNew, Resource.Drawable.ic_menu_add, VELSANIA.Core.Resources.Strings.Strings.AppBar_MenuItem_Add, OnRegistrationAddActionItemClicked);
		}

		/// <summary>
		/// Subscriptions made here are removed in OnPause, so each resume/pause pair adds and
		/// removes exactly one handler for the data event and for ItemClick.
		/// </summary>
		public override void OnResume()
		{
			base.OnResume();

			this.SetSubTitle(VELSANIA.Core.CoreManager.Instance.ServerSettings.ServerName);

			if (mController != null)
			{
				RegisterModelEvents();

				RunOnUiThread(() =>
				{
					if (mListView != null)
						GetKeyValuesRegistrations(true);

					mListView.ItemClick += OnRegistrationController_ItemClick;

				});
			}

		}



		/// <summary>
		/// Mirrors OnResume so a paused fragment gets no data callbacks and its list no longer
		/// reacts to taps.
		/// </summary>
		public override void OnPause()
		{
			base.OnPause();

			if (mController != null)
				UnregisterModelEvents();

			mListView.ItemClick -= OnRegistrationController_ItemClick;
		}

		/// <summary>
		/// Uses mInfoHeadline from the last successful data event, which may still be null if none
		/// has arrived.
		/// </summary>
		public void OnInfoActionItemClicked(object sender, EventArgs e)
		{

			if (ParentActivity != null)
			{
				RunOnUiThread(() =>
				{
					KeyValueRegistrationInfoListFragment kvRegistrationInfoListFragment = new KeyValueRegistrationInfoListFragment();
					kvRegistrationInfoListFragment.Initialize(mKeyValueGuid, mInfoHeadline);
					ParentActivity.SwitchContent(kvRegistrationInfoListFragment);
				}
				);
			}
		}

		public void OnRegistrationAddActionItemClicked(object sender, EventArgs e)
		{
			RunOnUiThread(() =>
			{
				// Write access is checked at click time, not when the button was added; without it
				// the user gets an alert instead of the editor.
				if (VELSANIA.Core.Main.Security.Controller.SecurityAccessController.HasWriteAccess())
				{
					KeyValueRegistrationAddEditFragment kvRegistrationAddEditFragment = new KeyValueRegistrationAddEditFragment();
					kvRegistrationAddEditFragment.Initialize(true, mKeyValueGuid, 0);
					if (ParentActivity != null)
						ParentActivity.SwitchContent(kvRegistrationAddEditFragment);
				}
				else
				{
					UserAccessDeniedAlert();
				}
			}
			);
		}

		private void UserAccessDeniedAlert()
		{
			RunOnUiThread(() =>
			{
				if (VELSANIA.UI.AppState.Instance.CurrentActivity != null)
				{
					// Pressing OK pops the back stack of the current activity.
					EventHandler<DialogClickEventArgs> btnOkOnClicked = delegate (object ss, DialogClickEventArgs ee)
					{ VELSANIA.UI.AppState.Instance.CurrentActivity.PopBackStack(); };
					// The app name placed into the permission message depends on which app variant
					// is running.
					string appName = VELSANIA.Core.CoreManager.Instance.IsMELVORIOPoultryApp() ? VELSANIA.Core.Resources.Strings.Strings.MELVORIO_AppName : VELSANIA.Core.Resources.Strings.Strings.BD_AppName;

					string message = string.Format(VELSANIA.Core.Resources.Strings.Strings.Error_SetDataNoPermission, appName);
					VELSANIA.UI.AppState.Instance.CurrentActivity.CreateAndShowAlert(VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Error_Title, message,
						VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Ok, btnOkOnClicked, null, null, null, null);
				}
			});
		}

		void GetKeyValuesRegistrations(bool refresh)
		{
			// The result does not come back from this call; it arrives later through the
			// OnKeyValuesRegistrationData event.
			mController.GetKeyValueRegistrations(mKeyValueGuid, refresh);
		}

		private void RegisterModelEvents()
		{
			if (mController != null)
				mController.OnKeyValuesRegistrationData += RegistrationController_OnKeyValuesRegistrationData;
		}

		/// <summary>
		/// May be raised away from the UI thread, so every view change is posted with RunOnUiThread
		/// while field updates happen directly.
		/// </summary>
		void RegistrationController_OnKeyValuesRegistrationData(object sender, VELSANIA.Plugins.Common.KeyValues.Core.Controller.KeyValueRegistrationsEventArgs e)
		{
			mHasInfos = false;
			ShowInfoButton(false);
			if (e.IsSuccess)
			{
				// Without settings the add button is hidden and the adapter is told to show date
				// and value columns.
				VELSANIA.Plugins.Common.KeyValues.Core.Model.RegistrationSettingsCacheTable settings = mController.GetRegistrationSetting(mKeyValueGuid);
				

				if (settings != null)
				{
					RunOnUiThread(() =>
					{
						mSubTitle.Text = settings.Caption;
					}
					);
					mHasInfos = settings.HasInfoSection;
				}
				else
				{
					RunOnUiThread(() =>
					{
						if (mRegistrationButton != null)
							mRegistrationButton.Visibility = ViewStates.Gone;
					}
					);
				}

				//Info Content
				if (mHasInfos)
				{
					ShowInfoButton(true);
					System.Collections.Generic.IEnumerable<VELSANIA.Plugins.Common.KeyValues.Core.Model.RegistrationsInfoCacheTable> infos = mController.GetRegistrationInfos(mKeyValueGuid);

					// settings is non-null here, because mHasInfos only becomes true inside the
					// settings != null branch.
					if (infos != null)
					{
						mInfoHeadline = settings.InfoHeadline;
						string infoTemplate = "{0} {1}";

						// top info content
						if (!string.IsNullOrEmpty(settings.TopInfoSection))
						{
							mTopInfoSection = settings.TopInfoSection;
							var mapInfoKVs = infos.Where(i => i.Section == Core.Model.RegistrationsInfoCacheTable.InfoSection.Top)
													.Select(i => new System.Collections.Generic.KeyValuePair<string, string>(i.DisplayName, string.Format(infoTemplate, i.Value, i.DisplayUnit).Trim()));
							mTopInfos = new System.Collections.ObjectModel.ObservableCollection<System.Collections.Generic.KeyValuePair<string, string>>(mapInfoKVs);
						}

						//bottom info content
						if (!string.IsNullOrEmpty(settings.BottomInfoSection))
						{
							mBottomInfoSection = settings.BottomInfoSection;
							var mapInfoKVs = infos.Where(i => i.Section == Core.Model.RegistrationsInfoCacheTable.InfoSection.Bottom)
													.Select(i => new System.Collections.Generic.KeyValuePair<string, string>(i.DisplayName, string.Format(infoTemplate, i.Value, i.DisplayUnit).Trim()));
							mBottomInfos = new System.Collections.ObjectModel.ObservableCollection<System.Collections.Generic.KeyValuePair<string, string>>(mapInfoKVs);
						}

					}
				}
				
				// Wrapping the list means registrations itself is never null, so the test below
				// only checks for an empty result.
				System.Collections.ObjectModel.ObservableCollection<Core.Model.RegistrationsCacheTable> registrations = new System.Collections.ObjectModel.ObservableCollection<Core.Model.RegistrationsCacheTable>(e.Registrations);

				// Empty result: the list stays visible with the "no registrations" text shown over
				// it and the spinner hidden.
				if (registrations != null && registrations.Count() < 1)
				{
					RunOnUiThread(() =>
					{
						mNoControllerText.Text = VELSANIA.Plugins.Common.KeyValues.Core.Resources.Strings.KeyValuesStrings.KeyValueRegistration_Lbl_NoRegistrations;
						mNoControllerText.Visibility = ViewStates.Visible;
						mListView.Visibility = ViewStates.Visible;
						mProgressBar.Visibility = ViewStates.Gone;
					}
					);
				}
				else
				{
					RunOnUiThread(() =>
					{
						// Date and value columns are shown when no settings were found or when the
						// settings have an action value.
						mListView.Adapter = new KeyValueRegistrationListAdapter(Activity, registrations, settings == null || settings.HasActionValue);
						mListView.Visibility = ViewStates.Visible;
						mNoControllerText.Visibility = ViewStates.Gone;
						mProgressBar.Visibility = ViewStates.Gone;
					}
					);
				}
			}
			else
			{
				// A failed fetch shows the same empty text as an empty list and also hides the add
				// button.
				RunOnUiThread(() =>
				{
					mNoControllerText.Text = VELSANIA.Plugins.Common.KeyValues.Core.Resources.Strings.KeyValuesStrings.KeyValueRegistration_Lbl_NoRegistrations;
					mNoControllerText.Visibility = ViewStates.Visible;
					mListView.Visibility = ViewStates.Visible;
					mProgressBar.Visibility = ViewStates.Gone;
					if (mRegistrationButton != null)
						mRegistrationButton.Visibility = ViewStates.Gone;
				}
				);
			}
		}

		/// <summary>
		/// The visibility change is posted and skipped if the fragment is not resumed when it runs,
		/// so the button then keeps its current state.
		/// </summary>
		void ShowInfoButton(bool isVisible)
        {
			RunOnUiThread(() =>
			{
				if(IsResumed)
					mInfoButton.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
			}
			);
		}

		private void UnregisterModelEvents()
		{
			if (mController != null)
				mController.OnKeyValuesRegistrationData -= RegistrationController_OnKeyValuesRegistrationData;
		}

		/// <summary>
		/// Saves only the guid and display name; the list is fetched again on the next resume.
		/// </summary>
		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			outState.PutString(KEYVALUE_GUID, mKeyValueGuid);
			outState.PutString(KEYVALUE_DISPLAYNAME, mDisplayName);
		}
	}

	/// <summary>
	/// Binds RegistrationsCacheTable rows to the registration_list layout: action text, time and
	/// value.
	/// </summary>
	public class KeyValueRegistrationListAdapter : Android.Widget.BaseAdapter<Core.Model.RegistrationsCacheTable>
	{
		System.Collections.ObjectModel.ObservableCollection<Core.Model.RegistrationsCacheTable> mRegistrations;
		/// <summary>
		/// When false, the date and value fields of every row are hidden.
		/// </summary>
		bool mHasActionValue = true;
		// Send our activity to the adapter, which (for some reason) must be stored.
		Android.App.Activity mContext;

		/// <summary>
		/// Leaves mRegistrations null, so Count and GetView cannot be used until SetData supplies a
		/// list.
		/// </summary>
		public KeyValueRegistrationListAdapter() : base() { }

		// Create the adapter
		public KeyValueRegistrationListAdapter(Android.App.Activity context) : base()
		{
			mContext = context;
			mRegistrations = new System.Collections.ObjectModel.ObservableCollection<Core.Model.RegistrationsCacheTable>();
		}

		// Create the adapter with parameters
		public KeyValueRegistrationListAdapter(Android.App.Activity context,
											   System.Collections.ObjectModel.ObservableCollection<Core.Model.RegistrationsCacheTable> items, bool hasActionValue) : base()
		{
			mContext = context;
			mRegistrations = items;
			mHasActionValue = hasActionValue;
		}


		/// <summary>
		/// Replaces the whole list and tells the ListView to redraw from it.
		/// </summary>
		public void SetData(System.Collections.ObjectModel.ObservableCollection<Core.Model.RegistrationsCacheTable> items)
		{
			mRegistrations = items;
			NotifyDataSetChanged();
		}

		/// <summary>
		/// Ids are positions, so they change whenever rows are inserted or removed.
		/// </summary>
		public override long GetItemId(int position)
		{
			return position;
		}
		public override VELSANIA.Plugins.Common.KeyValues.Core.Model.RegistrationsCacheTable this[int position]
		{
			get { return mRegistrations[position]; }
		}
		public override int Count
		{
			get { return mRegistrations.Count; }
		}

		// Here's where we do the real work of building the elements
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			Core.Model.RegistrationsCacheTable item = mRegistrations[position];
			View view = convertView;

			if (view == null) view = mContext.LayoutInflater.Inflate(Resource.Layout.registration_list, null);

			view.FindViewById<TextView>(Resource.Id.Registration_MainText).Text = item.Action.ToString();
			view.FindViewById<TextView>(Resource.Id.Registration_Date).Text = item.Time.ToString();
			view.FindViewById<TextView>(Resource.Id.Registration_Value).Text = item.Value.ToString();

			if (!mHasActionValue)
			{
				view.FindViewById<TextView>(Resource.Id.Registration_Date).Visibility = ViewStates.Gone;
				view.FindViewById<TextView>(Resource.Id.Registration_Value).Visibility = ViewStates.Gone;
			}
			return view;
		}


		void HandleRowClick(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Wraps the row for the Java side; the fragment's ItemClick handler converts it back with
		/// JavaTypeConverter.ToNetObject.
		/// </summary>
		public override Java.Lang.Object GetItem(int position)
		{
			return JavaTypeConverter.ToJavaObject(mRegistrations[position]);
		}
	}


	/// <summary>
	/// Same pattern as the registration adapter, but it shows key/value info pairs in the
	/// registration_infolist layout.
	/// </summary>
	public class KeyValueRegistrationInfoListAdapter : Android.Widget.BaseAdapter<System.Collections.Generic.KeyValuePair<string, string>>
	{
		System.Collections.ObjectModel.ObservableCollection<System.Collections.Generic.KeyValuePair<string, string>> mInfos;
		bool mHasActionValue = true;
		// Send our activity to the adapter, which (for some reason) must be stored.
		Android.App.Activity mContext;

		public KeyValueRegistrationInfoListAdapter() : base() { }

		// Create the adapter with parameters
		public KeyValueRegistrationInfoListAdapter(Android.App.Activity context,
											   System.Collections.ObjectModel.ObservableCollection<System.Collections.Generic.KeyValuePair<string, string>> items, bool hasActionValue) : base()
		{
			mContext = context;
			mInfos = items;
			mHasActionValue = hasActionValue;
		}

		public override long GetItemId(int position)
		{
			return position;
		}
		public override System.Collections.Generic.KeyValuePair<string, string> this[int position]
		{
			get { return mInfos[position]; }
		}
		public override int Count
		{
			get { return mInfos.Count; }
		}

		// Here's where we do the real work of building the elements
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			System.Collections.Generic.KeyValuePair<string, string> item = mInfos[position];
			View view = convertView;

			if (view == null) view = mContext.LayoutInflater.Inflate(Resource.Layout.registration_infolist, null);

			view.FindViewById<TextView>(Resource.Id.RegistrationInfo_Key).Text = item.Key;
			view.FindViewById<TextView>(Resource.Id.RegistrationInfo_Value).Text = item.Value;


			// With mHasActionValue false both the key and value text are hidden, leaving an empty
			// row.
			if (!mHasActionValue)
			{
				view.FindViewById<TextView>(Resource.Id.RegistrationInfo_Key).Visibility = ViewStates.Gone;
				view.FindViewById<TextView>(Resource.Id.RegistrationInfo_Value).Visibility = ViewStates.Gone;
			}
			return view;
		}


		void HandleRowClick(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Wraps the KeyValuePair so the Java list API can return it; callers convert it back with
		/// JavaTypeConverter.
		/// </summary>
		public override Java.Lang.Object GetItem(int position)
		{
			return JavaTypeConverter.ToJavaObject(mInfos[position]);
		}
	}
}
