/*
 * Push delivery platform, with implicit values 0 to 2 in declared order.
 */
namespace VELSANIA.Core.Main.PushNotification.Model
{
    public enum PushPlatform
    {
        Gcm,
        Apns,
        Mpns
    }
}
