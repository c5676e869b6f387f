namespace VELSANIA.Core.Main.ChangeLog
{
    public enum ChangesStatus
    {
        Unknown,
        Pending,
        Success,
        Failed,
        Executing,
        Cancelled,
        ReadyToSync = Pending
    }
}
