using System;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace VELSANIA.UI.Common.Controls
{
    /// <summary>
    /// The title bar's search box: an EditText that reports a key pressed before the keyboard takes it (KeyPreIme).
    /// </summary>
    public class EditTextEx : EditText
    {
        public event EventHandler<string> KeyPreIme;

        public EditTextEx(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public string GetOnScreenDisplayText()
        {
            return Text;
        }

        public void SetOnScreenDisplayText(string text)
        {
            Text = text;
        }
    }
}
