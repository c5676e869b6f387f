/*
 * Lists the saved server profiles, lets the user pick the active one with a radio button, and
 * opens the editor to add or change a profile or confirms and deletes one. Each refresh in
 * UpdateUiProfiles builds a new ProfileSelectorListAdapter from Profiles, wires the adapter's row
 * events back to the handlers here, and then either jumps to the selected profile or restores the
 * last scroll offset. The mIsFirstTime flag links these steps: while it is true, OnResume reloads
 * Profiles from ServerProfileController and the list scrolls to the selection. Editing or deleting
 * sets it back to true. The flags, scroll offset and profile list are saved in the instance bundle
 * and read back in OnCreate.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using VELSANIA.Core;
using VELSANIA.Core.Main.Profile.Model;
using VELSANIA.Core.Main.Profile.Controller;
using VELSANIA.Core.Resources.Strings;


namespace VELSANIA.UI.Main.Profile
{
	public class ProfileSelectorFragment : BaseFragment
	{
		/// <summary>
		/// Stays true until a refresh finds Profiles null and shows the help dialog once; an empty
		/// but non-null list shows the dialog on every refresh.
		/// </summary>
		private bool mShowHelpDialog = true;
		/// <summary>
		/// When true, the next OnResume reloads data and the list scrolls to the selected profile;
		/// otherwise the remembered mListIndex and mListTop are reused.
		/// </summary>
		private bool mIsFirstTime = true;
		/// <summary>
		/// First visible row and its top pixel offset, captured whenever scrolling stops, so a
		/// refresh can restore the same view.
		/// </summary>
		private int mListIndex = 0;
		private int mListTop = 0;

		/// <summary>
		/// Raised after the user picks a profile and the controller has stored it as selected.
		/// </summary>
		public event Action ProfileSelectorSelected;

		public event Action ProfileSelectorClosed;

		private ListView mProfileSelectorList;
		private TextView mNoProfilesLabel;
		private ServerProfileController mController;
		private ProfileEditorFragment mProfileEditorFragment;
		private AlertDialogFragment mAlertFragment;

		/// <summary>
		/// Replaced wholesale after a reload or restore; the list is never changed in place here.
		/// </summary>
		private List<ServerProfileTable> mProfiles;
		public List<ServerProfileTable> Profiles
		{
			get { return mProfiles; }
			set
			{
				if (mProfiles != value)
				{
					mProfiles = value;
				}
			}
		}

		/// <summary>
		/// Key returned by SaveManagedObject that holds Profiles across recreation, stored in the
		/// bundle and released in OnDestroy.
		/// </summary>
		private int ProfilesSavedId { get; set; }

		/// <summary>
		/// Posts the work to the UI thread because it replaces the adapter and touches views.
		/// </summary>
		private void UpdateUiProfiles()
		{
			RunOnUiThread(() => {
				if (Profiles != null)
				{
					var setting = CoreManager.Instance.AppSettings;

					// The selected profile is matched by id against the app settings; if nothing
					// matches the index is -1, and no row has that position, so no radio is
					// checked.
					ServerProfileTable selectedProfile = Profiles.FirstOrDefault(p => p.Id == setting.SelectedServerProfileId);
					int selectedProfileIndex = selectedProfile == null ? -1 : Profiles.IndexOf(selectedProfile);

					// ToArray gives the adapter its own array, so later reassignment of Profiles
					// does not change the rows it shows.
					var adapter = new ProfileSelectorListAdapter(Activity, Profiles.ToArray(), selectedProfileIndex);
					adapter.OnRadioSelected += HandleOnRadioSelected;
					adapter.OnEditButtonTapped += HandleOnEditButtonTapped;
					adapter.OnDeleteButtonTapped += HandleOnDeleteButtonTapped;
					mProfileSelectorList.Adapter = adapter;

					// With the third profile selected, selectedProfileIndex is 2 and the list
					// scrolls to row 2; later refreshes keep the position the user scrolled to.
					if (mIsFirstTime) {
						if (selectedProfileIndex >= 0) {
							mProfileSelectorList.SetSelection (selectedProfileIndex);
						}
						mIsFirstTime = false;
					} else {
						SetListViewScrollPosition (mProfileSelectorList, mListIndex, mListTop);
					}

					// The "no profiles" label is shown only for an empty list.
					mNoProfilesLabel.Visibility = Profiles.Count > 0 ? ViewStates.Gone : ViewStates.Visible;

					if (mShowHelpDialog && Profiles.Count == 0) {
						ShowHelpDialog ();
					}

				}
				else
				{
					if (mShowHelpDialog){
						mShowHelpDialog = false;
						ShowHelpDialog ();
					}
				}
			},"");
		}

		#region State

		public static ProfileSelectorFragment NewInstance() {
			return new ProfileSelectorFragment ();
		}

		public ProfileSelectorFragment ()
		{
			RetainInstance = false;

			HasLeftMenu = false;
			HasRightMenu = false;
			HasTitle = true;
			IsContentFragment = true;
		}

		#endregion

		#region Activity Life Cycle

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			outState.PutBoolean("mShowHelpDialog", mShowHelpDialog);
			outState.PutBoolean("mIsFirstTime", mIsFirstTime);
			outState.PutInt("mListIndex", mListIndex);
			outState.PutInt("mListTop", mListTop);
			// Passing the previous id lets the same managed-data slot be reused across repeated
			// saves.
			ProfilesSavedId = SaveManagedObject(outState, Profiles, ProfilesSavedId);
			outState.PutInt("ProfilesSavedId", ProfilesSavedId);
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			if (savedInstanceState != null)
			{
				mShowHelpDialog = savedInstanceState.GetBoolean("mShowHelpDialog");
				mIsFirstTime = savedInstanceState.GetBoolean ("mIsFirstTime");
				mListIndex = savedInstanceState.GetInt ("mListIndex");
				mListTop = savedInstanceState.GetInt ("mListTop");
				ProfilesSavedId = savedInstanceState.GetInt("ProfilesSavedId");
				// Profiles comes back from the managed-data store by id, not from the bundle
				// itself.
				Profiles = (List<ServerProfileTable>)RestoreManagedData(savedInstanceState, ProfilesSavedId);
			}

			mController = new ServerProfileController ();
		}

		public override void OnDestroy()
		{
			base.OnDestroy();

			// Releases this fragment's hold on the saved profile data.
			FragmentsManagedDataManager.UnregisterUsage(ProfilesSavedId);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
		{
			var view = CreateView(inflater, viewGroup, bundle, Resource.Layout.profile_selector);

			// Get our UI controls
			mProfileSelectorList = view.FindViewById<ListView>(Resource.Id.profile_selector_list);
			// Scroll tracking feeds mListIndex and mListTop; OnDestroyView detaches it because a
			// fresh ListView is inflated each time.
			mProfileSelectorList.ScrollStateChanged += HandleScrollStateChanged;

			mNoProfilesLabel = view.FindViewById<TextView>(Resource.Id.profile_selector_lbl_noprofiles);
			mNoProfilesLabel.Text = Strings.ProfileSelector_Lbl_NoProfiles;

			// Initialise Title bar
			InitializeTitleBar();
			return view;
		}

		public override void OnDestroyView()
		{
			mProfileSelectorList.ScrollStateChanged -= HandleScrollStateChanged;

			base.OnDestroyView();
		}

		public override void OnResume()
		{
			base.OnResume();

			// Data is reloaded only on first show or after an edit or delete has reset the flag;
			// otherwise the saved or restored list is reused.
			if (mIsFirstTime) {
				Profiles = mController.GetData();				
			}
			UpdateUiProfiles();
		}

		public override void OnPause()
		{
			base.OnPause();

			// Dismisses any help dialog so it does not outlive the paused fragment.
			if (mAlertFragment != null)
			{
				ParentActivity.DismissAlertDialog(mAlertFragment);
			}
		}

		protected override void OnClosed(EventArgs e)
		{
			if (ProfileSelectorClosed != null)
			{
				ProfileSelectorClosed();
			}

			base.OnClosed(e);
		}

		#endregion

		private void OnProfileSelectorAdd(object sender, EventArgs arg) {
			// At the limit only an error alert is shown and the editor is not opened.
			if (mController.IsMaxProfileReached ()) {
				ParentActivity.CreateAndShowAlert(
					Strings.App_Dialog_Error_Title,
					string.Format(Strings.ProfileSelector_Error_MaxProfile, 99),
					Strings.App_Dialog_Ok, null);
			} else {
				// The editor is subscribed to here and unsubscribed in both of its callbacks, so
				// handlers do not pile up across visits.
				mProfileEditorFragment = ProfileEditorFragment.NewInstance ();
				mProfileEditorFragment.ProfileEditorUpdated += HandleProfileEditorUpdated;
				mProfileEditorFragment.ProfileEditorClosed += HandleProfileEditorClosed;
				ParentActivity.SwitchContent (mProfileEditorFragment);
			}
		}

		#region Sub Views Events

		/// <summary>
		/// The rows are separate radio buttons rather than one group, so after storing the index
		/// the adapter is told to redraw, and GetView unchecks every other row.
		/// </summary>
		private void HandleOnRadioSelected(View view, BaseAdapter adapter, int position) {		
			((ProfileSelectorListAdapter)adapter).SelectRow (position);
			var model = JavaTypeConverter.ToNetObject<ServerProfileTable> (adapter.GetItem (position));
			mController.SetSelectedProfile (model);
			adapter.NotifyDataSetChanged ();
			if (ProfileSelectorSelected != null) {
				ProfileSelectorSelected ();
			}
		}
			
		private void HandleProfileEditorUpdated(){
			mProfileEditorFragment.ProfileEditorUpdated -= HandleProfileEditorUpdated;
			mProfileEditorFragment.ProfileEditorClosed -= HandleProfileEditorClosed;
			// Forces a reload and a jump to the selection when this fragment resumes after the
			// editor.
			mIsFirstTime = true;
		}

		private void HandleProfileEditorClosed(){
			mProfileEditorFragment.ProfileEditorUpdated -= HandleProfileEditorUpdated;
			mProfileEditorFragment.ProfileEditorClosed -= HandleProfileEditorClosed;
		}

		private void HandleOnEditButtonTapped(View view, BaseAdapter adapter, int position) {
			var model = JavaTypeConverter.ToNetObject<ServerProfileTable> (adapter.GetItem (position));
			mProfileEditorFragment = ProfileEditorFragment.NewInstance (model);
			mProfileEditorFragment.ProfileEditorUpdated += HandleProfileEditorUpdated;
			mProfileEditorFragment.ProfileEditorClosed += HandleProfileEditorClosed;
			ParentActivity.SwitchContent (mProfileEditorFragment);
		}


		/// <summary>
		/// Deletion waits for the Yes button; the handler keeps the adapter and position, so the
		/// row is looked up only when confirmed.
		/// </summary>
		private void HandleOnDeleteButtonTapped(View view, BaseAdapter adapter, int position) {
			EventHandler<DialogClickEventArgs> okHandler = 
				delegate(object sender, DialogClickEventArgs e){
				ServerProfileTable model = JavaTypeConverter.ToNetObject<ServerProfileTable> (adapter.GetItem (position));
				mController.Delete (model);

				// Dismiss dialog
				Android.Content.IDialogInterface dialog = sender as Android.Content.IDialogInterface;
				dialog.Dismiss ();

				// After deletion the list is reloaded and the flag reset, so the view scrolls back
				// to the selected profile instead of a stale offset.
				Profiles = mController.GetData ();
				mIsFirstTime = true;
				UpdateUiProfiles ();
			};

			EventHandler<DialogClickEventArgs> cancelHandler = 
				delegate(object sender, DialogClickEventArgs e){
				// Dismiss dialog
				Android.Content.IDialogInterface dialog = sender as Android.Content.IDialogInterface;
				dialog.Dismiss ();
			};

			string title = "FarmOnline Explorer";

			var alert = ParentActivity.CreateAndShowAlert(
				title,
				Strings.ProfileSelector_Delete_Confirmation,
				Strings.App_Dialog_Yes, okHandler,
				Strings.App_Dialog_No, cancelHandler);
		}

		private void HandleScrollStateChanged(object sender, AbsListView.ScrollStateChangedEventArgs e)
		{
			// The offset is read only once scrolling stops, which avoids updating it on every
			// fling step.
			if (e.ScrollState == ScrollState.Idle) {
				mListIndex = GetListViewScrollPosition (mProfileSelectorList, out mListTop);
			}
		}

		#endregion

		#region Initialization

		private void InitializeTitleBar()
		{
			TitleBarTitle = Strings.Profile_Title;
			// The add button in the title bar leads to OnProfileSelectorAdd.
			TitleBarView.AddActionItem(Resource.Id.ProfileSelector_Menu_Add, Resource.Drawable.ic_menu_add, Strings.ProfileSelector_Menu_Add, OnProfileSelectorAdd);
		}

		#endregion

		/// <summary>
		/// Builds a help dialog from a custom layout and fills its six text views with localised
		/// strings.
		/// </summary>
		private void ShowHelpDialog()
		{		
			// Any earlier help dialog is dismissed first, so at most one instance tracked by
			// mAlertFragment stays on screen.
			if (mAlertFragment != null) {
				if (ParentActivity != null) {
					ParentActivity.DismissAlertDialog(mAlertFragment);	
				}
			}

			// Nothing is shown when the fragment is no longer attached to an activity.
			if (Activity != null) {
				// Title
				string title = Strings.ProfileSelector_NoProfile_Help_Title;

				View view = null;
				LayoutInflater inflater = Activity.LayoutInflater;
				view = inflater.Inflate(Resource.Layout.profile_selector_empty_help_dialog, null);
				TextView textView1 = (TextView)view.FindViewById (Resource.Id.textView1);
				textView1.Text = Strings.ProfileSelector_NoProfile_Help1;

				TextView textView2 = (TextView)view.FindViewById (Resource.Id.textView2);
				textView2.Text = Strings.ProfileSelector_NoProfile_Help2;

				TextView textView3 = (TextView)view.FindViewById (Resource.Id.textView3);
				textView3.Text = Strings.ProfileSelector_NoProfile_Help3;

				TextView textView4 = (TextView)view.FindViewById (Resource.Id.textView4);
				textView4.Text = Strings.ProfileEditor_Lbl_Address;

				TextView textView5 = (TextView)view.FindViewById (Resource.Id.textView5);
				textView5.Text = Strings.ProfileEditor_Lbl_Username;

				TextView textView6 = (TextView)view.FindViewById (Resource.Id.textView6);
				textView6.Text = Strings.ProfileSelector_NoProfile_Help4;

				// Only the Close button has a label; the custom view assigned next provides the
				// content.
				mAlertFragment = AppState.Instance.CurrentActivity.CreateAlert (title, string.Empty, string.Empty, null, string.Empty, null, Strings.App_Dialog_Close);
				mAlertFragment.MyView = view;

				AppState.Instance.CurrentActivity.ShowAlert (mAlertFragment);
			}

		}

	}

}
