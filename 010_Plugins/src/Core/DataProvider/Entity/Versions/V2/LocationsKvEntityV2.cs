/*
 * Builds version 2 location key-value requests, reads as well as writes. The reads use
 * "keyvalues/locations" paths and pass "," as the MakeQuery separator for array filters. The
 * writes put the key-value id in the path and send data through Upload with an explicit HTTP
 * method.
 */
using System;
using Common.Helper;
using VELSANIA.Core.DataProvider.Entity;

namespace VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity {

    public class LocationsKvEntityV2 : LocationsKvEntity {

        public override object KeyInfos(string[] categories, string[] names, object userState,
                OnRequestCompleted completedHandler) {
            string q = "?";
            // Unlike V1, this asks the "keyinfos/locations" path.
            string request = "keyinfos/locations";
            string[] hasvalue = new string[] { "true" };
            // hasvalue=true is always added first, so category and name always follow it.
            request += QueryHelper.MakeQuery(ref q, "hasvalue", hasvalue, ",");
            request += QueryHelper.MakeQuery(ref q, "category", categories, ",");
            request += QueryHelper.MakeQuery(ref q, "name", names, ",");

            return Request(request, null, userState, completedHandler);
        }

        public override object GetKeyvalues(object userState, OnRequestCompleted completedHandler)  {
            return Request("keyvalues/locations", null, userState, completedHandler);
        }

        public override object GetKeyvalues(string[] categories, string[] names, string[] locations,
                object userState, OnRequestCompleted completedHandler) {
            string q = "?";
            string request = "keyvalues/locations";
            request += QueryHelper.MakeQuery(ref q, "category", categories, ",");
            request += QueryHelper.MakeQuery(ref q, "name", names, ",");
            request += QueryHelper.MakeQuery(ref q, "location", locations, ",");

            return Request(request, null, userState, completedHandler);
        }

        /// <summary>
        /// Only guid, location, the two times and samples reach the request; category and name are
        /// dropped.
        /// </summary>
        public override object GetKeyValueHistory(string guid, string category, string name, string location,
                DateTime start, DateTime end, int samples, object userState, OnRequestCompleted completedHandler) {
            string q = "?";
            // guid becomes a path segment: for example, "abc" gives
            // "keyvalues/locations/abc/history". A null guid formats as an empty string, which
            // gives "keyvalues/locations//history".
            string request = String.Format("keyvalues/locations/{0}/history", guid);
            // The location is sent under the name relatedto.
            request += QueryHelper.MakeQuery(ref q, "relatedto", location);
            // Unlike V1, each formatted time is passed through Uri.EscapeDataString before
            // MakeQuery receives it.
            request += QueryHelper.MakeQuery(ref q, "start", Uri.EscapeDataString(DateTimeHelper.ParseToWebAccessFormat(start)));
            request += QueryHelper.MakeQuery(ref q, "end", Uri.EscapeDataString(DateTimeHelper.ParseToWebAccessFormat(end)));
            // The sample count is sent as max, not historysamples as in V1.
            request += QueryHelper.MakeQuery(ref q, "max", samples.ToString());

            return Request(request, null, userState, completedHandler);
        }

        public override object GetCameras(string[] locations, object userState, OnRequestCompleted completedHandler) {
            string q = "?";
            string request = "cameras";
            request += QueryHelper.MakeQuery(ref q, "location", locations, ",");

            return Request(request, null, userState, completedHandler);
        }

        /// <summary>
        /// Writes the actual value: data is sent to ".../actual" with PUT through Upload.
        /// </summary>
        public override object SetKeyValueActual(string id, string data, object userState,
                OnRequestCompleted completedHandler) {
            string url = String.Format("keyvalues/locations/{0}/actual", id);
            return Upload("PUT", url, data, userState, completedHandler);
        }

        /// <summary>
        /// Reads the registrations through Request with no body.
        /// </summary>
        public override object GetKeyValueRegistrations(string id, object userState,
                OnRequestCompleted completedHandler) {
            string url = String.Format("keyvalues/locations/{0}/registrations", id);
            return Request(url, null, userState, completedHandler);
        }

        /// <summary>
        /// Uses the same ".../registrations" URL as the read and the delete; only the method, here
        /// POST, tells them apart.
        /// </summary>
        public override object SetKeyValueRegistration(string id, string data, object userState,
                OnRequestCompleted completedHandler) {
            string url = String.Format("keyvalues/locations/{0}/registrations", id);
            return Upload("POST", url, data, userState, completedHandler);
        }

        /// <summary>
        /// The delete also sends data as the body of a DELETE to the registrations URL.
        /// </summary>
        public override object DeleteKeyValueRegistration(string id, string data, object userState,
                OnRequestCompleted completedHandler) {
            string url = String.Format("keyvalues/locations/{0}/registrations", id);
            return Upload("DELETE", url, data, userState, completedHandler);
        }
    }
}
