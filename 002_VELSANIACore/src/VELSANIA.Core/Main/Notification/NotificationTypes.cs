/*
 * Notification severity, with values 0 to 2 in declared order.
 */
namespace VELSANIA.Core.Main.Notification
{
    public enum NotificationTypes
    {
        Info,
        Warning,
        Error
    }
}
