/*
 * Describes one left menu row: an icon resource, a label given either as literal text or as a
 * string resource id, a counter with its visibility and text, and a caller-chosen Value. A value
 * of -1 marks an absent icon or text resource, and GetText resolves the label against a Context
 * when the row is bound.
 */
using Android.Views;
using Android.Content;

namespace VELSANIA.UI.Main.LeftMenu
{
	public class LeftMenuRowInfo<TValue>
	{
		#region Public Properties

		public TValue Value { get; set; }
		public int LeftIconResId { get; set; }
		public ViewStates CounterVisibility { get; set; }
		/// <summary>
		/// The getters of TextResId and Text are protected, so outside code reads the label only
		/// through GetText.
		/// </summary>
		public int TextResId { protected get; set; }
		public string Text { protected get; set; }
		public string CounterText { get; set; }

		#endregion

		/// <summary>
		/// The counter defaults to Invisible with empty text; Invisible still keeps the counter's
		/// space in the layout.
		/// </summary>
		public LeftMenuRowInfo()
			: this(-1, -1, ViewStates.Invisible, string.Empty)
		{
		}

		public LeftMenuRowInfo(int textId)
			: this(-1, textId, ViewStates.Invisible, string.Empty)
		{
		}

		public LeftMenuRowInfo(string text)
			: this(-1, text, ViewStates.Invisible, string.Empty)
		{
		}

		public LeftMenuRowInfo(int leftIcon, int textId)
			: this(leftIcon, textId, ViewStates.Invisible, string.Empty)
		{
		}

		public LeftMenuRowInfo(int leftIcon, int textId, ViewStates counterVisibility, string counterText)
		{
			LeftIconResId = leftIcon;
			TextResId = textId;
			// Text is cleared so that GetText falls through to the resource id.
			Text = null; 
			CounterVisibility = counterVisibility;
			CounterText = counterText;
		}

		public LeftMenuRowInfo(int leftIcon, string text)
			: this(leftIcon, text, ViewStates.Invisible, string.Empty)
		{
		}

		public LeftMenuRowInfo(int leftIcon, string text, ViewStates counterVisibility, string counterText)
		{
			LeftIconResId = leftIcon;
			TextResId = -1;
			Text = text;
			CounterVisibility = counterVisibility;
			CounterText = counterText;
		}

		/// <summary>
		/// Literal text wins over the resource id, and with neither the result is empty. For
		/// example, new LeftMenuRowInfo(5, "Home") returns "Home" without touching the context,
		/// while new LeftMenuRowInfo() returns an empty string.
		/// </summary>
		public string GetText(Context context)
		{
			if (Text != null)
			{
				return Text;
			}

			if (TextResId == -1)
			{
				return string.Empty;
			}

			return context.GetString(TextResId);
		}
	}
}
