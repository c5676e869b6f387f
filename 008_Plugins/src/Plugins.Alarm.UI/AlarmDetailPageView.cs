/*
 * Shows one alarm's details inside the alarm detail pager and lets the user acknowledge it.
 * Setting Alarm posts UpdateUiState, which fills the text fields and icons and decides whether the
 * acknowledge button is visible. Tapping the button checks write access and online state, then
 * shows a yes/no confirmation or a PIN dialog before calling the per-page AlarmController. The
 * controller's events toggle IsLoading and, on success, replace Alarm and raise AlarmAcknowledged.
 * Scroll offsets go out with Position through PageScrollPositionChanged and come back through
 * SetScrollPosition. Initialize subscribes to the CoreManager state machine and server settings,
 * and Unload must be called to detach from them.
 */
using System;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using Common.Util;
using VELSANIA.Core;
using VELSANIA.Core.Error;
using VELSANIA.Core.Main.Security.Controller;
using VELSANIA.Core.Main.Setting;
using VELSANIA.Core.States;
using VELSANIA.Plugins.Alarm.Core.Controller;
using VELSANIA.Plugins.Alarm.Core.Model;
using VELSANIA.Plugins.Alarm.Core.Resources.Strings;
using Android.Support.V4.Content;
using android.slidingmenu.lib;
using VELSANIA.UI;
using AlarmHelper = VELSANIA.Plugins.Survey.UI.DashboardSurveyAlarmHelper;

namespace VELSANIA.Plugins.Alarm.UI
{
	/// <summary>
	/// One page of the alarm detail pager; AlarmDetailPagerAdapter creates it with a null attribute
	/// set, assigns Position and Alarm, and calls Unload from DestroyItem before removing it.
	/// </summary>
	public class AlarmDetailPageView : FrameLayout
	{
		/// <summary>
		/// Tag passed to ShowDialog when the PIN dialog is displayed.
		/// </summary>
		private static string ALARM_PIN = "AlarmPinDialog";

		#region Variables
		/// <summary>
		/// The context.
		/// </summary>
		Context mContext;

		/// <summary>
		/// The parent view.
		/// </summary>
		View mView;

		/// <summary>
		/// The image type.
		/// </summary>
		ImageView mImgType;

		/// <summary>
		/// The txt type.
		/// </summary>
		TextView mTxtType;

		/// <summary>
		/// The image category.
		/// </summary>
		ImageView mImgCategory;

		/// <summary>
		/// The txt category.
		/// </summary>
		TextView mTxtCategory;

		/// <summary>
		/// The txt name.
		/// </summary>
		TextView mTxtName;

		/// <summary>
		/// The txt description.
		/// </summary>
		TextView mTxtDescription;

		/// <summary>
		/// The txt location.
		/// </summary>
		TextView mTxtLocation;

		/// <summary>
		/// The txt time.
		/// </summary>
		TextView mTxtTime;

		/// <summary>
		/// The button to acknowledge.
		/// </summary>
		Button mBtnAcknowledge;

		/// <summary>
		/// The progress bar.
		/// </summary>
		ProgressBar mProgressBar;

		/// <summary>
		/// The scroll view.
		/// </summary>
		ScrollView mScrollView;

		/// <summary>
		/// The controller.
		/// </summary>
		AlarmController mController;

		/// <summary>
		/// The alarm pin dialog.
		/// </summary>
		AlarmAcknowledgePinDialog mAlarmPinDialog;

		/// <summary>
		/// The alarm.
		/// </summary>
		AlarmDetailView mAlarm;
		#endregion

		#region Events

		/// <summary>
		/// Event Alarm Acknowledged.
		/// </summary>
		internal event EventHandler<AcknowledgeAlarmEventArgs> AlarmAcknowledged;

		/// <summary>
		/// Delegate to the page scroll position changed event.
		/// </summary>
		internal event Action<int, int, int> PageScrollPositionChanged;
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the position.
		/// </summary>
		/// <value>The position.</value>
		public int Position { get; set;}

