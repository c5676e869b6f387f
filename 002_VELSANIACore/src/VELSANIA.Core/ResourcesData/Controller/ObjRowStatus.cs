/*
 * Row status with three values; Offline and Failed are aliases for values 1 and 2.
 */
namespace VELSANIA.Core.ResourcesData.Controller
{
    public enum ObjRowStatus
    {
        Normal,
        HasPendingChanges,
        HasFailedChanges,

        // Other names
        Offline = HasPendingChanges,
        Failed = HasFailedChanges
    }
}
