namespace VELSANIA.Core.Main.ChangeLog
{
    /// <summary>
    /// Aliases share their number, so Pending and ReadyToSync cannot both be case labels in one
    /// switch, and ToString may return either name.
    /// </summary>
    public enum ChangesStatus
    {
        Unknown,
        Pending,
        Success,
        Failed,
        Executing,
        Cancelled,
        ReadyToSync = Pending,

        // Other names; Queued (waiting behind another change) is a state of its own
        Completed = Success,
        Confirmed = Success,
        Working = Executing,
        Retrying = Executing,
        Properties = Unknown,
        /// <summary>
        /// Cancelled + 1 is 6, so a status added right after Cancelled without a value would also
        /// be 6 and equal Queued.
        /// </summary>
        Queued = Cancelled + 1
    }
}
