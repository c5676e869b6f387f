/*
 * Chooses the security data-access implementation from the SECURITY server plugin's major version
 * and declares the access-right request every implementation provides.
 */
using System;
using System.Linq;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.DataProvider.Net;

namespace VELSANIA.Core.Main.Security.DataProvider.Entity
{
    public abstract class SecurityAccessEntiry : BaseEntity
    {
        #region Common Methods

        public static SecurityAccessEntiry Instance
        {
            get
            {
                // Each read builds a new instance. Only major 2 is supported; a mock machine or
                // any other major, such as 1 or 3, throws NotSupportedException naming the
                // version.
                VersionManager.VersionHolder serverVersion = CoreManager.Instance.VersionManager.GetServerPluginVersion(Plugins.ServerPluginList.SECURITY);

                if (CoreManager.Instance.Machine.IsMock == false)
                {
                    switch (serverVersion.Major)
                    {
                        case 2:
                            return new SecurityAccessEntiryV2();
                    }
                }
                throw new NotSupportedException(string.Format("Unsupported version: {0}", serverVersion));
            }
        }
        #endregion

        /// <summary>
        /// Get AccessRight from server
        /// </summary>
        /// <param name="userState"></param>
        /// <param name="completedHandler"></param>
        /// <returns></returns>
        public abstract object GetAccessRight(object userState, OnRequestCompleted completedHandler);
    }
}
