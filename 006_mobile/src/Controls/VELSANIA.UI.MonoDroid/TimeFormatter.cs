using Android.Content;

namespace VELSANIA.UI.Common.Controls
{
	/// <summary>
	/// The device's time format.
	/// </summary>
	public class TimeFormatter
	{
		public TimeFormatter(Context context)
		{
			Is24Hour = Android.Text.Format.DateFormat.Is24HourFormat(context);
		}

		public bool Is24Hour { get; private set; }
	}
}
