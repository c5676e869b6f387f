/*
 * Lets the user add a new registration for a key value, or view an existing one and delete it, on
 * an Android screen. Initialize supplies the key value GUID, registration id and new flag.
 * OnCreate restores them from a saved bundle if there is one, picks the mode, and loads settings
 * and actions through KeyValuesController. OnResume attaches handlers and calls GetData to fill
 * the controls. Choosing an action, a date and a value fills the m-Registration fields. The title
 * bar save button copies those fields into mRegistrationData and hands it to the controller, whose
 * OnSaveKeyValuesRegistration event closes the screen or shows an alert.
 */
#region "using"
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using android.slidingmenu.lib;
using Common.Helper;
using Common.Util;
using VELSANIA.Core;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Resources.Strings;
using VELSANIA.Core.Error;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Main;
using VELSANIA.Core.Main.Security.Controller;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.UI;
#endregion

namespace VELSANIA.Plugins.Common.KeyValues.UI
{
    public class KeyValueRegistrationAddEditFragment : BaseFragment
    {
        #region Dialog types

        /// <summary>
        /// Chosen in OnCreate from mIsNew. Add shows the input controls; Edit shows the stored
        /// registration as read-only labels.
        /// </summary>
        enum ViewMode
        {
            Add = 0,
            Edit = 1
        }

        #endregion

        #region Private variables

        /// <summary>
        /// Title bar text, set in OnCreate to the new or the view title and applied in
        /// InitializeTitleBar.
        /// </summary>
        string mDisplayName;

        KeyValuesController mController;
        /// <summary>
        /// Registration loaded by mRegistrationId in edit mode; GetData also makes it the record
        /// that save and delete act on.
        /// </summary>
        RegistrationsCacheTable mSelectedRegistration;
        /// <summary>
        /// Record passed to the controller on save or delete: a blank record stamped with the
        /// current time from InitialDefaultSetting, replaced by the loaded record in edit mode.
        /// </summary>
        RegistrationsCacheTable mRegistrationData;

        /// <summary>
        /// Set by Initialize or restored from the bundle. The -1 default means no registration id
        /// was supplied.
        /// </summary>
        string mKeyValueGuid = null;
        int mRegistrationId = -1;
        bool mIsNew = false;
        ViewMode mMode;

        /// <summary>
        /// Selectable actions for the key value; in add mode the first one is preselected, and an
        /// empty list disables the inputs and hides the title bar button.
        /// </summary>
        ObservableCollection<RegistrationsActionsCacheTable> mActions;
        RegistrationsActionsCacheTable mSelectedAction;
        /// <summary>
        /// HasActionValue decides whether date and value fields are shown at all, and StartTime is
        /// the earliest date the user may pick.
        /// </summary>
        RegistrationSettingsCacheTable mSettings;

        /// <summary>
        /// Range warning built by ValidateValue and displayed by UpdateUiValue when the typed value
        /// is out of range.
        /// </summary>
        string mWarningMessage;

        /// <summary>
        /// Bundle keys written in OnSaveInstanceState and read back in OnCreate when the fragment
        /// is recreated.
        /// </summary>
        const string KEYVALUE_GUID = "RegKeyValueGUID";
        const string REGISTRATION_ID = "RegistrationID";
        const string ISNEW = "IsNew";
        const string ISDATASELECTED = "DataSelected";
        const string REGISTRATION_ACTION = "RegistrationAction";
        const string REGISTRATION_DATETIME = "RegDateTime";
        const string REGISTRATION_VALUE = "RegValue";

        /// <summary>
        /// Tag under which the action choice dialog is shown.
        /// </summary>
        const string BUNDLE_TAG_DLG_REGACTION = "RegAction";

        #endregion

        #region Private UI Related members
        /// <summary>
        /// Title bar button, either Save (new registration) or Delete (existing one); stays null
        /// when InitializeTitleBar adds neither, so every use checks for null.
        /// </summary>
        ImageButton mRegistrationButton;
        TextView mSubTitle;
        TextView mRegistrationLabel;
        TextView mDateTimeLabel;
        TextView mValueLabel;
        Button mBtnRegistrationList;
        Button mBtnDateTime;
        EditText mValue;
        TextView mRegistrationEdtLabel;
        TextView mDateTimeEdtLabel;
        TextView mValueEdtLabel;
        TextView mEdtRegistrationLabel;
        TextView mEdtDateTimeLabel;
        TextView mEdtValueLabel;
        TextView mWarning;
        #endregion

        #region User Selected Action Parameters

