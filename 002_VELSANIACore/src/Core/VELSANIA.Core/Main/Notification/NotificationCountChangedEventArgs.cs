namespace VELSANIA.Core.Main.Notification
{
    /// <summary>
    /// Provides data for the event.
    /// </summary>
    public class NotificationCountChangedEventArgs : BaseEventArgs
    {
        /// <summary>
        /// Unread count at the moment the event was built.
        /// </summary>
        public int NewCount {get;set;}

        public NotificationCountChangedEventArgs(object userState) : base(userState) {}
    }
}
