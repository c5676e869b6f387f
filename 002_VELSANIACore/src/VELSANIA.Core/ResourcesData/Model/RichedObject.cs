namespace VELSANIA.Core.ResourcesData.Model
{
    #region RichedObject

    // Use IRichedObject instead of ocl_rj_....
    // new ocl_rj_...derived extends its own functionality
    public interface IRichedObject
    {
        #region Properties

        string Id { get; set; }

        string Origin { get; set; }

        string LocationId { get; set; }

        string LastUpdatedTime { get; set; }

        bool Valid { get; set; }

        ObjStatus Status { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Same numbers as ObjRowStatus: Normal 0, HasPendingChanges 1, HasFailedChanges 2. Aliases
    /// share them, so UNREAD and NORMAL cannot be told apart at runtime.
    /// </summary>
    public enum ObjStatus
    {
        Normal,
        HasPendingChanges,
        HasFailedChanges,

        // Names of the grids: read/locked rows have pending changes, warning/error rows failed ones
        NORMAL = Normal,
        UNREAD = Normal,
        READ = HasPendingChanges,
        LOCKED = HasPendingChanges,
        WARNING = HasFailedChanges,
        ERROR = HasFailedChanges
    }

    #endregion RichedObject
}
