/*
 * Three row states, each also available under an upper-case STATUS_ alias that shares its value.
 */
namespace VELSANIA.Core.Grid
{
    public enum RowStatus
    {
        Normal = 0,
        HasPendingChanges = 1,
        HasFailedChanges = 2,

        // Other names
        STATUS_NONE = Normal,
        STATUS_PENDING = HasPendingChanges,
        STATUS_ERROR = HasFailedChanges
    }
}
