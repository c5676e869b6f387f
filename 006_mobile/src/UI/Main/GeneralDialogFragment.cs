/*
 * Shows whatever AlertDialog.Builder the caller configures through Builder. The builder comes from
 * the context constructor, or from OnAttach when the parameterless constructor was used.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

namespace VELSANIA.UI.Main
{
	public class GeneralDialogFragment : Android.Support.V4.App.DialogFragment
	{
		private AlertDialog.Builder mBuilder;

		public AlertDialog.Builder Builder
		{
			get
			{
				return mBuilder;
			}
		}

		public GeneralDialogFragment()
		{
		}

		public GeneralDialogFragment(Context context) {
			mBuilder = new AlertDialog.Builder(context);
		}

		/// <summary>
		/// Runs before OnCreateDialog, so a builder exists by then. A builder created here carries
		/// none of the caller's settings.
		/// </summary>
		public override void OnAttach(Context context) {
			base.OnAttach(context);
			if (mBuilder == null) {
				mBuilder = new AlertDialog.Builder(context);
			}
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
		}

		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			return mBuilder.Create();
		}
	}
}
