/*
 * Picks at runtime which batches data source serves requests, and declares the one call every
 * variant implements. Instance reads the server's batch plugin version and returns a mock when the
 * machine is a mock. Otherwise it maps major version 1 or 2 to its class. Every access builds a
 * new object.
 */
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Plugins;
using static VELSANIA.Core.VersionManager;
using System;

namespace VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity {

    public abstract class BatchesEntity : BaseEntity {

        public static BatchesEntity Instance {
            get {
                VersionHolder serverVersion = CoreManager.Instance.VersionManager.GetServerPluginVersion(
                    ServerPluginList.BATCH);

                if (CoreManager.Instance.Machine.IsMock) {
                    return new MockBatchesEntity();
                }

                // Only Major is compared, so any minor release of 1 or 2 is accepted; any other
                // major falls through to the throw.
                switch (serverVersion.Major) {
                    case 1:
                        return new BatchesEntityV1();
                    case 2:
                        return new BatchesEntityV2();
                }

                throw new NotSupportedException(String.Format("Unsupported version: {0}", serverVersion));
            }
        }

        public abstract object Batches(string[] locations, object userState, OnRequestCompleted completedHandler);
    }

}
