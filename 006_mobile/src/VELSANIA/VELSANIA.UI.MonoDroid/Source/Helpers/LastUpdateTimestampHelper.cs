using System;
using Android.Content;
using Android.Support.V4.Content;
using Android.Widget;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI.Helpers
{
	/// <summary>
	/// The "last updated" label of a screen: "-" before the first update, red when the data is older than 10 minutes.
	/// </summary>
	public static class LastUpdateTimestampHelper
	{
		public static void SetText(Context context, TextView textView, DateTimeOffset lastUpdate)
		{
			textView.Text = string.Format("{0} {1}", Strings.App_LastUpdated_Text, lastUpdate == DateTimeOffset.MinValue ? "-" : lastUpdate.ToString("g"));
			var color = DateTimeOffset.Now.Subtract(lastUpdate).TotalMinutes > 10 ? Android.Graphics.Color.Red : new Android.Graphics.Color(ContextCompat.GetColor(context, Resource.Color.secondary_text_default_material_dark));
			textView.SetTextColor(color);
		}
	}
}
