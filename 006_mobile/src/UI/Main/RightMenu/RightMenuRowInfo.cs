/*
 * Describes one right menu row: a caller-chosen Value, optional left and right icon resources, and
 * a label given either as literal text or as a string resource id. A value of -1 marks any absent
 * resource.
 */
using Android.Views;
using Android.Content;

namespace VELSANIA.UI.Main.RightMenu
{
	public class RightMenuRowInfo<TValue>
	{
		#region Public Properties

		public TValue Value { get; set; }
		public int LeftIconResId { get; set; }
		public int RightIconResId { get; set; }
		public int TextResId { protected get; set; }
		public string Text { protected get; set; }

		#endregion

		public RightMenuRowInfo()
			: this(-1, -1, -1)
		{
		}

		public RightMenuRowInfo(int textId)
			: this(-1, textId, -1)
		{
		}

		public RightMenuRowInfo(string text)
			: this(-1, text, -1)
		{
		}

		public RightMenuRowInfo(int leftIcon, int textId)
			: this(leftIcon, textId, -1)
		{
		}

		/// <summary>
		/// Text is not set here and stays null, so GetText resolves the resource id.
		/// </summary>
		public RightMenuRowInfo(int leftIcon, int textId, int rightIcon)
		{
			LeftIconResId = leftIcon;
			TextResId = textId;
			RightIconResId = rightIcon;
		}

		public RightMenuRowInfo(int leftIcon, string text)
			: this(leftIcon, text, -1)
		{
		}

		public RightMenuRowInfo(int leftIcon, string text, int rightIcon)
		{
			LeftIconResId = leftIcon;
			TextResId = -1;
			RightIconResId = rightIcon;
			Text = text;
		}

		/// <summary>
		/// Literal text wins over the resource id; with neither the result is null, unlike the
		/// empty string the left menu rows return.
		/// </summary>
		public string GetText(Context context)
		{
			if (Text != null)
			{
				return Text;
			}

			if (TextResId == -1)
			{
				return null;
			}
			
			return context.GetString(TextResId);
		}
	}
}
