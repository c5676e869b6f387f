/*
 * Form for adding or editing a server profile: display name, address, and an optional stored
 * username and password. A profile with Id -1 is in Add mode, and any other id is in Edit mode.
 * The profile object survives recreation through the managed-object store keyed by DataSavedId.
 * Field text, mode, id and the focused view id go into the bundle, and OnCreateView rebuilds a
 * profile from them when no object was restored. The title-bar save button checks the address,
 * writes through ServerProfileController, raises ProfileEditorUpdated and pops the screen.
 */
using System;

using Android.OS;
using Android.Views;
using Android.Widget;

using VELSANIA.Core.Main.Profile.Controller;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI.Main.Profile
{
	/// <summary>
	/// Display editor for server profiles
	/// </summary>
	public class ProfileEditorFragment
		: BaseFragment
	{
		/// <summary>
		/// Bundle keys; MODE holds the DataMode name, not its number.
		/// </summary>
		private const string MODE = "Mode";
		private const string ID = "Id";
		private const string DISPLAY_NAME = "DisplayName";
		private const string URI = "Uri";
		private const string USERNAME = "Username";
		private const string PASSWORD = "Password";
		private const string SAVE_AUTH = "SaveAuth";
		/// <summary>
		/// Arguments
		/// </summary>
		private const string DATA = "Data";
		private const string FOCUS_ID = "FocusId";
        /// <summary>
		/// References
		/// </summary>
		private EditText mDisplayNameTextView;
		private EditText mAddressTextView;
		private LinearLayout mLytCredentials;
		private EditText mUsernameTextView;
		private EditText mPasswordTextView;
		private CheckBox mSaveAuthCheckBox;
		private ImageButton mSaveButton;
		/// <summary>
		/// Events that can be fired on this fragment
		/// </summary>
		public event Action ProfileEditorUpdated;
		public event Action ProfileEditorClosed;

		/// <summary>
		/// Helpers
		/// </summary>
		private Core.Main.Profile.Model.ServerProfileTable Data { get; set; }
		/// <summary>
		/// Handle of the profile in the managed store; it is released in OnDestroy.
		/// </summary>
		private int DataSavedId { get; set; }

		/// <summary>
		/// -1 means no remembered focus, and OnResume then focuses the display name.
		/// </summary>
		int mFocusId = -1;

		/// <summary>
		/// Creates a new instance of this fragment
		/// </summary>
		/// <returns>The new instance.</returns>
		/// <param name="data">Data.</param>
		public static ProfileEditorFragment NewInstance(Core.Main.Profile.Model.ServerProfileTable data = null)
		{
			// instantiate
			ProfileEditorFragment fragment = new ProfileEditorFragment();
			// A null profile makes OnCreateView build a new one.
			fragment.Data = data;

			// done deal
			return fragment;
		}

		public ProfileEditorFragment()
		{
			// create settings
			RetainInstance = false;
			HasLeftMenu = false;
			HasRightMenu = false;
			HasTitle = true;
			IsContentFragment = true;
		}

		public override void OnSaveInstanceState(Bundle bundle)
		{
			// base
			base.OnSaveInstanceState(bundle);

			// save data
			DataMode mode = GetMode();
			bundle.PutString(MODE, mode.ToString());
			// Saves the current field text rather than Data, so unsaved edits to the name and
			// address survive. The username and password fields are not saved from their text;
			// only Data's values are written, and only in Edit mode.
			bundle.PutString(DISPLAY_NAME, mDisplayNameTextView.Text);
			bundle.PutString(URI, mAddressTextView.Text);
			bundle.PutBoolean(SAVE_AUTH, mSaveAuthCheckBox.Checked);
			DataSavedId = SaveManagedObject(bundle, Data, DataSavedId);
			bundle.PutInt(DATA, DataSavedId);

			// The focus comes from the activity's focused view when attached, otherwise from the
			// fragment's view. If neither branch finds a focused view, the earlier mFocusId is
			// kept.
			if (Activity != null)
			{
				// save learned focus
				if (Activity.CurrentFocus != null)
				{
					mFocusId = Activity.CurrentFocus.Id;
				}
			}
			else if (View != null)
			{
				mFocusId = View.FindFocus().Id;
			}
			bundle.PutInt(FOCUS_ID, mFocusId);

			if (mode == DataMode.Edit)
			{
				// Edit mode means Id is not -1; Id is nullable, hence Value.
				bundle.PutInt(ID, Data.Id.Value);
				// always save as it may change while it's being edited
				bundle.PutString(USERNAME, Data.Username);
				bundle.PutString(PASSWORD, Data.Password);
			}
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			// base
			base.OnCreate(savedInstanceState);

			// read data
			if (savedInstanceState != null)
			{
				// data
				mFocusId = savedInstanceState.GetInt(FOCUS_ID);
				// If Data is still null after this, OnCreateView rebuilds it from the bundle
				// fields.
				DataSavedId = savedInstanceState.GetInt(DATA);
				Data = (Core.Main.Profile.Model.ServerProfileTable)RestoreManagedData(savedInstanceState, DataSavedId);
			}
		}

		/// <summary>
		/// Releases the profile's entry in the managed store once the fragment is destroyed.
		/// </summary>
		public override void OnDestroy()
		{
			// base
			base.OnDestroy();

			//Unregister if the managed data is not being destoried on OnDestroyView.
			FragmentsManagedDataManager.UnregisterUsage(DataSavedId);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
		{
			// view
			View view = CreateView(inflater, viewGroup, bundle, Resource.Layout.profile_editor);

			// pull views
			InitializeTitleBar();
			mDisplayNameTextView = view.FindViewById<EditText>(Resource.Id.profile_editor_txt_displayname);
			mDisplayNameTextView.Hint = Strings.ProfileEditor_Lbl_DisplayNameHint;
			mAddressTextView = view.FindViewById<EditText>(Resource.Id.profile_editor_txt_server);
			mAddressTextView.Hint = Strings.ProfileEditor_Lbl_AddressHint;
			mLytCredentials = view.FindViewById<LinearLayout>(Resource.Id.profile_editor_lyt_credentials);
			mUsernameTextView = view.FindViewById<EditText>(Resource.Id.profile_editor_txt_username);
			mPasswordTextView = view.FindViewById<EditText>(Resource.Id.profile_editor_txt_password);
			mSaveAuthCheckBox = view.FindViewById<CheckBox>(Resource.Id.profile_editor_chk_saveauthentication);
			mSaveAuthCheckBox.Text = Strings.ProfileEditor_Lbl_SaveAuthentication;

            // labels
			TextView lblProfile = view.FindViewById<TextView>(Resource.Id.profile_editor_lbl_profile);
			lblProfile.Text = Strings.ProfileEditor_Lbl_Profile;
			TextView lblDisplayName = view.FindViewById<TextView>(Resource.Id.profile_editor_lbl_displayname);
			lblDisplayName.Text = Strings.ProfileEditor_Lbl_DisplayName;
			TextView lblServer = view.FindViewById<TextView>(Resource.Id.profile_editor_lbl_server);
            lblServer.Text = Strings.ProfileEditor_Lbl_Address;
			TextView lblOption = view.FindViewById<TextView>(Resource.Id.profile_editor_lbl_option);
			lblOption.Text = Strings.ProfileEditor_Lbl_Option;
			TextView lblUsername = view.FindViewById<TextView>(Resource.Id.profile_editor_lbl_username);
			lblUsername.Text = Strings.ProfileEditor_Lbl_Username;
			TextView lblPassword = view.FindViewById<TextView>(Resource.Id.profile_editor_lbl_password);
			lblPassword.Text = Strings.ProfileEditor_Lbl_Password;

            // make sure we have a container
			if(Data == null)
			{
				// new profile
				if(bundle == null)
				{
					// With no saved state, a blank profile with Id -1 starts Add mode. With saved
					// state but no restored object, the else branch rebuilds it from the bundle.
					// There the Id becomes -1 when the saved mode was Add and the saved id
					// otherwise, so the mode survives recreation.
					Data = new Core.Main.Profile.Model.ServerProfileTable()
					{
						Id = -1,
						DisplayName = string.Empty,
						Uri = string.Empty,
						Username = string.Empty,
						Password = string.Empty,
						SaveAuth = false
					};
				}
				else
				{
					// current mode
					DataMode savedMode = (DataMode)Enum.Parse(typeof(DataMode), bundle.GetString(MODE, DataMode.Add.ToString()));

					// view management
					Data = new Core.Main.Profile.Model.ServerProfileTable()
					{
						Id = (savedMode == DataMode.Add) ? -1 : bundle.GetInt(ID, -1),
						DisplayName = bundle.GetString(DISPLAY_NAME, string.Empty),
						Uri = bundle.GetString(URI, string.Empty),
                        Username = bundle.GetString(USERNAME, string.Empty),
                        Password = bundle.GetString(PASSWORD, string.Empty),
						SaveAuth = bundle.GetBoolean(SAVE_AUTH, false)
					};
				}
			}

			// load some data
			mDisplayNameTextView.Text = Data.DisplayName;
			mAddressTextView.Text = Data.Uri;
			mSaveAuthCheckBox.Checked = Data.SaveAuth;
			// The credentials row is shown only when SaveAuth is set; HandleSaveAuthCheckedChanged
			// keeps it in step afterwards.
			mLytCredentials.Visibility = Data.SaveAuth ? ViewStates.Visible : ViewStates.Gone;
			mUsernameTextView.Text = Data.Username;
			// The CheckedChange handler is attached only after the fields are filled, so setting
			// Checked above neither clears the credentials nor moves focus.
			mPasswordTextView.Text = Data.Password;

			// setup event
			mSaveAuthCheckBox.CheckedChange += HandleSaveAuthCheckedChanged;

			// done deal
			return view;
		}

		/// <summary>
		/// Detaches the handler attached in OnCreateView before the view goes away.
		/// </summary>
		public override void OnDestroyView()
		{
			// remove events
			mSaveAuthCheckBox.CheckedChange -= HandleSaveAuthCheckedChanged;

			// base
			base.OnDestroyView();
		}

		/// <summary>
		/// A new screen (mFocusId -1) focuses the display name and shows the keyboard. Otherwise
		/// the saved view id is looked up, and if no such view exists, nothing is focused.
		/// </summary>
		public override void OnResume()
		{
			// base
			base.OnResume();

			// new profile
			if(mFocusId == -1)
			{
				// toggle focus to the display name box
				mDisplayNameTextView.RequestFocus();
				ParentActivity.ShowSoftKeyboard(mDisplayNameTextView);
			}
			else
			{
				View focused = View.FindViewById(mFocusId);
				if(focused != null)
				{
					focused.RequestFocus();
					ParentActivity.ShowSoftKeyboard(focused);
				}
			}
		}

		/// <summary>
		/// Hides the keyboard shown in OnResume.
		/// </summary>
		public override void OnPause()
		{
			// base
			base.OnPause();

			// hide the keyboard
			ParentActivity.HideSoftKeyboard(View);
		}

		/// <summary>
		/// Raises ProfileEditorClosed before the base close handling.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			// inform
			if(ProfileEditorClosed != null)
			{
				ProfileEditorClosed();
			}

			// base
			base.OnClosed(e);
		}

		/// <summary>
		/// Only the address is required. Blank or whitespace-only text shows a toast and keeps the
		/// screen open. Otherwise the profile is saved, ProfileEditorUpdated is raised and the
		/// screen is popped. This happens even when SaveProfile found no change and wrote nothing.
		/// </summary>
		private void HandleSaveButtonClicked(object sender, EventArgs e)
		{
			// validation
			if(!HasData())
			{
				// display error
				ShowValidationError();
			}
			else
			{
				// save
				SaveProfile();

				// inform
				if(ProfileEditorUpdated != null)
				{
					ProfileEditorUpdated();
				}

			    // close
				PopBackStack();
			}
		}

		/// <summary>
		/// Unchecking clears both credential fields, so they are stored empty. Checking moves focus
		/// to the username field and asks for the soft keyboard.
		/// </summary>
		private void HandleSaveAuthCheckedChanged(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			// toggle
			mLytCredentials.Visibility = e.IsChecked ? ViewStates.Visible : ViewStates.Gone;

			//Clear content
			if(!e.IsChecked)
			{
				mPasswordTextView.Text = mUsernameTextView.Text = string.Empty;
			}
			else
			{
				// Get focus
				mUsernameTextView.RequestFocusFromTouch();

				//Show keypad
				var inputMethodManager = (Android.Views.InputMethods.InputMethodManager)Context.GetSystemService(Android.Content.Context.InputMethodService);
				inputMethodManager.ShowSoftInput(mUsernameTextView, Android.Views.InputMethods.ShowFlags.Implicit);
			}
		}

		/// <summary>
		/// Runs on each OnCreateView, adding the save action that is wired to
		/// HandleSaveButtonClicked.
		/// </summary>
		private void InitializeTitleBar()
		{
			// text
			TitleBarTitle = Strings.Profile_Title;

			// update
			mSaveButton = TitleBarView.AddActionItem(Resource.Id.ProfileEditor_Menu_Save, Resource.Drawable.ic_menu_save, Strings.General_Menu_Save, HandleSaveButtonClicked);
		}

		private DataMode GetMode()
		{
			// Id is nullable, and null compares unequal to -1, so an Id of null gives Edit; only
			// exactly -1 gives Add.
			return Data.Id == -1 ? DataMode.Add : DataMode.Edit;
		}

		/// <summary>
		/// For example, "  " trims to length 0 and fails, while " a " passes.
		/// </summary>
		private bool HasData()
		{
			// validation
			if(mAddressTextView.Text.Trim().Length > 0)
			{
				return true;
			}

			// failed
			return false;
		}

		private void ShowValidationError()
		{
			Toast.MakeText(Context, Core.Resources.Strings.Strings.login_invalid_url, ToastLength.Short).Show();
		}

		/// <summary>
		/// The name and address are trimmed but the credentials are not. If all five values match
		/// Data, it returns without writing or showing the toast. For example, re-saving an
		/// unchanged profile whose name was "Home" leaves the database untouched.
		/// </summary>
		private void SaveProfile()
		{
			string displayName = mDisplayNameTextView.Text.Trim();
			string uri = mAddressTextView.Text.Trim();
			bool saveAuthentication = mSaveAuthCheckBox.Checked;
			string username = mUsernameTextView.Text;
			string password = mPasswordTextView.Text;

			// for no change
			if (Data.DisplayName == displayName && Data.Uri == uri && Data.SaveAuth == saveAuthentication && Data.Username == username && Data.Password == password)
			{
				return;
			}

			// update
			Data.DisplayName = displayName;
			Data.Uri = uri;
			Data.SaveAuth = saveAuthentication;
			Data.Username = username;
		    Data.Password = password;

			// database
			Core.Main.Profile.Controller.ServerProfileController controller = new ServerProfileController();

			// add
			if (GetMode() == DataMode.Add)
			{
				// In Add mode, Id is cleared from -1 to null before Add and then set to the
				// returned id. The new profile also becomes the selected server profile in the app
				// settings.
				Data.Id = null;
				Data.Id = controller.Add(Data);
				Core.Main.Setting.ApplicationSetting appSettings = Core.CoreManager.Instance.AppSettings;
				appSettings.SelectedServerProfileId = Data.Id.Value;
				appSettings.Update();
			}
			else
			{
				// Remove aunthentication info
				if(!Data.SaveAuth)
				{
					// In Edit mode without SaveAuth, the stored credentials are blanked before
					// Edit.
					Data.Username = string.Empty;
					Data.Password = string.Empty;
				}
				controller.Edit(Data.Id.Value, Data);
			}

			// notify
			Toast.MakeText(Context, Strings.ProfileEditor_Toast_Save, ToastLength.Short).Show();
		}

		/// <summary>
		/// Data modes.
		/// </summary>
		public enum DataMode
		{
			/// <summary>
			/// Modes are stored in the bundle by name and read back with Enum.Parse, so renaming a
			/// member breaks restoring saved state.
			/// </summary>
			Add = 0,

			Edit
		}
	}
}
