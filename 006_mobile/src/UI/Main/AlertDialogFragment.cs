/*
 * Shows an alert dialog whose message is either a literal string or a string resource id, passed
 * in through fragment arguments by one of two factory methods. OnCreate reads the message from the
 * saved state when the fragment is recreated, and from the arguments otherwise.
 * OnSaveInstanceState writes both values back so they survive recreation. OnCreateDialog then
 * builds an AlertDialog with the alert icon, the title, the message, an optional custom view and
 * whichever buttons have a label or a handler.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace VELSANIA.UI.Main
{
	public class AlertDialogFragment : BaseDialogFragment
	{
		private const string PARAMS_MESSAGE_TEXT_RES_ID = "MessageResId";
		private const string PARAMS_MESSAGE_TEXT = "Message";
		
		/// <summary>
		/// The message is stored as literal text; the title and button texts are packed by the base
		/// class's AppendDialogArgument.
		/// </summary>
		public static AlertDialogFragment NewInstance(string message, string titleText, string positiveButtonText, string negativeButtonText, string neutralButtonText)
		{
			var frag = new AlertDialogFragment();
			var b = new Bundle();
			b.PutString(PARAMS_MESSAGE_TEXT, message);
			frag.Arguments = AppendDialogArgument(b, titleText, positiveButtonText, negativeButtonText, neutralButtonText);
			return frag;
		}
		
		/// <summary>
		/// Same as the string overload, but the message is stored as a resource id and resolved
		/// later by GetMessage.
		/// </summary>
		public static AlertDialogFragment NewInstance(int messageTextId, int titleTextId, int positiveButtonTextId, int negativeButtonTextId, int neutralButtonTextId)
		{
			var frag = new AlertDialogFragment();
			var b = new Bundle();
			b.PutInt(PARAMS_MESSAGE_TEXT_RES_ID, messageTextId);
			frag.Arguments = AppendDialogArgument(b, titleTextId, positiveButtonTextId, negativeButtonTextId, neutralButtonTextId);
			return frag;
		}
		
		protected int mMessageResId = -1;
		protected string mMessage = null;
		/// <summary>
		/// Must be set before the dialog is created, and it isn't saved with the instance state.
		/// </summary>
		public View MyView { protected get; set; }
		
		public AlertDialogFragment()
			: base()
		{
			this.mMessageResId = -1;
			this.mMessage = null;
			this.MyView = null;
		}
		
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			if (savedInstanceState != null) {
				this.mMessageResId = savedInstanceState.GetInt(PARAMS_MESSAGE_TEXT_RES_ID);
				this.mMessage = savedInstanceState.GetString(PARAMS_MESSAGE_TEXT);
			} else {
				// Each factory sets only one of the two keys, so the other reads as the bundle
				// default: 0 for the int, null for the string.
				this.mMessageResId = this.Arguments.GetInt(PARAMS_MESSAGE_TEXT_RES_ID);
				this.mMessage = Arguments.GetString(PARAMS_MESSAGE_TEXT);
			}
		}
		
		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			outState.PutInt(PARAMS_MESSAGE_TEXT_RES_ID, this.mMessageResId);
			outState.PutString(PARAMS_MESSAGE_TEXT, this.mMessage);
		}
		
		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			var builder = new AlertDialog.Builder(this.Activity);
			builder.SetIcon(Android.Resource.Drawable.IcDialogAlert);
			builder.SetTitle(GetTitle (this.Activity));
			builder.SetMessage(this.GetMessage (this.Activity));
			if (this.MyView != null) {
				builder.SetView(this.MyView);
			}
			// A button is added when it has either a label or a handler, so a handler with a null
			// label still gets a button.
			if (GetPositiveText(Activity) != null || PositiveButtonEventHandler != null) {
				builder.SetPositiveButton (GetPositiveText (Activity), PositiveButtonEventHandler);
			}
			if (GetNegativeText(Activity) != null || NegativeButtonEventHandler != null) {
				builder.SetNegativeButton(GetNegativeText(Activity), NegativeButtonEventHandler);
			}
			if (GetNeutralText(Activity) != null || NeutralButtonEventHandler != null) {
				builder.SetNeutralButton(GetNeutralText(Activity), NeutralButtonEventHandler);
			}
			return builder.Create();
		}

		/// <summary>
		/// The literal message wins over the resource id; -1 means there is no message and yields
		/// null. For example, mMessage null with an id of 5 returns context.GetString(5).
		/// </summary>
		public string GetMessage(Context context)
		{
			if (this.mMessage != null) {
				return this.mMessage;
			}
			else if (this.mMessageResId == -1) {
				return null;
			}
			return context.GetString(this.mMessageResId);
		}
	}
}