        /// <summary>
        /// Current user choices, saved to the bundle and restored in OnCreate so they survive a
        /// recreate.
        /// </summary>
        string mRegistrationAction;
        DateTime mRegistrationDateTime;
        int mRegistrationValue;
        /// <summary>
        /// Becomes true once the user changes something; GetData then reapplies these choices
        /// instead of loading defaults, e.g. when returning from the date picker.
        /// </summary>
        bool mIsDataSelected;
        /// <summary>
        /// True between OnSaveInstanceState and the next OnResume; blocks the back-stack pop in the
        /// save handler during that time.
        /// </summary>
        bool mIsOnSaveState;
        #endregion

        #region model event handler
        /// <summary>
        /// Set to an error with code 20481 when GetDateTimeFragment cannot parse its dates.
        /// </summary>
        ErrorData ErrData { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The fragment has no side menus but has a title. The controller is created here so it
        /// already exists when OnCreate loads settings and actions.
        /// </summary>
        public KeyValueRegistrationAddEditFragment()
        {
            HasLeftMenu = false;
            HasRightMenu = false;
            HasTitle = true;
            IsContentFragment = true;

            mIsOnSaveState = false;

            mController = new KeyValuesController();
        }


        #endregion

        #region public events
        /// <summary>
        /// Initialize KeyValueId and RegistrationId and flag indicating whether this is a new Registration.
        /// </summary>
        /// <param name="isNew">If set to <c>true</c>, new Registration.</param>
        /// <param name="keyValueGuid"></param>
        /// <param name="registrationId">Registration Id</param>
        public void Initialize(bool isNew, string keyValueGuid, int registrationId)
        {
            // Must run before OnCreate, because InitialDefaultSetting reads mKeyValueGuid. After a
            // recreate, OnCreate overwrites these fields from the bundle.
            mKeyValueGuid = keyValueGuid;
            mIsNew = isNew;
            mRegistrationId = registrationId;
        }

        #endregion

        #region private methods
        /// <summary>
        /// Builds a blank record for the key value and loads its settings and action list. OnCreate
        /// calls it once mid-restore and again at the end, so the second call replaces all three
        /// objects.
        /// </summary>
        void InitialDefaultSetting()
        {
            mRegistrationData = new RegistrationsCacheTable()
            {
                KeyValueGuid = mKeyValueGuid,
                Time = DateTime.Now
            };

            mSettings = mController.GetRegistrationSetting(mKeyValueGuid);
            mActions = new ObservableCollection<RegistrationsActionsCacheTable>(mController.GetRegistrationActions(mKeyValueGuid));
        }

        /// <summary>
        /// Fills the controls along one of three paths. Existing user choices are reapplied; add
        /// mode loads defaults; edit mode loads the stored registration and shows it read-only.
        /// </summary>
        void GetData()
        {
            if (mIsDataSelected)
            {
                UpdateUiAll();
                return;
            }

            // Add mode: the date starts at the blank record's creation time, and the first action,
            // if any, is preselected.
            if (mMode == ViewMode.Add)
            {
                if (mRegistrationData != null)
                {
                    mRegistrationDateTime = mRegistrationData.Time;
                }
                if (mActions != null)
                {
                    mSelectedAction = mActions.FirstOrDefault();
                    mBtnRegistrationList.Text = mActions.Count > 0 ? mSelectedAction.Action : string.Empty;
                }
                // UI updates are posted to the UI thread and dropped if the fragment is no longer
                // resumed by the time they run.
                RunOnUiThread(() =>
                {
                    if (IsResumed)
                    {
                        InitializeDefaultValue();
                    }
                });

                return;
            }

			// Edit mode: the loaded record becomes mRegistrationData, so a later delete acts on
			// it. When mSettings is null, nothing below runs and the controls stay as inflated.
			mSelectedRegistration = GetSelectedRegistration();
            mRegistrationData = mSelectedRegistration;
            if (mSettings != null)
            {
                // Without action values, only the action name is shown; date and value rows are
                // hidden.
                if (mSettings.HasActionValue == false)
                {
                    RunOnUiThread(() =>
                    {
                        if (IsResumed)
                        {
                            mRegistrationEdtLabel.Visibility = ViewStates.Visible;
                            mEdtRegistrationLabel.Visibility = ViewStates.Visible;
                            mDateTimeEdtLabel.Visibility = ViewStates.Gone;
                            mValueEdtLabel.Visibility = ViewStates.Gone;

                            mRegistrationLabel.Visibility = ViewStates.Gone;
                            mDateTimeLabel.Visibility = ViewStates.Gone;
                            mValueLabel.Visibility = ViewStates.Gone;

                            mBtnRegistrationList.Visibility = ViewStates.Gone;
                            mBtnDateTime.Visibility = ViewStates.Gone;
                            mValue.Visibility = ViewStates.Gone;
                            mEdtRegistrationLabel.Text = mRegistrationData.Action.ToString();
                        }
                    });
                    return;
                }

                if (mRegistrationData != null)
                {
                    mRegistrationDateTime = mRegistrationData.Time;
                }

                if (mActions != null && mActions.Count > 0)
                {
                    // The stored action is matched by name; mSelectedAction becomes null when no
                    // action in the list matches.
                    mSelectedAction = mActions.FirstOrDefault(a => a.Action == mRegistrationData.Action);
                }

                // Hides the input controls and shows the stored action, time and value as labels;
                // each group is null-checked before use.
                RunOnUiThread(() =>
                {
                    if (IsResumed)
                    {
                        if (mBtnRegistrationList != null && mBtnDateTime != null && mValue != null)
                        {
                            mBtnRegistrationList.Visibility = ViewStates.Gone;
                            mBtnDateTime.Visibility = ViewStates.Gone;
                            mValue.Visibility = ViewStates.Gone;
                        }

                        if (mEdtRegistrationLabel != null && mEdtDateTimeLabel != null && mEdtValueLabel != null)
                        {
                            mEdtRegistrationLabel.Visibility = ViewStates.Visible;
                            mEdtDateTimeLabel.Visibility = ViewStates.Visible;
                            mEdtValueLabel.Visibility = ViewStates.Visible;

                            if (mSelectedAction != null)
                            {
                                mEdtRegistrationLabel.Text = mSelectedAction.Action;
                            }

                            if (mRegistrationData != null)
                            {
                                mEdtDateTimeLabel.Text = mRegistrationData.Time.ToString();
                                mEdtValueLabel.Text = mRegistrationData.Value.ToString();
                            }
                        }

                        if (mRegistrationLabel != null && mDateTimeLabel != null && mValueLabel != null)
                        {
                            mRegistrationLabel.Visibility = ViewStates.Gone;
                            mDateTimeLabel.Visibility = ViewStates.Gone;
                            mValueLabel.Visibility = ViewStates.Gone;
                        }

                        if (mRegistrationEdtLabel != null && mDateTimeEdtLabel != null && mValueEdtLabel != null)
                        {
                            mRegistrationEdtLabel.Visibility = ViewStates.Visible;
                            mDateTimeEdtLabel.Visibility = ViewStates.Visible;
                            mValueEdtLabel.Visibility = ViewStates.Visible;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Returns null without a controller; otherwise the controller looks up the registration by
        /// mRegistrationId.
        /// </summary>
        RegistrationsCacheTable GetSelectedRegistration()
        {
            if (mController == null) { return null; }

            return mController.GetSelectedRegistration(mRegistrationId);
        }

        /// <summary>
        /// Shows an error dialog whose OK button pops the back stack, leaving this screen.
        /// </summary>
        void ShowAlertMessage(string message)
        {
            RunOnUiThread(() =>
            {
                if (AppState.Instance.CurrentActivity != null)
                {
                    EventHandler<DialogClickEventArgs> handler = delegate {
                        AppState.Instance.CurrentActivity.PopBackStack();
                    };
                    AppState.Instance.CurrentActivity.CreateAndShowAlert(
                        Strings.App_Dialog_Error_Title, message,
                        Strings.App_Dialog_Ok, handler, null, null, null, null
                    );
                }
            });
        }

        /// <summary>
        /// Shows the no-permission message with the app name picked for the running app; OK also
        /// leaves this screen. Nothing is shown if the fragment is not resumed.
        /// </summary>
        void UserAccessDeniedAlert()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed && AppState.Instance.CurrentActivity != null)
                {
                    EventHandler<DialogClickEventArgs> handler = delegate {
                        AppState.Instance.CurrentActivity.PopBackStack();
                    };
                    var AppName = CoreManager.Instance.IsMELVORIOPoultryApp() ? Strings.MELVORIO_AppName : Strings.BD_AppName;
                    string message = System.String.Format(Strings.Error_SetDataNoPermission, AppName);
                    AppState.Instance.CurrentActivity.CreateAndShowAlert(
                        Strings.App_Dialog_Error_Title, message,

                        Strings.App_Dialog_Ok, handler, null, null, null, null
                    );
                }
            });
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Restores identity and user choices from the bundle when recreated, then sets the mode
        /// and title and loads settings and actions.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (savedInstanceState != null)
            {
                if (savedInstanceState.ContainsKey(KEYVALUE_GUID))
                {
                    mKeyValueGuid = savedInstanceState.GetString(KEYVALUE_GUID);
                }

                if (savedInstanceState.ContainsKey(REGISTRATION_ID))
                {
                    mRegistrationId = savedInstanceState.GetInt(REGISTRATION_ID);
                }

                if (savedInstanceState.ContainsKey(ISNEW))
                {
                    mIsNew = savedInstanceState.GetBoolean(ISNEW);
                }

                // Runs before the saved action is restored, so that mActions exists for the name
                // lookup below.
                InitialDefaultSetting();

                if (savedInstanceState.ContainsKey(ISDATASELECTED))
                {
                    mIsDataSelected = savedInstanceState.GetBoolean(ISDATASELECTED);
                }

                if (savedInstanceState.ContainsKey(REGISTRATION_ACTION))
                {
                    mRegistrationAction = savedInstanceState.GetString(REGISTRATION_ACTION);

                    if (!string.IsNullOrEmpty(mRegistrationAction))
                    {
                        if (mActions != null)
                        {
                            mSelectedAction = mActions.FirstOrDefault(a => a.Action == mRegistrationAction);
                        }
                    }
                }

                if (savedInstanceState.ContainsKey(REGISTRATION_DATETIME))
                {
                    var dateTimeString = savedInstanceState.GetString(REGISTRATION_DATETIME);

                    if (!string.IsNullOrEmpty(dateTimeString))
                    {
                        // The string was written with the invariant "g" format in
                        // OnSaveInstanceState, so it is parsed with the same culture. That format
                        // has no seconds, so 13:45:30 is restored as 13:45.
                        mRegistrationDateTime = Convert.ToDateTime(dateTimeString, CultureInfo.InvariantCulture);
                    }
                }

                if (savedInstanceState.ContainsKey(REGISTRATION_VALUE))
                {
                    mRegistrationValue = savedInstanceState.GetInt(REGISTRATION_VALUE);
                }
            }

            // Set after the restore, so a recreated fragment keeps the mode it had before.
            mMode = mIsNew ? ViewMode.Add : ViewMode.Edit;

            if (!mIsNew)
            {
                mDisplayName = KeyValuesStrings.KeyValueRegistration_Title_ViewRegistration;
            }
            else
            {
                mDisplayName = KeyValuesStrings.KeyValueRegistration_Title_NewRegistration;
            }

            // Runs in every case, also after a restore, replacing mRegistrationData, mSettings and
            // mActions with freshly loaded objects.
            InitialDefaultSetting();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Looks up every control and sets the fixed label texts.
            var view = CreateView(inflater, container, savedInstanceState, Resource.Layout.registration_addedit_view);

            //Initialize UI controls
            mSubTitle = view.FindViewById<TextView>(Resource.Id.RegistrationAddEdit_Subtitle);

            //Register Parameters
            mRegistrationLabel = view.FindViewById<TextView>(Resource.Id.RegistrationAddEdit_Add_Lbl_Registration);
            mRegistrationLabel.Text = KeyValuesStrings.KeyValueRegistration_Lbl_Registration;

            mDateTimeLabel = view.FindViewById<TextView>(Resource.Id.RegistrationAddEdit_Add_Lbl_DateTime);
            mDateTimeLabel.Text = Strings.SetInput_Date;

            mValueLabel = view.FindViewById<TextView>(Resource.Id.RegistrationAddEdit_Add_Lbl_Value);
            mValueLabel.Text = KeyValuesStrings.KeyValueRegistration_Lbl_Value;

            mRegistrationEdtLabel = view.FindViewById<TextView>(Resource.Id.RegistrationAddEdit_Add_EdtLbl_Registration);
            mRegistrationEdtLabel.Text = KeyValuesStrings.KeyValueRegistration_Lbl_Registration;

            mDateTimeEdtLabel = view.FindViewById<TextView>(Resource.Id.RegistrationAddEdit_Add_EdtLbl_DateTime);
            mDateTimeEdtLabel.Text = Strings.SetInput_Date;

            mValueEdtLabel = view.FindViewById<TextView>(Resource.Id.RegistrationAddEdit_Add_EdtLbl_Value);
            mValueEdtLabel.Text = KeyValuesStrings.KeyValueRegistration_Lbl_Value;

            mBtnRegistrationList = view.FindViewById<Button>(Resource.Id.RegistrationAddEdit_Add_Btn_Registration);
            mBtnDateTime = view.FindViewById<Button>(Resource.Id.RegistrationAddEdit_Add_Btn_DateTime);
            mValue = view.FindViewById<EditText>(Resource.Id.RegistrationAddEdit_Add_Txt_Value);
            mEdtRegistrationLabel = view.FindViewById<TextView>(Resource.Id.RegistrationAddEdit_Add_Lbl_EdtRegistration);
            mEdtDateTimeLabel = view.FindViewById<TextView>(Resource.Id.RegistrationAddEdit_Add_Lbl_EdtDateTime);
            mEdtValueLabel = view.FindViewById<TextView>(Resource.Id.RegistrationAddEdit_Add_Lbl_EdtValue);

            mWarning = view.FindViewById<TextView>(Resource.Id.RegistrationAddEdit_Add_Txt_Warning);

            // Needs mDisplayName, mSettings and mActions, which OnCreate has already set.
            InitializeTitleBar();

            // An empty action list disables all inputs. A null list leaves them enabled.
            if (mActions != null && mActions.Count <= 0)
            {
                mBtnRegistrationList.Enabled = false;
                mBtnDateTime.Enabled = false;
                mValue.Enabled = false;
            }

            // Without action values, the date and value controls and their labels are hidden;
            // GetData later applies the same rule per mode.
            if (mSettings != null && mSettings.HasActionValue == false)
            {
                mBtnDateTime.Visibility = ViewStates.Gone;
                mValue.Visibility = ViewStates.Gone;
                mDateTimeLabel.Visibility = ViewStates.Gone;
                mValueLabel.Visibility = ViewStates.Gone;

                mEdtDateTimeLabel.Visibility = ViewStates.Gone;
                mEdtValueLabel.Visibility = ViewStates.Gone;

                mDateTimeEdtLabel.Visibility = ViewStates.Gone;
                mValueEdtLabel.Visibility = ViewStates.Gone;
            }

            return view;
        }

        /// <summary>
        /// Builds the date picker, or returns null and sets ErrData if the dates can't be parsed.
        /// Each date goes through the invariant "g" format and back, which drops seconds. The
        /// picker's range runs from mSettings.StartTime to the current time.
        /// </summary>
        BaseInputFragment GetDateTimeFragment()
        {
            // Registers this fragment with FragmentsEventManager; the id is handed to the picker
            // below.
            var eventId = FragmentsEventManager.Instance.RegisterTargetListener(this);

            DateTimeOffset minDate = DateTimeOffset.Now;
            var isParsedMinDate = DateTimeHelper.TryParseFromWebAccessFormat(mSettings.StartTime.ToString("g", CultureInfo.InvariantCulture), out minDate);
            DateTimeOffset maxDate = DateTimeOffset.Now;
            var isParsedMaxDate = DateTimeHelper.TryParseFromWebAccessFormat(DateTime.Now.ToString("g", CultureInfo.InvariantCulture), out maxDate);
            DateTimeOffset currentDate = default(DateTimeOffset);
            var isParsed = DateTimeHelper.TryParseFromWebAccessFormat(mRegistrationDateTime.ToString("g", CultureInfo.InvariantCulture), out currentDate);
            // A DateTime always formats to a non-empty string, so in practice any failed parse of
            // the three dates returns null.
            if (!(isParsedMinDate && isParsedMaxDate) || (!isParsed && !string.IsNullOrEmpty(mRegistrationDateTime.ToString())))
            {
                // parse data error
                ErrData = new ErrorData(20481);
                return null;
            }

            // Clamps the start value into the range; for example, a chosen date earlier than
            // StartTime opens the picker at StartTime.
            if (currentDate < minDate)
            {
                currentDate = minDate;
            }
            else if (currentDate > maxDate)
            {
                currentDate = maxDate;
            }

            var fragment = DateTimeInputFragment.NewInstance(
                currentDate,
                minDate, maxDate, currentDate,
                false,
                DateTimeInputFragment.OperateType.UpdateInput
            );
            fragment.TitleBarTitle = Strings.SetInput_Date;
            fragment.Description = Strings.SetInput_Date;
            fragment.AllowOfflineEditing = false;
            fragment.SavedEventListenerId = eventId;

            return fragment;
        }

        /// <summary>
        /// Refreshes the value field after validation and marks the data as user-selected. An
        /// invalid value highlights the field, shows mWarningMessage and disables the title bar
        /// button. A valid value re-enables the button, even when it is 0, because that branch runs
        /// after the zero check.
        /// </summary>
        void UpdateUiValue(bool isValid)
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    mIsDataSelected = true;

                    if (mRegistrationValue == 0 && mRegistrationButton != null)
                    {
                        this.mRegistrationButton.Enabled = false;
                    }

                    if (isValid == false)
                    {
                        mValue.Background = Android.Support.V4.Content.ContextCompat.GetDrawable(AppState.Instance.CurrentActivity, Resource.Drawable.edittext_border_highlight);
                        mWarning.Text = mWarningMessage;
                        mWarning.Visibility = ViewStates.Visible;

                        if (mRegistrationButton != null)
                        {
                            mRegistrationButton.Enabled = false;
                        }
                    }
                    else
                    {
                        mValue.Background = Android.Support.V4.Content.ContextCompat.GetDrawable(AppState.Instance.CurrentActivity, Resource.Drawable.edittext_border);
                        mWarning.Visibility = ViewStates.Gone;

                        if (mRegistrationButton != null)
                        {
                            mRegistrationButton.Enabled = true;
                        }
                    }
                }
            });
        }

