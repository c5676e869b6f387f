/*
 * Chooses and defines the location key-value data source. Instance returns a mock on a mock
 * machine; otherwise it picks the V1 or V2 class from the server plugin's major version and throws
 * for any other. Each request method here is virtual and by default throws NotSupportedException.
 * A subclass supports only the calls it overrides. Callers get back whatever the base Request or
 * Upload returns, and the result arrives through completedHandler with userState.
 */
using System;
using Common.Helper;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Plugins;
using static VELSANIA.Core.VersionManager;

namespace VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity {

    public abstract class LocationsKvEntity : BaseEntity {

        public static LocationsKvEntity Instance {
            get {
                VersionHolder serverVersion = CoreManager.Instance.VersionManager.GetServerPluginVersion(
                    ServerPluginList.LOCATION_KV);

                // The mock check comes after the version lookup, so the lookup still runs in mock
                // mode, but its result is then ignored.
                if (CoreManager.Instance.Machine.IsMock) {
                    return new MockLocationsKvEntity();
                }

                switch (serverVersion.Major) {
                    case 1:
                        return new LocationsKvEntityV1();
                    case 2:
                        return new LocationsKvEntityV2();
                }

                throw new NotSupportedException(String.Format("Unsupported version: {0}", serverVersion));
            }
        }

        /// <summary>
        /// Failing by default makes an unsupported call fail when it is called, not when the object
        /// is built. The V1 class overrides only the read calls, so the set and registration calls
        /// below throw on a version 1 server.
        /// </summary>
        public virtual object KeyInfos(string[] categories, string[] names, object userState,
            OnRequestCompleted completedHandler) {
            throw new NotSupportedException();
        }

        public virtual object GetKeyvalues(object userState, OnRequestCompleted completedHandler)  {
            throw new NotSupportedException();
        }

        public virtual object GetKeyvalues(string[] categories, string[] names, string[] locations, object userState,
            OnRequestCompleted completedHandler) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// guid and the other filters are all passed in, but each version decides which of them
        /// reach the request; V1 drops guid and V2 drops category and name.
        /// </summary>
        public virtual object GetKeyValueHistory(string guid, string category, string name, string location,
            DateTime start, DateTime end, int samples, object userState, OnRequestCompleted completedHandler) {
            throw new NotSupportedException();
        }

        public virtual object GetCameras(string[] locations, object userState, OnRequestCompleted completedHandler) {
            throw new NotSupportedException();
        }

        public virtual object SetKeyValueActual(string id, string data, object userState,
            OnRequestCompleted completedHandler) {
            throw new NotSupportedException();
        }

        public virtual object GetKeyValueRegistrations(string id, object userState, OnRequestCompleted completedHandler) {
            throw new NotSupportedException();
        }

        public virtual object SetKeyValueRegistration(string id, string data, object userState,
            OnRequestCompleted completedHandler) {
            throw new NotSupportedException();
        }

        public virtual object DeleteKeyValueRegistration(string id, string data, object userState,
            OnRequestCompleted completedHandler) {
            throw new NotSupportedException();
        }
    }
}
