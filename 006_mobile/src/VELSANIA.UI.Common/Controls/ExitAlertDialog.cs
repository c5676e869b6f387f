/*
 * Wraps an alert builder that asks the user to confirm exiting. The caller's handler runs on Yes,
 * and No only dismisses the dialog. Each call to Show creates and shows a new dialog from the same
 * configured builder.
 */
using System;
using Android.App;
using Android.Content;
using VELSANIA.Core.Resources.Strings;


namespace VELSANIA.UI.Common.Controls
{
    public class ExitAlertDialog
    {
        private AlertDialog.Builder mDialog;


        /// <summary>
        /// The handler receives the dialog as its sender and decides what exiting means; this class
        /// does nothing on Yes by itself.
        /// </summary>
        public ExitAlertDialog(Context context, EventHandler<DialogClickEventArgs> handler)
        {
            mDialog = new AlertDialog.Builder(context);

            mDialog.SetIcon(Android.Resource.Drawable.IcDialogAlert);
            mDialog.SetTitle("FarmOnline Explorer");
            mDialog.SetMessage(Strings.App_Exit_Confirmation);
            mDialog.SetPositiveButton(Strings.App_Dialog_Yes, handler);
            mDialog.SetNegativeButton(Strings.App_Dialog_No, (sender, e) => {
                // The builder passes the dialog as the sender, so the cast gives the instance to
                // dismiss.
                IDialogInterface dlg = sender as IDialogInterface;
                dlg.Dismiss();
            });
        }


        public void Show()
        {
            mDialog.Show();
        }
    }
}