        #region register/unregister Model events

        /// <summary>
        /// Register model events.
        /// </summary>
        void RegisterModelEvents()
        {
            if (mController != null)
            {
                mController.OnSaveKeyValuesRegistration += HandleOnSaveKeyValuesRegistration;
            }

            mBtnRegistrationList.Click += OnHandleRegistrationActionList_Click;
            mBtnDateTime.Click += OnHandleDateTime_Click;
            mValue.TextChanged += HandleTextChanged;
        }

        /// <summary>
        /// Unregister model events.
        /// </summary>
        void UnregisterModelEvents()
        {
            if (mController != null)
            {
                mController.OnSaveKeyValuesRegistration -= HandleOnSaveKeyValuesRegistration;
            }

            mBtnRegistrationList.Click -= OnHandleRegistrationActionList_Click;
            mBtnDateTime.Click -= OnHandleDateTime_Click;
            mValue.TextChanged -= HandleTextChanged;
        }
        #endregion

        #region model event handlers

        /// <summary>
        /// Saving a new registration.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event.</param>
        void HandleOnSaveKeyValuesRegistration(object sender, KeyValuesActualEventArgs e)
        {
            if (!e.IsSuccess)
            {
                if (e.ErrData != null && e.ErrData.Code == 9)
                {
                    UserAccessDeniedAlert();
                }
                else
                {
                    ShowAlertMessage(KeyValuesStrings.KeyValueRegistration_Err_FailToSave);
                }
            }
            else
            {
                RunOnUiThread(() =>
                {
                    if (IsResumed)
                    {
                        // On success the screen closes, unless the instance state has already been
                        // saved; in that case mIsOnSaveState blocks the pop.
                        if (AppState.Instance.CurrentActivity != null && !mIsOnSaveState)
                        {
                            AppState.Instance.CurrentActivity.PopBackStack();
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Every edit of the value text is validated and the field's look and the button state are
        /// refreshed.
        /// </summary>
        void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            var isValid = ValidateValue(e.Text.ToString());

            UpdateUiValue(isValid);
        }

        /// <summary>
        /// Pushes the date picker in front of this fragment. OnPause then detaches handlers, and
        /// OnResume later re-runs GetData to show the picked date.
        /// </summary>
        void OnHandleDateTime_Click(object sender, EventArgs e)
        {
            var fragment = GetDateTimeFragment();

            if (fragment != null)
            {
                fragment.SaveClicked += (obj, eArgs) =>
                {
                    var newValue = fragment.GetNewValue();

                    // Acts only when the picked string differs from the current value. A failed
                    // TryParse leaves DateTime.MinValue, which ValidateDateTime raises to
                    // StartTime, or to the current time if mSettings is null.
                    if (newValue.CompareTo(mRegistrationDateTime.ToString()) != 0)
                    {
                        DateTime.TryParse(newValue, out mRegistrationDateTime);

														mRegistrationDateTime = ValidateDateTime(mRegistrationDateTime);
                        mIsDataSelected = true;
                    }

                    if (AppState.Instance.CurrentActivity != null)
                    {
                        AppState.Instance.CurrentActivity.PopBackStack();
                    }
                };

                if (AppState.Instance.CurrentActivity != null)
                {
                    AppState.Instance.CurrentActivity.SwitchContent(fragment, BaseSlidingActivity.EChangeFragmentType.Frontfragment);
                }
            }
        }

        /// <summary>
        /// Dates in the future, or any date when mSettings is null, become the current time. Dates
        /// before mSettings.StartTime become StartTime; others pass unchanged.
        /// </summary>
        DateTime ValidateDateTime(DateTime newValue)
        {
            if (newValue > DateTime.Now || mSettings == null)
            {
                return DateTime.Now;
            }

            if (newValue < mSettings.StartTime)
            {
                return mSettings.StartTime;
            }
            return newValue;
        }

        /// <summary>
        /// Parses as a 64-bit integer, so very long input can still be compared with the range;
        /// unparsable text counts as 0. Out-of-range values are clamped into mRegistrationValue and
        /// reported as invalid. With MaxValue 100, "150" stores 100 with a Max warning. With
        /// MinValue 1, empty text gives 0 &lt; 1, storing 1 with a Min warning.
        /// </summary>
        bool ValidateValue(string valueText)
        {
            bool isValid = true;
            long res = 0;
            Int64.TryParse(valueText, out res);

						// With no selected action there is no range to check, so the value stays 0
						// and is reported valid.
						var editValue = 0;
						if (mSelectedAction != null)
						{
			  			if (res > mSelectedAction.MaxValue)
			  			{
								editValue = mSelectedAction.MaxValue;
								mWarningMessage = $"{Strings.SetInput_NumericExceedsRange}, {Strings.SetInput_Max} : {editValue}";
								isValid = false;
			  			}
			  			else if (res < mSelectedAction.MinValue)
			  			{
								editValue = mSelectedAction.MinValue;
								mWarningMessage = $"{Strings.SetInput_NumericExceedsRange}, {Strings.SetInput_Min} : {editValue}";
								isValid = false;
			  			}
			  			else
			  			{
								Int32.TryParse(valueText, out editValue);
			  			}
						}

        				    mRegistrationValue = editValue;
            return isValid;
        }

        /// <summary>
        /// Shows a single-choice dialog of action names with the current action checked. Tapping an
        /// item only updates the local choice; OK commits it, and Cancel leaves all fields
        /// unchanged.
        /// </summary>
        void OnHandleRegistrationActionList_Click(object sender, EventArgs args)
        {
            if (AppState.Instance.CurrentActivity != null)
            {
                var listSize = mActions.Count;
                if (listSize > 0)
                {
                    var position = mActions.ToList().IndexOf(mSelectedAction);
                    var actions = mSelectedAction.Action.ToString();
                    var builder = new GeneralDialogFragment(Activity);

                    builder.Builder.SetTitle(KeyValuesStrings.KeyValueRegistration_Lbl_Registration);
                    builder.Builder.SetSingleChoiceItems(
                        mActions.Select(x => x.Action).ToArray(), position, (o, e) =>
                        {
                            // The names array was built from mActions in the same order, so
                            // e.Which indexes both alike.
                            actions = mActions.ToArray()[e.Which].Action.ToString();
                        });
                    builder.Builder.SetPositiveButton(
                        Android.Resource.String.Ok, (o, e) =>
                        {  // Select button clicked
                            mBtnRegistrationList.Text = actions;
                            mRegistrationAction = actions;

                            // The committed action is also stored by name, so OnSaveInstanceState
                            // can keep it across a recreate.
                            mSelectedAction = mActions.FirstOrDefault(a => a.Action == actions);
                            mIsDataSelected = true;

                        });
                    builder.Builder.SetNegativeButton(

                        Android.Resource.String.Cancel, (o, e) =>
                        {  // Cancel button clicked

                        });
                    global::Common.Util.D.LogD("ShowDialog: {0}", BUNDLE_TAG_DLG_REGACTION);
                    AppState.Instance.CurrentActivity.ShowDialog(builder, BUNDLE_TAG_DLG_REGACTION);
                }
            }
        }

        /// <summary>
        /// Reapplies the user's choices to the controls. A value of 0 is shown as an empty field
        /// with the cursor at the start; a positive value puts the cursor at the end.
        /// </summary>
        void UpdateUiAll()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    //restore first, in case activity restart after fragment recreated;
                    if (mSelectedAction != null)
                    {
                        mBtnRegistrationList.Text = mSelectedAction.Action;
                    }

                    mBtnDateTime.Text = mRegistrationDateTime.ToString();
                    // The TextChanged handler is attached before GetData runs, so setting the text
                    // here passes it through ValidateValue again.
                    mValue.Text = mRegistrationValue == 0 ? string.Empty : mRegistrationValue.ToString();

                    if (mRegistrationValue == 0)
                    {

                        mValue.SetSelection(0);
                    }
                    else if (mRegistrationValue > 0)
                    {
                        mValue.SetSelection(mValue.Length());

                    }

                }
            });
        }

        /// <summary>
        /// Add-mode defaults: the preselected action becomes the current action, the date button
        /// shows the current time, and the value field is cleared.
        /// </summary>
        void InitializeDefaultValue()
        {
            if (mSelectedAction != null)
            {
                mBtnRegistrationList.Text = mSelectedAction.Action;
                mRegistrationAction = mSelectedAction.Action;
            }
            mBtnDateTime.Text = DateTime.Now.ToString();
            mValue.Text = string.Empty;
        }

        /// <summary>
        /// Sets title and icon, then adds one action button only for users with write access: Save
        /// for a new registration, or Delete for an existing one when the user isn't a guest and
        /// the key value has action values.
        /// </summary>
        void InitializeTitleBar()
        {
            TitleBarTitle = mDisplayName;
            TitleBarIcon = Resource.Drawable.ic_menu_main_change_log;

            if (SecurityAccessController.HasWriteAccess())
            {
                if (mIsNew)
                {
                    mRegistrationButton =
                        TitleBarView.AddActionItem(
                                        Resource.Id.Registration_Menu_Save, Resource.Drawable.ic_menu_save, Strings.AppBar_MenuItem_Save, OnRegistrationSavedActionItemClicked
                        );
                }
                else if (SecurityAccessController.IsGuestUser() == false &&
                  mSettings != null && mSettings.HasActionValue)
                {
                    mRegistrationButton =
                        TitleBarView.AddActionItem(
                                        Resource.Id.Registration_Menu_Save, Resource.Drawable.ic_menu_delete, Strings.AppBar_MenuItem_Delete, OnRegistrationDeleteActionItemClicked
                        );
                }

                if (mRegistrationButton == null)
                {
                    return;
                }

                if (mSettings != null && mSettings.HasActionValue)
                {
                    this.mRegistrationButton.Visibility = ViewStates.Visible;
                }

                // Checked after the visibility rule above, so an empty action list hides the
                // button even when action values are enabled.
                if (mActions != null && mActions.Count <= 0)
                {
                    this.mRegistrationButton.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Copies the chosen action, date and value into mRegistrationData and asks the controller
        /// to store it; the outcome arrives through HandleOnSaveKeyValuesRegistration.
        /// </summary>
        public void OnRegistrationSavedActionItemClicked(object sender, EventArgs e)
        {
            if (SecurityAccessController.HasWriteAccess())
            {
                if (mController != null && mRegistrationData != null)
                {
                    mRegistrationData.Action = mSelectedAction.Action;
                    mRegistrationData.Time = mRegistrationDateTime;
                    mRegistrationData.Value = mRegistrationValue;

                    mController.SetNewRegistration(mRegistrationData);
                }
            }
            else
            {
                UserAccessDeniedAlert();
            }
        }

        /// <summary>
        /// Passes the loaded registration to the controller for deletion; without write access the
        /// permission alert is shown instead.
        /// </summary>
        public void OnRegistrationDeleteActionItemClicked(object sender, EventArgs e)
        {
            if (SecurityAccessController.HasWriteAccess())
            {
                if (mRegistrationData != null)
                {
                    mController.DeleteRegistration(mRegistrationData);
                }
            }
            else
            {
                UserAccessDeniedAlert();
            }
        }


        #endregion
        #endregion
        #region Android activity handler
        /// <summary>
        /// Clears the saved-state flag, then attaches handlers before GetData, so default values
        /// set in GetData already pass through the text handler.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            SetSubTitle(CoreManager.Instance.ServerSettings.ServerName);

            mIsOnSaveState = false;

            if (mController != null)
            {
                RegisterModelEvents();
                GetData();
            }
        }

        /// <summary>
        /// Hides the keyboard and detaches handlers; this also happens whenever the date picker is
        /// pushed in front of this fragment.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            if (AppState.Instance.CurrentActivity != null)
            {
                AppState.Instance.CurrentActivity.HideSoftKeyboard(this.View);
            }

            if (mController != null)
            {
                UnregisterModelEvents();
            }
        }

        /// <summary>
        /// Stores identity and user choices under the keys read back in OnCreate. The date uses the
        /// invariant "g" format, which drops seconds.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutString(KEYVALUE_GUID, mKeyValueGuid);
            outState.PutInt(REGISTRATION_ID, mRegistrationId);
            outState.PutBoolean(ISNEW, mIsNew);

            outState.PutBoolean(ISDATASELECTED, mIsDataSelected);

            outState.PutString(REGISTRATION_ACTION, mRegistrationAction);
            outState.PutString(REGISTRATION_DATETIME, mRegistrationDateTime.ToString("g", CultureInfo.InvariantCulture));
            outState.PutInt(REGISTRATION_VALUE, mRegistrationValue);

            mIsOnSaveState = true;
        }
        #endregion
    }
}
