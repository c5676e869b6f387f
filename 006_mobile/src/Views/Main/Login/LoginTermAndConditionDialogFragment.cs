using System;
using Android.App;
using Android.Content;
using Android.OS;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI.Main.Login
{
	/// <summary>
	/// Asks to accept the terms and conditions before a login; the documents open from its other two buttons.
	/// </summary>
	public class LoginTermAndConditionDialogFragment : BaseDialogFragment
	{
		public event EventHandler TermsAndConditionClick;
		public event EventHandler PrivacyPolicyClick;

		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			var builder = new AlertDialog.Builder(Activity);
			builder.SetMessage(Strings.Login_Lbl_TermsAndCondition1);
			builder.SetPositiveButton(Strings.App_Dialog_Ok, PositiveButtonEventHandler);
			builder.SetNeutralButton(Strings.Login_TermsAndCondition, (sender, e) => TermsAndConditionClick?.Invoke(this, EventArgs.Empty));
			builder.SetNegativeButton(Strings.Login_PrivacyPolicy, (sender, e) => PrivacyPolicyClick?.Invoke(this, EventArgs.Empty));
			return builder.Create();
		}
	}
}
