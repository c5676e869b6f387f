/*
 * Implements the version 2 access-right request as a call to the "security" resource with no
 * request body, passing the caller's state and completion handler through to the base request.
 */
using System.Linq;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.DataProvider.Net;

namespace VELSANIA.Core.Main.Security.DataProvider.Entity
{
    public class SecurityAccessEntiryV2 : SecurityAccessEntiry
    {
        #region Methods
        /// <summary>
        /// get AccessRight from server
        /// </summary>
        /// <param name="userState"></param>
        /// <param name="completedHandler"></param>
        /// <returns></returns>
        public override object GetAccessRight(object userState, OnRequestCompleted completedHandler)
        {
            return Request("security", null, userState, completedHandler, true);
        }

        #endregion
    }
}
