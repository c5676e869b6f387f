using System;

namespace VELSANIA.UI
{
	public class DialogDismissEventArgs : EventArgs
	{
		public DialogDismissEventArgs(Android.Support.V4.App.DialogFragment dialog)
		{
			Dialog = dialog;
		}

		public Android.Support.V4.App.DialogFragment Dialog { get; private set; }
	}
}