		/// <summary>
		/// Backing field for IsLoading; it stays false until the controller reports that this
		/// page's alarm is being acknowledged.
		/// </summary>
		bool mIsLoading;

		/// <summary>
		/// Gets or sets the alarm.
		/// </summary>
		/// <value>The alarm.</value>
		public AlarmDetailView Alarm
		{
			get { return mAlarm; }
			set
			{
				// This is a reference comparison, so assigning the same instance again does not
				// refresh the UI, while a new instance with identical data does.
				if (mAlarm != value)
				{
					mAlarm = value;
					UpdateUiAlarm();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is loading.
		/// </summary>
		/// <value><c>true</c> if this instance is loading; otherwise, <c>false</c>.</value>
		public bool IsLoading
		{
			get { return mIsLoading; }

			set
			{
				if (mIsLoading != value)
				{
					mIsLoading = value;
					UpdateUiIsLoading();
				}
			}
		}
		#endregion

		private void UpdateUiAlarm()
		{
			// Post queues the work on the view's UI thread, so the setter can be called from
			// controller callbacks; UpdateUiState posts again, so the fields are filled one
			// further message-loop turn later.
			Post(() => {
				UpdateUiState(this.Alarm);
			});
		}

		private void UpdateUiIsLoading()
		{
			Post(() => {
				// While an acknowledgement is running, the progress bar shows and the button is
				// disabled, so a second request cannot be started from this page.
				mProgressBar.Visibility = IsLoading ? ViewStates.Visible : ViewStates.Gone;		
				mBtnAcknowledge.Enabled = !IsLoading;
			});
		}

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="AlarmDetailPageView"/> class.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="attrs">The attributes.</param>
		public AlarmDetailPageView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			// Both constructors share Initialize, so the layout and subscriptions are set up the
			// same way whichever one the inflater or adapter uses.
			Initialize(context);
		}

		public AlarmDetailPageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize(context);
		}

		#endregion

		#region Methods
		/// <summary>
		/// Initialize the view.
		/// </summary>
		/// <param name="context">Context.</param>
		private void Initialize(Context context)
		{
			D.LogD("AlarmDetailPageView - Initialize");

			mContext = context;
			// With attachToRoot set to true, the layout becomes a child of this FrameLayout and
			// Inflate returns the root, so mView refers to this view itself.
			mView = LayoutInflater.From(context).Inflate(Resource.Layout.alarm_detail_flip_page, this, true);

            // The static labels take their text from AlarmStrings at runtime instead of from the
            // layout.
            var imgTypeLabel = mView.FindViewById<TextView>(Resource.Id.AlarmDetail_Img_Type_Label);
            imgTypeLabel.Text = AlarmStrings.AlarmDetail_Type_Label;
            var imgCategoryLabel = mView.FindViewById<TextView>(Resource.Id.AlarmDetail_Img_Category_Label);
            imgCategoryLabel.Text = AlarmStrings.AlarmDetail_Category_Label;
            var nameLabel = mView.FindViewById<TextView>(Resource.Id.AlarmDetail_Txt_Name_Label);
            nameLabel.Text = AlarmStrings.AlarmDetail_Name_Label;
            var descriptionLabel = mView.FindViewById<TextView>(Resource.Id.AlarmDetail_Txt_Description_Label);
            descriptionLabel.Text = AlarmStrings.AlarmDetail_Description_Label;
            var locationLabel = mView.FindViewById<TextView>(Resource.Id.AlarmDetail_Txt_Location_Label);
            locationLabel.Text = AlarmStrings.AlarmDetail_Location_Label;
            var timeLabel = mView.FindViewById<TextView>(Resource.Id.AlarmDetail_Txt_Time_Label);
            timeLabel.Text = AlarmStrings.AlarmDetail_Time_Label;

            mImgType = mView.FindViewById<ImageView>(Resource.Id.AlarmDetail_Img_Type);
			mTxtType = mView.FindViewById<TextView>(Resource.Id.AlarmDetail_Txt_Type);

			mImgCategory = mView.FindViewById<ImageView>(Resource.Id.AlarmDetail_Img_Category);
			mTxtCategory = mView.FindViewById<TextView>(Resource.Id.AlarmDetail_Txt_Category);

			mTxtName = mView.FindViewById<TextView>(Resource.Id.AlarmDetail_Txt_Name);
			mTxtDescription = mView.FindViewById<TextView>(Resource.Id.AlarmDetail_Txt_Description);

			mTxtLocation = mView.FindViewById<TextView>(Resource.Id.AlarmDetail_Txt_Location);
			mTxtTime = mView.FindViewById<TextView>(Resource.Id.AlarmDetail_Txt_Time);

			mBtnAcknowledge = mView.FindViewById<Button>(Resource.Id.AlarmDetail_Btn_Acknowledge);
			mBtnAcknowledge.Text = AlarmStrings.AlarmDetail_Acknowledge;

			mProgressBar = mView.FindViewById<ProgressBar>(Resource.Id.AlarmDetail_ProgressBar);

			mBtnAcknowledge.Click += HandleAcknowledge;

			mScrollView = mView.FindViewById<ScrollView>(Resource.Id.AlarmDetail_ScrollView);
			// ViewTreeObserver belongs to the whole view tree, so this handler can run for scroll
			// changes outside mScrollView too; it always reports mScrollView's own offsets.
			mScrollView.ViewTreeObserver.ScrollChanged += HandleScrollPositionChanged;

			// These are process-wide singletons, so they keep this view reachable until Unload
			// removes the handlers.
			CoreManager.Instance.Machine.StateChanged += HandleStateChanged;
			CoreManager.Instance.ServerSettings.OnSettingChanged += HandleOnSettingChanged;

			// Each page owns its own controller, and the event handlers also compare alarm ids
			// before acting.
			mController = new AlarmController();
			mController.OnLoadAlarmAcknowledging += HandleOnAlarmAcknowledging;
			mController.OnAlarmAcknowledged += HandleOnAlarmAcknowledged;

			// Called directly because the IsLoading setter would skip the update when the value
			// stays false.
			UpdateUiIsLoading();
		}

		/// <summary>
		/// Unload the view.
		/// </summary>
		public void Unload()
		{
			// Reverses each subscription made in Initialize and in ShowAcknowledgeConfirmation; if
			// it is skipped, the singleton events keep calling into a page that is no longer
			// shown.
			mBtnAcknowledge.Click -= HandleAcknowledge;
			CoreManager.Instance.Machine.StateChanged -= HandleStateChanged;
			CoreManager.Instance.ServerSettings.OnSettingChanged -= HandleOnSettingChanged;

			mScrollView.ViewTreeObserver.ScrollChanged -= HandleScrollPositionChanged;

			// The dialog exists only if a PIN-protected acknowledgement was started on this page.
			if (mAlarmPinDialog != null)
			{
				mAlarmPinDialog.OnAcknowledgeAlarmPinCode -= AlarmPinDialog_OnAcknowledgeAlarmPinCode;
			}

			if (mController != null)
			{
				mController.OnLoadAlarmAcknowledging -= HandleOnAlarmAcknowledging;
				mController.OnAlarmAcknowledged -= HandleOnAlarmAcknowledged;
			}
		}

		public void SetScrollPosition(int x, int y)
		{
			// Posting defers the scroll until the view is attached and laid out, which matters for
			// a page the adapter has just instantiated.
			Post(() =>
			{
				if (mScrollView != null)
				{
					mScrollView.ScrollTo(x, y);
				}
			});
		}

		/// <summary>
		/// Handles the scrollview changed.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		protected void HandleScrollPositionChanged(object sender, EventArgs e)
		{
			if (PageScrollPositionChanged != null)
			{
				// Position travels with the offsets so the adapter's listener can tell which page
				// scrolled.
				PageScrollPositionChanged(Position, mScrollView.ScrollX, mScrollView.ScrollY);
			}
		}

		/// <summary>
		/// Handles the acknowledge.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void HandleAcknowledge(object sender, EventArgs e)
		{
			bool isAllowToAcknowledge = true;
			// On a mock machine the write-access check is skipped and acknowledging is always
			// allowed.
			if (!CoreManager.Instance.Machine.IsMock)
			{
				isAllowToAcknowledge = SecurityAccessController.HasWriteAccess();
			}

			if (!isAllowToAcknowledge)
			{
				ShowNoPermissionMessage();
			}
			else
			{
				// Permission is checked before connectivity, so a user without write access sees
				// the permission message even while offline.
				if (CoreManager.Instance.Machine.IsOnline)
				{
					ShowAcknowledgeConfirmation();
				}
				else
				{
					ShowOfflineMessage();
				}
			}
		}

		/// <summary>
		/// Displays the explanation if the user has no write access then the acknowledge button is disabled.
		/// </summary>
		private void ShowNoPermissionMessage()
		{
			// Chooses which of two app-name strings is inserted into the permission message, based
			// on an app-type check on CoreManager.
			string app = CoreManager.Instance.IsMELVORIOPoultryApp() ? VELSANIA.Core.Resources.Strings.Strings.MELVORIO_AppName : VELSANIA.Core.Resources.Strings.Strings.BD_AppName;
            string message = String.Format(AlarmStrings.AlarmDetail_AcknowledgeAlarmNoPermission_Message, app);
			ShowAlertMessage(message);
		}

		/// <summary>
		/// Shows the message that alarms can't be acknowledged while offline.
		/// </summary>
		private void ShowOfflineMessage()
		{
			ShowAlertMessage(AlarmStrings.AlarmDetail_AcknowledgeAlarmOffline_Message);
		}

		/// <summary>
		/// Shows an error alert with the given message.
		/// </summary>
		/// <param name="message"></param>
		private void ShowAlertMessage(string message)
		{
			Post(() =>
			{
				EventHandler<Android.Content.DialogClickEventArgs> handlerPositiveButton = (ss, ee) =>
				{
					if (AppState.Instance.CurrentActivity != null)
					{
						AppState.Instance.CurrentActivity.PopBackStack();
					}
				};

				// With no current activity the alert is silently not shown.
				if (AppState.Instance.CurrentActivity != null)
				{
                    AppState.Instance.CurrentActivity.CreateAndShowAlert(VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Error_Title, message, VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Ok, handlerPositiveButton);
				}
			});
		}

		/// <summary>
		/// Asks for confirmation, or for the PIN code, before acknowledging the alarm.
		/// </summary>
		private void ShowAcknowledgeConfirmation()
		{
			Post(() =>
			{
				if (AppState.Instance.CurrentActivity != null)
				{
					// Alarms without a PIN requirement get a yes/no confirmation; alarms with one
					// go through the PIN dialog.
					if (!Alarm.AcknowledgePinCodeRequired)
					{
						EventHandler<Android.Content.DialogClickEventArgs> handlerPositiveButton = (ss, ee) =>
						{
							if (AppState.Instance.CurrentActivity != null)
							{
								AppState.Instance.CurrentActivity.PopBackStack();

								// Connectivity and read-only mode are checked again at click time,
								// because either may change while the dialog is open.
								if (CoreManager.Instance.Machine.IsOnline && !CoreManager.Instance.ServerSettings.ReadOnly)
								{
									mController.AcknowledgeAlarm(Alarm.Id);
								}
							}
						};

						EventHandler<Android.Content.DialogClickEventArgs> handlerNegativeButton = (ss, ee) =>
						{
							if (AppState.Instance.CurrentActivity != null)
							{
								AppState.Instance.CurrentActivity.PopBackStack();
							}
						};

						AppState.Instance.CurrentActivity.CreateAndShowAlert(VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Confirmation, 
						                                                     string.Format(AlarmStrings.AlarmDetail_AcknowledgeAlarmConfirm_Message, Alarm.DisplayName), 
						                                                     VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Yes, 
						                                                     handlerPositiveButton, 
						                                                     VELSANIA.Core.Resources.Strings.Strings.App_Dialog_No, handlerNegativeButton, null, null);
					}
					else
					{
						// The dialog is built once per page with the alarm id current at that
						// moment, then reused on later taps; its subscription is removed in
						// Unload.
						if (mAlarmPinDialog == null)
						{
							mAlarmPinDialog = new AlarmAcknowledgePinDialog(Context, Alarm.Id);
							mAlarmPinDialog.OnAcknowledgeAlarmPinCode += AlarmPinDialog_OnAcknowledgeAlarmPinCode;
						}

						if (AppState.Instance.CurrentActivity != null)
						{
							AppState.Instance.CurrentActivity.ShowDialog(mAlarmPinDialog, ALARM_PIN);
						}
					}
				}
			});
		}

		private void AlarmPinDialog_OnAcknowledgeAlarmPinCode(string pinCode)
		{
			Post(() =>
			{
				if (AppState.Instance.CurrentActivity != null)
				{
					AppState.Instance.CurrentActivity.PopBackStack();
				}

				// Same recheck as the confirmation path: the PIN is only sent when online and the
				// server is not read-only.
				if (CoreManager.Instance.Machine.IsOnline && !CoreManager.Instance.ServerSettings.ReadOnly)
				{
					mController.AcknowledgeAlarmPincode(Alarm.Id, pinCode);
				}
			});

		}

		/// <summary>
		/// Handles the on setting changed.
		/// </summary>
		/// <param name="arg1">Arg1.</param>
		/// <param name="arg2">Arg2.</param>
		private void HandleOnSettingChanged(object arg1, SettingEventArgs arg2)
		{
			// ReadOnly affects whether the acknowledge button is shown in UpdateUiState, so the
			// page is redrawn when that setting changes.
			if (arg2.ChangedSetting == "ReadOnly")
			{
				// Update alarm if read-only setting changed.
				UpdateUiAlarm();
			}
		}

		/// <summary>
		/// Handles the on alarm acknowledging.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void HandleOnAlarmAcknowledging(object sender, AcknowledgingAlarmEventArgs e)
		{
			// Only an acknowledgement of this page's alarm puts the page into the loading state.
			if (e.AlarmId == Alarm.Id)
			{
				IsLoading = true;
			}
		}

		/// <summary>
		/// Handles the on alarm acknowledged.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void HandleOnAlarmAcknowledged(object sender, VELSANIA.Plugins.Alarm.Core.Controller.AcknowledgeAlarmEventArgs e)
		{
			// Loading is cleared for every result, before the alarm id is checked.
			IsLoading = false;

			if (e.Alarm != null && e.Alarm.Id == Alarm.Id)
			{
				switch (e.State)
				{
					case global::Common.Data.ResultState.Succeed:
						// The returned alarm goes through AlarmHelper.FixResourcePath before it is
						// displayed and passed on.
						AlarmHelper.FixResourcePath(e.Alarm);
						Alarm = e.Alarm;

						if (AlarmAcknowledged != null)
						{
							// The adapter stores this alarm in its page list at this page's
							// Position, so a page recreated later shows the acknowledged state.
							AlarmAcknowledged(this, new AcknowledgeAlarmEventArgs() { Alarm = Alarm });
						}

						break;

					case global::Common.Data.ResultState.Failed:
						Post(() =>
							{
								AlarmErrorHelper errorHelper = new AlarmErrorHelper();
								string title = errorHelper.GetErrorTitle(e.ErrData, string.Empty);
								string msg = AlarmStrings.AlarmDetail_AcknowledgeAlarmFail_Message;

								if (Alarm.AcknowledgePinCodeRequired)
								{
									// For PIN alarms the PIN hint is appended on a new line after
									// the general failure text.
									msg = string.Format("{0}\r\n{1}", AlarmStrings.AlarmDetail_AcknowledgeAlarmFail_Message, AlarmStrings.AlarmDetail_AcknowledgeAlarmFailPinCode_Message);
								}

								// msg is passed to GetErrorMessage together with the error data.
								string message = errorHelper.GetErrorMessage(e.ErrData, msg);
                                string positiveBtnText = VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Ok;
								AppState.Instance.CurrentActivity.CreateAndShowAlert(title, message, positiveBtnText);
							});
						break;
				}
			}
			else
			{
				// Any result whose alarm is null or has a different id ends here and shows the
				// failure alert.
				Post(() =>
					{
						AlarmErrorHelper errorHelper = new AlarmErrorHelper();
						string title = errorHelper.GetErrorTitle(e.ErrData, string.Empty);
						string msg = AlarmStrings.AlarmDetail_AcknowledgeAlarmFail_Message;

						if (Alarm.AcknowledgePinCodeRequired)
						{
							msg = string.Format("{0}\r\n{1}", AlarmStrings.AlarmDetail_AcknowledgeAlarmFail_Message, AlarmStrings.AlarmDetail_AcknowledgeAlarmFailPinCode_Message);
						}

						string message = errorHelper.GetErrorMessage(e.ErrData, msg);
                        string positiveBtnText = VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Ok;
						AppState.Instance.CurrentActivity.CreateAndShowAlert(title, message, positiveBtnText);
					});
			}
		}

		/// <summary>
		/// Handles the state changed.
		/// </summary>
		/// <param name="arg1">Arg1.</param>
		/// <param name="arg2">Arg2.</param>
		private void HandleStateChanged(object arg1, CoreStateChangedEventArgs arg2)
		{
			Post(() => {
				// Only connectivity is considered here; IsLoading is not consulted when
				// re-enabling the button.
				mBtnAcknowledge.Enabled = CoreManager.Instance.Machine.IsOnline;
			});
        }
    
        /// <summary>
        /// Updates the UI state.
        /// </summary>
        /// <param name="data">Data.</param>
        private void UpdateUiState(AlarmDetailView data)
		{
			Post(() =>
			{
				if (data != null)
				{
					// GetResourceId turns the icon name into a drawable id; for the category icon,
					// 0 hides the image.
					mImgType.SetImageResource(VELSANIA.UI.Resource.Drawable.GetResourceId(data.AlarmIcon));
					mTxtType.Text = data.Type;

					int categoryResource = VELSANIA.UI.Resource.Drawable.GetResourceId(data.CategoryIcon);

					if (categoryResource != 0)
					{
						mImgCategory.Visibility = ViewStates.Visible;
						mImgCategory.SetImageResource(categoryResource);
					}
					else
					{
						mImgCategory.Visibility = ViewStates.Gone;
					}

					mTxtCategory.Text = data.Category;

					mTxtName.Text = data.DisplayName;
					mTxtDescription.Text = data.Description;

					mTxtLocation.Text = data.LocationName;
					mTxtTime.Text = data.GenerationTime.ToString();
					// In the app variant detected here, the button is shown only for
					// acknowledgeable, unacknowledged alarms while not read-only, and Invisible
					// keeps its layout space; otherwise visibility depends only on
					// CanAcknowledged, and Gone removes it.
					var IsBDPig = CoreManager.Instance.IsBDPigApp();
					if (IsBDPig)
					{
						if (data.CanAcknowledged && !data.IsAcknowledged && !CoreManager.Instance.ServerSettings.ReadOnly)
						{
							mBtnAcknowledge.Visibility = ViewStates.Visible;
						}
						else
						{
							mBtnAcknowledge.Visibility = ViewStates.Invisible;
						}
					}
					else
					{
						mBtnAcknowledge.Visibility = Alarm.CanAcknowledged ? ViewStates.Visible : ViewStates.Gone; 	
					}
					// Enabled follows connectivity separately from visibility, so a visible button
					// can still be disabled while offline.
					mBtnAcknowledge.Enabled = CoreManager.Instance.Machine.IsOnline;

				}
			});
		}
		#endregion
	}
}
