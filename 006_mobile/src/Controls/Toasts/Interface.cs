/*
 * Severity levels for a toast message, each with a fixed integer value.
 */
namespace VELSANIA.UI.Common.Controls.Toasts
{
    public enum ToastState
    {
        Info = 0,
        Error = 1,
        Warning = 2,
        Success = 3
    }
}
