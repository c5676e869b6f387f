namespace VELSANIA.Core.Grid
{
    public enum RowStatus
    {
        Normal = 0,
        HasPendingChanges = 1,
        HasFailedChanges = 2
    }
}
