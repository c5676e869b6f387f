/*
 * Switches the app language: the Java default locale and the context's resource configuration get
 * a Locale built from the tag, and CoreManager is passed the same tag.
 */
using System;
using Android.Content;
using Java.Util;

/// <summary>
/// Resources helper class.
/// </summary>
namespace VELSANIA.UI
{
	public static class ResourceHelper
	{
		/// <summary>
		/// Updates the locale.
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="localeString">Locale string.</param>
		public static void UpdateLocale(Context context, string localeString)
		{
			// "en-US" gives Locale("en", "US") and "ja" gives Locale("ja"); any parts after the
			// second are ignored, and a null string throws here.
			string[] localeData = localeString.Split('-');
			Locale newLocale = null;
			if (localeData.Length > 1)
			{
				newLocale = new Locale(localeData[0], localeData[1]);
			}
			else
			{
				newLocale = new Locale(localeString);
			}

			Locale.Default = newLocale;

			Android.Content.Res.Configuration config = context.Resources.Configuration;
			config.Locale = newLocale;

			VELSANIA.Core.CoreManager.Instance.UpdateLocale(localeString);
		}
	}
}
