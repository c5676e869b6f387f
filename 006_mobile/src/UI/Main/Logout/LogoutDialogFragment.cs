/*
 * Shows an indeterminate progress dialog while logging off. The user can't dismiss it: it ignores
 * touches outside, can't be canceled, and the Back key is consumed in OnKey.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using VELSANIA.UI.Main;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core;

namespace VELSANIA.UI.Main.Logout
{
	public class LogoutDialogFragment : BaseDialogFragment, IDialogInterfaceOnKeyListener
	{
		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			var dialog = new ProgressDialog(Activity);
			dialog.Indeterminate = true;
			dialog.SetCanceledOnTouchOutside(false);
			dialog.SetCancelable(false);
			dialog.SetMessage(Strings.Logout_Lbl_LoggingOff);
			dialog.SetOnKeyListener(this);
			
			return dialog;
		}
		
		public bool OnKey(IDialogInterface dialog, Keycode keyCode, KeyEvent e)
		{
			// Returning true swallows Back so the dialog stays up.
			if (keyCode == Keycode.Back) {
				return true;
			}
			return false;
		}
	}
}
