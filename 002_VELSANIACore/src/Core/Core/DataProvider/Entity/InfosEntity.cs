/*
 * Declares the server info queries and picks their implementation on each call. Instance builds a
 * new object on every access: MockInfosEntity in mock mode, InfosEntityV1 for API major version 1
 * and InfosEntityV2 for version 2. Any other version throws NotSupportedException. Every query
 * here throws NotImplementedException unless a subclass overrides it, so a query that a version
 * leaves out fails when it is called, not when the version is selected. Each override returns the
 * object from the underlying request call and reports the response through completedHandler.
 */
using System;
using Common.Data;
using VELSANIA.Core.DataProvider.Mock;
using VELSANIA.Core.DataProvider.Net;

namespace VELSANIA.Core.DataProvider.Entity
{
    public abstract class InfosEntity : BaseEntity
    {
        public static InfosEntity Instance
        {
            get
            {
                if (!CoreManager.Instance.Machine.IsMock)
                {
                    switch (CoreManager.Instance.VersionManager.APIVersion.Major)
                    {
                        case 1: return new InfosEntityV1();
                        case 2: return new InfosEntityV2();
                    }
                }
                else
                {
                    return new MockInfosEntity();
                }

                // Only reachable outside mock mode; a major version of 3, for example, throws with
                // "Unsupported version: 3".
                throw new NotSupportedException("Unsupported version: " + CoreManager.Instance.VersionManager.APIVersion.Major);
            }
        }

        public InfosEntity()
        {
        }

        #region Data Provider Usages
        /// <summary>
        /// InfosEntityV2 does not override Names, so on version 2 this throws.
        /// </summary>
        public virtual object Names(object userState, OnRequestCompleted completedHandler)
        {
            throw new NotImplementedException();
        }

        public virtual object Locations(object userState, OnRequestCompleted completedHandler)
        {
            throw new NotImplementedException();
        }

        public virtual object Plugins(object userState, OnRequestCompleted completedHandler)
        {
            throw new NotImplementedException();
        }

        public virtual object Units(object userState, OnRequestCompleted completedHandler)
        {
            throw new NotImplementedException();
        }

        public virtual object CurrentUserProfile(object userState, OnRequestCompleted completedHandler)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// data is the profile body that the override sends to the server; CurrentUserProfile is
        /// the matching read.
        /// </summary>
        public virtual object SetCurrentUserProfile(string data, object userState, OnRequestCompleted completedHandler)
        {
            throw new NotImplementedException();
        }

        public virtual object Cultures(object userState, OnRequestCompleted completedHandler)
        {
            throw new NotImplementedException();
        }

        public virtual object ServerTime(object userState, OnRequestCompleted completedHandler)
        {
            throw new NotImplementedException();
        }

        public virtual object ServerTimeZone(object userState, OnRequestCompleted completedHandler)
        {
            throw new NotImplementedException();
        }

        public virtual object Users(object userState, OnRequestCompleted completedHandler)
        {
            throw new NotImplementedException();
        }

        public virtual object Applications(object userState, OnRequestCompleted completedHandler)
        {
            throw new NotImplementedException();
        }

        public virtual object LocationsEquipment(object userState, OnRequestCompleted completedHandler)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
