/*
 * Builds the version 2 batches request: the "batches" path plus a location query, sent through
 * Request with no body.
 */
using VELSANIA.Core.DataProvider.Entity;

namespace VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity {

    public class BatchesEntityV2 : BatchesEntity {

        public override object Batches(string[] locations, object userState, OnRequestCompleted completedHandler) {
            string q = "?";
            string request = "batches";
            // The "," separator argument is passed to MakeQuery here; V1 omits it.
            request += QueryHelper.MakeQuery(ref q, "location", locations, ",");

            return Request(request, null, userState, completedHandler);
        }
    }
}
