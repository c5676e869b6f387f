using System.Collections.Generic;
using System.Linq;

namespace Common.Data
{
    /// <summary>
    /// Specifies the type of list refresh
    /// </summary>
    public enum RefreshType
    {
        None = 0,
        /// <summary>
        /// Refresh list from database
        /// </summary>
        Database = 1,
        /// <summary>
        /// Refresh list from server
        /// </summary>
        Server = 2,
        /// <summary>
        ///  Auto-refresh
        /// </summary>
        Timer = 3,
        /// <summary>
        /// First view, refresh only if Never updated
        /// </summary>
        FirstTime = 4,
        /// <summary>
        /// Force refresh from server event if the item has been already refreshed
        /// </summary>
        ForceServer = 5,

        // Refreshes that need no request: below Normal
        CsNoRefresh = 10,
        Sort_Search_FromDataCollection,
        // Refreshes that send their requests (BackgroundThreadRequestParam.AddCommand): Normal and above
        Normal = 20,
        CsRefresh,
        CsRefreshUpdated,
        CsRefreshTimer,
        CsRefreshForce,
        CsRefreshSilent,
        InitData,
        ForceRemote,
        Force,
        SaveOnly,
        ClearAndGetFromServer,
    }

    public enum ResultState
    {
        Ok,
        Cancelled,
        Error,

        // Other names of the three results above (AsyncResult tests Success, Cancelled and Error)
        Success = Ok,
        OK = Ok,
        Succeed = Ok,
        CsSuccess = Ok,
        Cancel = Cancelled,
        CsUserCancel = Cancelled,
        Fail = Error,
        Failed = Error,
        Failure = Error,
        Fatal = Error,
        UnknownFailure = Error,
        CsError = Error,

        Pending,
        InProgress,
        Completed,
        NeedProcess,
        Throttle,
        LOADED_FAILED = Error,
        // Climate's history pages also name a result without data; Layer's spell the others this way
        NoData = Throttle + 1,
        Succeeded = Ok,
        Canceled = Cancelled,

        // Names of the change-log summary
        DataSuccess = Ok,
        Loading = InProgress
    }

    public enum DisplayMode
    {
        None,
        Grid,
        List
    }

    public enum DataSort
    {
        None = 0,
        Ascending,
        Descending
    }
}
