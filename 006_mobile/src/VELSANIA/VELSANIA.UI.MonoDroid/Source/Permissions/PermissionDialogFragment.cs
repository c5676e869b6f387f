/*
 * Shows a permission prompt with a title, an optional icon, a description and up to two buttons,
 * and reports button clicks to the target fragment. NewInstance packs the type, the permissions
 * and the texts into the arguments bundle, either as resource ids or as literal strings. OnCreate
 * restores these values from saved state if present, otherwise from the arguments. OnCreateDialog
 * inflates the layout and configures the buttons. OnResume fills in the texts and attaches the
 * click handlers, and OnPause detaches them. Title, icon and button values come from inherited
 * members.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace VELSANIA.UI.Permissions
{
	public class PermissionDialogFragment : BaseDialogFragment
	{
		#region Constants

		/// <summary>
		/// These keys are shared by the arguments bundle and the saved instance state.
		/// </summary>
		public static readonly string PARAMS_TYPE = "Type";
		public static readonly string PARAMS_REQUIRED_PERMISSIONS = "RequiredPermissions";
		public static readonly string PARAMS_DESCRIPTION_TEXT_RES_ID = "DescriptionTextId";
		public static readonly string PARAMS_DESCRIPTION_TEXT = "DescriptionText";

		#endregion

		#region Interface

		/// <summary>
		/// Implemented by the target fragment, which OnCreate casts to this interface.
		/// </summary>
		public interface IPermissionDialogListener
		{
			void PermissionDialogPositiveClick(PermissionDialogFragment dialog);
			void PermissionDialogNegativeClick(PermissionDialogFragment dialog);
		}

		#endregion

		#region Enum

		/// <summary>
		/// Stored in bundles as an int, so changing these numeric values would alter how saved
		/// dialogs are restored.
		/// </summary>
		public enum PermissionDialogType
		{
			// when needs a permission, then request
			Continue = 0,

			// if shouldShowRequestPermissionRationale() return false and permission denied, should navigate to system setting to enable permission
			// not more request.
			Setting = 1
		}

		#endregion

		#region Private Variables

		/// <summary>
		/// This is null when no target fragment is set; clicks then only dismiss the dialog.
		/// </summary>
		IPermissionDialogListener mListener;

		TextView mTitleTextView;
		ImageView mImgTitle;
		TextView mDescriptionTextView;
		Button mButton1;
		Button mButton2;

		/// <summary>
		/// -1 means no description resource.
		/// </summary>
		int mDescriptionTextId;
		string mDescriptionText;

		string[] mRequiredPermissions;

		#endregion

		#region Public Variables

		/// <summary>
		/// Must be set before OnCreateDialog runs, because it is read there. If it is null, the
		/// button descriptions become ".ok" and ".cancel".
		/// </summary>
		public string ContentDescriptionId { get; set; }
		public PermissionDialogType Type { get; private set; }

		public string[] RequiredPermissions
		{
			get { return mRequiredPermissions; }
		}

		#endregion

		#region UI related

		protected void UpdateUiTitleText()
		{
			RunOnUiThread(() =>
			{
				// Updates are posted to the UI thread and skipped if the fragment is no longer
				// resumed by the time they run.
				if (IsResumed)
				{
					mTitleTextView.Text = GetTitle(Activity);
				}
			});
		}

		protected virtual void UpdateUiTitleImageResource()
		{
			RunOnUiThread(() =>
			{
				if (IsResumed)
				{
					// A value of -1 hides the icon view entirely instead of leaving an empty
					// space.
					if (mTitleImageResource != -1)
					{
						mImgTitle.Visibility = ViewStates.Visible;

						mImgTitle.SetImageResource(mTitleImageResource);
					}
					else
					{
						mImgTitle.Visibility = ViewStates.Gone;
					}
				}
			});
		}

		protected virtual void UpdateUiDescriptionText()
		{
			RunOnUiThread(() =>
			{
				if (IsResumed)
				{
					mDescriptionTextView.Text = GetDescription(Activity);
				}
			});
		}

		#endregion

		#region Save instance states

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			// Saved here because OnCreate reads saved state in preference to Arguments, so a
			// recreated dialog keeps these values.
			outState.PutInt(PARAMS_TYPE, (int)Type);
			outState.PutStringArray(PARAMS_REQUIRED_PERMISSIONS, mRequiredPermissions);
			outState.PutInt(PARAMS_DESCRIPTION_TEXT_RES_ID, mDescriptionTextId);
			outState.PutString(PARAMS_DESCRIPTION_TEXT, mDescriptionText);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The description id is always stored, so callers pass -1 to mean no description.
		/// </summary>
		public static PermissionDialogFragment NewInstance(PermissionDialogType type, string[] requiredPermissions, int descriptionTextId,
			int titleTextId, int positiveButtonTextId, int negativeButtonTextId)
		{
			PermissionDialogFragment fragment = new PermissionDialogFragment();

			Bundle args = new Bundle();
			args.PutInt(PARAMS_TYPE, (int)type);
			args.PutStringArray(PARAMS_REQUIRED_PERMISSIONS, requiredPermissions);
			args.PutInt(PARAMS_TITLE_RES_ID, titleTextId);
			args.PutInt(PARAMS_POSITIVE_BUTTON_TEXT_RES_ID, positiveButtonTextId);
			args.PutInt(PARAMS_NEGATIVE_BUTTON_TEXT_RES_ID, negativeButtonTextId);
			args.PutInt(PARAMS_DESCRIPTION_TEXT_RES_ID, descriptionTextId);
			fragment.Arguments = args;

			return fragment;
		}

		/// <summary>
		/// The description id is not stored here, so OnCreate reads its default of -1 and
		/// GetDescription falls back to the literal text.
		/// </summary>
		public static PermissionDialogFragment NewInstance(PermissionDialogType type, string[] requiredPermissions, string descriptionText,
			string titleText, string positiveButtonText, string negativeButtonText)
		{
			PermissionDialogFragment fragment = new PermissionDialogFragment();

			Bundle args = new Bundle();
			args.PutInt(PARAMS_TYPE, (int)type);
			args.PutStringArray(PARAMS_REQUIRED_PERMISSIONS, requiredPermissions);
			args.PutString(PARAMS_TITLE, titleText);
			args.PutString(PARAMS_POSITIVE_BUTTON_TEXT, positiveButtonText);
			args.PutString(PARAMS_NEGATIVE_BUTTON_TEXT, negativeButtonText);
			args.PutString(PARAMS_DESCRIPTION_TEXT, descriptionText);
			fragment.Arguments = args;

			return fragment;
		}

		#endregion

		#region Dialog Basic functions

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// A target that does not implement the interface makes this cast throw. A null target
			// simply yields a null listener.
			mListener = (IPermissionDialogListener)TargetFragment;

			if (savedInstanceState != null)
			{
				Type = (PermissionDialogType)savedInstanceState.GetInt(PARAMS_TYPE);
				mRequiredPermissions = savedInstanceState.GetStringArray(PARAMS_REQUIRED_PERMISSIONS);
				mDescriptionTextId = savedInstanceState.GetInt(PARAMS_DESCRIPTION_TEXT_RES_ID);
				mDescriptionText = savedInstanceState.GetString(PARAMS_DESCRIPTION_TEXT);
			}
			else
			{
				Type = (PermissionDialogType)Arguments.GetInt(PARAMS_TYPE);
				mRequiredPermissions = Arguments.GetStringArray(PARAMS_REQUIRED_PERMISSIONS);
				mDescriptionTextId = Arguments.GetInt(PARAMS_DESCRIPTION_TEXT_RES_ID, -1);
				mDescriptionText = Arguments.GetString(PARAMS_DESCRIPTION_TEXT);
			}
		}

		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			var builder = new AlertDialog.Builder(Activity);

			// The views must be found before InitializeValue and SetContentDescriptionId, both of
			// which use the buttons.
			var view = LayoutInflater.FromContext(Activity).Inflate(Resource.Layout.dialog_permission, null, false);
			mImgTitle = view.FindViewById<ImageView>(Resource.Id.dialog_permission_icon);
			mTitleTextView = view.FindViewById<TextView>(Resource.Id.dialog_permission_title);
			mDescriptionTextView = view.FindViewById<TextView>(Resource.Id.dialog_permission_txt_description);
			mButton1 = view.FindViewById<Button>(Resource.Id.dialog_permission_button1);
			mButton2 = view.FindViewById<Button>(Resource.Id.dialog_permission_button2);
			InitializeValue();
			SetContentDescriptionId();

			builder.SetView(view);

			return builder.Create();
		}

		public override void OnResume()
		{
			base.OnResume();

			// Texts are applied on each resume, after the views exist.
			UpdateUiTitleText();
			UpdateUiTitleImageResource();
			UpdateUiDescriptionText();

			// Handlers are added on resume and removed on pause, so repeated resume cycles never
			// subscribe twice and fire duplicate callbacks.
			mButton1.Click += Button1_Click;
			mButton2.Click += Button2_Click;
		}

		public override void OnPause()
		{
			base.OnPause();

			mButton1.Click -= Button1_Click;
			mButton2.Click -= Button2_Click;
		}

		#endregion

		#region Private methods

		void InitializeValue()
		{
			// A button is shown if either a literal text or a resource id is set. With neither, it
			// is hidden.
			if (mPositiveButtonText != null || mPositiveButtonTextResId != -1)
			{
				mButton1.Text = GetPositiveText(Activity);
				mButton1.Visibility = ViewStates.Visible;
			}
			else
			{
				mButton1.Visibility = ViewStates.Gone;
			}

			if (mNegativeButtonText != null || mNegativeButtonTextResId != -1)
			{
				mButton2.Text = GetNegativeText(Activity);
				mButton2.Visibility = ViewStates.Visible;
			}
			else
			{
				mButton2.Visibility = ViewStates.Gone;
			}
		}

		#endregion

		#region Protected Method

		public virtual string GetDescription(Context context)
		{
			// Literal text takes priority. If both a text and an id are set, the text is returned;
			// with neither, the result is null.
			if (mDescriptionText != null)
			{
				return mDescriptionText;
			}
			else if (mDescriptionTextId != -1)
			{
				return context.GetString(mDescriptionTextId);
			}
			else
			{
				return null;
			}
		}
		#endregion

		#region Event Handler

		void Button1_Click(object sender, EventArgs e)
		{
			if (mListener != null)
			{
				// The listener is notified before Dismiss, so it can still read
				// RequiredPermissions and Type from the dialog.
				mListener.PermissionDialogPositiveClick(this);
			}

			Dismiss();
		}

		void Button2_Click(object sender, EventArgs e)
		{
			if (mListener != null)
			{
				mListener.PermissionDialogNegativeClick(this);
			}

			Dismiss();
		}

		#endregion

		#region Private

		void SetContentDescriptionId()
		{
			// For example, an id of "camera" gives the descriptions "camera.ok" and
			// "camera.cancel".
			mButton1.ContentDescription = string.Format("{0}.{1}", ContentDescriptionId, "ok");
			mButton2.ContentDescription = string.Format("{0}.{1}", ContentDescriptionId, "cancel");
		}

		#endregion
	}
}
