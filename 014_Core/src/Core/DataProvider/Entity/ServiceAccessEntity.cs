/*
 * Defines the base for service access requests: a factory property picks a concrete entity, and
 * the virtual request methods each take a user state and a completion handler and return an
 * object. The base versions all throw NotSupportedException, so callers must get an instance
 * through Instance, whose subclasses override what they support.
 */
using System;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core;
using VELSANIA.Core.Plugins;

namespace VELSANIA.Plugins.ServiceAccess.Core.DataProvider.Entity
{
    /// <summary>
    /// Implementation of Service Access entity.
    /// </summary>
    public abstract class ServiceAccessEntity : BaseEntity
    {
        /// <summary>
        /// Builds a new entity on every read. The version is read first but used only outside mock
        /// mode; on a mock machine the mock entity is returned whatever the version.
        /// </summary>
        public static ServiceAccessEntity Instance
        {
            get
            {
                //Get Version of Controllers plugin and choose appropriate entity to instantiate
                VersionManager.VersionHolder version = CoreManager.Instance.VersionManager.GetServerPluginVersion(ServerPluginList.CONTROLLERS);

                if (!CoreManager.Instance.Machine.IsMock)
                {
                    switch (version.Major)
                    {
                        case 2:
                            return new ServiceAccessEntity_v2();
                    }
                }
                else
                {
                    return new MockServiceAccessEntity();
                }

                // Reached on a real machine whose Controllers plugin major version is not 2, for
                // example 1 or 3.
                throw new NotSupportedException(string.Format("Unsupported version: {0}", version));
            }
        }

        public ServiceAccessEntity()
        {
        }

        public virtual Object GetControllers(Object userState, OnRequestCompleted completedHandler)
        {
            throw new NotSupportedException();
        }

        public virtual Object GetApplications(Object userState, OnRequestCompleted completedHandler)
        {
            throw new NotSupportedException();
        }

        public virtual Object GetRemoteScren(String controllerId, Int32 width, Int32 height, Object userState, OnRequestCompleted completedHandler)
        {
            throw new NotSupportedException();
        }

        public virtual Object ActivateServiceAccess(String controllerId, Boolean activate, Object userState, OnRequestCompleted completedHandler)
        {
            throw new NotSupportedException();
        }

        public virtual Object TouchScreen(String controllerId, Int32 x, Int32 y, Int32 width, Int32 height, Object userState, OnRequestCompleted completedHandler)
        {
            throw new NotSupportedException();
        }
    }
}
