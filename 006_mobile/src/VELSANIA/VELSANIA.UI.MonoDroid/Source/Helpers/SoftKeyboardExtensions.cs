using Android.Content;
using Android.Views;
using Android.Views.InputMethods;

namespace VELSANIA.UI.Helpers
{
	/// <summary>
	/// The soft keyboard for a view, from any context.
	/// </summary>
	public static class SoftKeyboardExtensions
	{
		public static void ShowSoftKeyboard(this Context context, View view)
		{
			var imm = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
			imm.ShowSoftInput(view, ShowFlags.Implicit);
		}

		public static void HideSoftKeyboard(this Context context, View view)
		{
			var imm = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
			imm.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
		}
	}
}
