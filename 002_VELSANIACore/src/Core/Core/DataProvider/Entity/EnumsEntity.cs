/*
 * Defines the enumeration queries and a factory that picks the implementation on each call.
 * Instance builds a new object on every access: MockEnumsEntity in mock mode, or EnumsEntityV2
 * when the API major version is 2. The base GetAll and GetSingle throw NotImplementedException, so
 * subclasses must override them.
 */
using System;
using VELSANIA.Core.DataProvider.Mock;
using VELSANIA.Core.DataProvider.Net;

namespace VELSANIA.Core.DataProvider.Entity
{
    public abstract class EnumsEntity : BaseEntity
    {
        public static EnumsEntity Instance
        {
            get
            {
                if (!CoreManager.Instance.Machine.IsMock)
                {
                    switch (CoreManager.Instance.VersionManager.APIVersion.Major)
                    {
                        case 2: return new EnumsEntityV2();
                    }
                }
                else
                {
                    return new MockEnumsEntity();
                }

                // Reached only outside mock mode with a major version other than 2; major 1, for
                // example, throws with "Unsupported version: 1".
                throw new NotSupportedException("Unsupported version: " + CoreManager.Instance.VersionManager.APIVersion.Major);
            }
        }

        public EnumsEntity()
        {
        }

        #region Data Provider Usages
        public virtual object GetAll(string culture, object userState, OnRequestCompleted completedHandler)
        {
            throw new NotImplementedException();
        }

        public virtual object GetSingle(string culture, string typedescriptor, bool isCustomEnum, object userState, OnRequestCompleted completedHandler)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
