/*
 * Presents a dialog that asks for a PIN to acknowledge an alarm and passes the entered PIN to
 * OnAcknowledgeAlarmPinCode subscribers. The creator supplies a Context, may set
 * NegativeEventHandler and subscribes before showing it; OnCreateDialog then inflates the layout
 * and sets the texts, title and both buttons on the stored builder. An empty PIN on OK shows a
 * toast instead of raising the event.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using VELSANIA.UI;
using VELSANIA.Plugins.Alarm.Core.Resources.Strings;

namespace VELSANIA.Plugins.Alarm.UI
{
    public class AlarmAcknowledgePinDialog : BaseDialogFragment
    {
        private EditText mInputPin;
        private AlertDialog.Builder mDialogBuilder;
        private AlertDialog mDialog;
        private string mAlarmId;

        public delegate void AlarmPinDialogHandler(string pinCode);
        public event AlarmPinDialogHandler OnAcknowledgeAlarmPinCode;

        /// <summary>
        ///  Gets the instance of the Dialog Builder used for this dialog. 
        ///  This allows setting a button and click event.
        /// </summary>
        /// <value>Alert Dialog Builder.</value> <see cref="Android.App.AlertDialog.Builder"/>
        public AlertDialog.Builder Builder
        {
            get { return mDialogBuilder; }
        }

        /// <summary>
        /// Reads the input field, which exists only after OnCreateDialog has run.
        /// </summary>
        public string PinCode
        {
            get { return mInputPin.Text; }
        }

        /// <summary>
        /// Read once in OnCreateDialog, so it must be set before the dialog is shown.
        /// </summary>
        public EventHandler<DialogClickEventArgs> NegativeEventHandler { get; set; }

        public AlarmAcknowledgePinDialog()
        {

        }

        /// <summary>
        /// Only this constructor creates the builder that OnCreateDialog configures and Builder
        /// exposes.
        /// </summary>
        public AlarmAcknowledgePinDialog(Context context, string alarmId)
        {
            this.mDialogBuilder = new AlertDialog.Builder(context);
            mAlarmId = alarmId;
        }

        public override Android.App.Dialog OnCreateDialog(Android.OS.Bundle savedInstanceState)
        {
            // inflate the dialog's view and hang onto the modified EditText
            var view = LayoutInflater.From(Activity).Inflate(Resource.Layout.alarm_ack_pin_view, null, false);

            TextView message = view.FindViewById<TextView>(Resource.Id.AlarmAckPin_lbl_message);
            message.Text = AlarmStrings.AlarmAckPin_Pin_Message;

            TextView pin = view.FindViewById<TextView>(Resource.Id.AlarmAckPin_lbl_pin);
            pin.Text = AlarmStrings.AlarmAckPin_Pin_Text;

            mInputPin = view.FindViewById<EditText>(Resource.Id.AlarmAckPin_txt_pin);

            // set the view from XML
            mDialogBuilder.SetView(view);
            mInputPin.RequestFocus();

            // Set Dialog title
            mDialogBuilder.SetTitle(GetTitle(Activity));
            mDialogBuilder.SetPositiveButton(AlarmStrings.AlarmAckPin_Btn_Ok, PositiveEventHandler);
            mDialogBuilder.SetNegativeButton(AlarmStrings.AlarmAckPin_Btn_Cancel, NegativeEventHandler);

            // create the dialog
            mDialog = mDialogBuilder.Create();
            // Together with the focus request above, this opens the soft keyboard on the PIN
            // field.
            mDialog.Window.SetSoftInputMode(SoftInput.StateVisible);
            return mDialog;
        }


        /// <summary>
        /// With no subscriber, an entered PIN would reach no one, so the dialog closes itself on
        /// resume.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            if (OnAcknowledgeAlarmPinCode == null)
                Dismiss();
        }

        /// <summary>
        /// With a subscriber present, pausing closes the dialog, so it is not shown again when the
        /// host resumes.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            if (OnAcknowledgeAlarmPinCode != null)
                Dismiss();
        }

        /// <summary>
        /// An empty PIN only shows a short toast and returns without raising the event; the
        /// standard alert button still closes the dialog.
        /// </summary>
        private void PositiveEventHandler(object sender, DialogClickEventArgs e)
        {
            if (string.IsNullOrEmpty(PinCode))
            {
                Toast.MakeText(Activity, AlarmStrings.AlarmAckPin_Pin_Required, ToastLength.Short).Show();
                return;
            }

            if (OnAcknowledgeAlarmPinCode != null)
            {
                OnAcknowledgeAlarmPinCode(PinCode);
            }
        }
    }
}
