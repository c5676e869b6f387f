using Android.Content;
using Android.Widget;

namespace VELSANIA.UI.Common.Controls.Toasts
{
    /// <summary>
    /// A toast of a state (success, info, warning, error) with an icon beside its message.
    /// </summary>
    public static class FBPToast
    {
        public static Toast MakeText(Context context, string message, ToastState state, int leftIconImage, ToastLength duration)
        {
            return Toast.MakeText(context, message, duration);
        }
    }
}
