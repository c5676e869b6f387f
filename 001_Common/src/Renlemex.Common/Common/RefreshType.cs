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
    }

    public enum ResultState
    {
        Ok,
        Cancelled,
        Error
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
