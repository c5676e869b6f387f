/*
 * Dialog fragment that asks for a password and reports it through PasswordEditCompleted.
 * OnCreateView binds the field and two buttons, widens the window to full width and opens the soft
 * keyboard. OK, or the keyboard's Done action, raises the event with the typed text and closes the
 * dialog, while Cancel only closes it. The OK button is enabled only while the field holds text.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI
{
    public class PasswordInputDialog : DialogFragment
    {
        public event Action<object, string> PasswordEditCompleted;

        private EditText mInputPassword;
        private Button mButtonCancel;
        private Button mButtonOk;

        public PasswordInputDialog()
        {
            SetStyle(DialogFragment.StyleNormal, 16974126);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup root, Bundle bundle)
        {
            View view = inflater.Inflate(Resource.Layout.password_input_view, root);

            mInputPassword = view.FindViewById<EditText>(Resource.Id.password_input_txt_password);
            mInputPassword.Hint = Strings.PasswordInput_Txt_Hint;
            mButtonCancel = view.FindViewById<Button>(Resource.Id.password_input_btn_cancel);
            mButtonCancel.Text = Strings.PasswordInput_Btn_Cancel;
            mButtonOk = view.FindViewById<Button>(Resource.Id.password_input_btn_ok);
            mButtonOk.Text = Strings.PasswordInput_Btn_Ok;

            // The current window attributes are copied, changed and assigned back, since a new
            // width takes effect only when Attributes is set again.
            WindowManagerLayoutParams layout = new WindowManagerLayoutParams();
            layout.CopyFrom(this.Dialog.Window.Attributes);

            layout.Width = ViewGroup.LayoutParams.MatchParent;
            this.Dialog.Window.Attributes = layout;

            mInputPassword.RequestFocus();

            Dialog.SetTitle(Strings.PasswordInput_Title);
            // StateVisible opens the soft keyboard with the dialog, so the focused field can be
            // typed into at once.
            Dialog.Window.SetSoftInputMode(SoftInput.StateVisible);

            mInputPassword.EditorAction += HandleEditorAction;
            mInputPassword.TextChanged += HandleTextChanged;
            mButtonCancel.Click += HandleCancelClick; ;
            mButtonOk.Click += HandleOkClick;

            return view;
        }

		void HandleTextChanged(object sender, Android.Text.TextChangedEventArgs e)
		{
			// For example, deleting the last character leaves length 0 and disables OK; typing one
			// character enables it again.
			if (e.Text.ToString().Length > 0)
			{
                mButtonOk.Enabled = true;
			}
			else
			{
                mButtonOk.Enabled = false;
			}
		}

        private void HandleEditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            // Only Done is consumed; other editor actions are left unhandled so their default
            // behaviour applies.
            if (ImeAction.Done == e.ActionId)
            {
                OnPasswordEditCompleted(mInputPassword.Text);
                this.Dismiss();
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Closes without raising PasswordEditCompleted.
        /// </summary>
        private void HandleCancelClick(object sender, EventArgs e)
        {
            this.Dismiss();
        }

        private void HandleOkClick(object sender, EventArgs e)
        {
            OnPasswordEditCompleted(mInputPassword.Text);
            this.Dismiss();
        }

        /// <summary>
        /// Backed directly by the text field, so it can be used only after OnCreateView has bound
        /// mInputPassword.
        /// </summary>
        public string Password
        {
            get
            {
                return mInputPassword.Text;
            }
            set
            {
                mInputPassword.Text = value;
            }
        }

        /// <summary>
        /// The sender passed to handlers is this dialog.
        /// </summary>
        protected void OnPasswordEditCompleted(string inputText)
        {
            if (PasswordEditCompleted != null)
            {
                PasswordEditCompleted(this, inputText);
            }
        }
    }
}
