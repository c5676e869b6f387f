using Android.Content;
using Android.Widget;

namespace VELSANIA.UI
{
	/// <summary>
	/// Puts the app's drawables into image views (an id of 0 clears the image).
	/// </summary>
	public class ImageLoader
	{
		public ImageLoader(Context context)
		{
		}

		public void SetImage(int resId, ImageView imageView)
		{
			imageView.SetImageResource(resId);
		}
	}
}
