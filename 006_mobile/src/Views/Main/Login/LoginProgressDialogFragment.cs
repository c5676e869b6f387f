using System;
using Android.App;
using Android.Content;
using Android.OS;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI.Main.Login
{
	/// <summary>
	/// Shown while the login connects and loads the farm's data; its one button (Cancel) stops the login.
	/// </summary>
	public class LoginProgressDialogFragment : BaseDialogFragment
	{
		public string ButtonText { get; set; }

		public EventHandler<DialogClickEventArgs> ButtonEventHandler { get; set; }

		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			var builder = new AlertDialog.Builder(Activity);
			builder.SetMessage(Strings.Connection_Status_Connecting);
			builder.SetNegativeButton(ButtonText, ButtonEventHandler);
			var dialog = builder.Create();
			dialog.SetCancelable(false);
			return dialog;
		}
	}
}
