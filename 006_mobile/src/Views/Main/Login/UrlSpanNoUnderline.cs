using Android.Graphics;
using Android.Widget;

namespace VELSANIA.UI.Main.Login
{
	/// <summary>
	/// Links of a label shown without their underline.
	/// </summary>
	public static class UrlSpanNoUnderline
	{
		public static void StripUnderlines(TextView textView)
		{
			textView.PaintFlags &= ~PaintFlags.UnderlineText;
		}
	}
}
