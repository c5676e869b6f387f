/*
 * Extends a right menu row with a checked state for toggle rows. Each constructor chains to a base
 * constructor that sets no right icon. The no-argument form yields an unchecked row with no icon
 * and no text.
 */
using Android.Views;
using Android.Content;

namespace VELSANIA.UI.Main.RightMenu
{
	public class RightMenuRowToggleInfo<TValue> : RightMenuRowInfo<TValue>
	{
		public bool IsChecked { get; set; }

		public RightMenuRowToggleInfo() : this(-1, -1, false) { }
		public RightMenuRowToggleInfo(int textId, bool isChecked) : this(-1, textId, isChecked) { }
		public RightMenuRowToggleInfo(int leftIcon, int textId, bool isChecked) : base(leftIcon, textId) { IsChecked = isChecked; }
		public RightMenuRowToggleInfo(int leftIcon, string text, bool isChecked) : base(leftIcon, text) { IsChecked = isChecked; }
	}
}
