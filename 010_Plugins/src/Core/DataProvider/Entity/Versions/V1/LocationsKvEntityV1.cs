/*
 * Builds version 1 location key-value read requests. Each method starts from a path, appends query
 * parameters with MakeQuery and sends the result through Request with a null body. The set and
 * registration calls are not overridden here, so they throw NotSupportedException.
 */
using System;
using Common.Helper;
using VELSANIA.Core.DataProvider.Entity;

namespace VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity {

    public class LocationsKvEntityV1 : LocationsKvEntity {

        public override object KeyInfos(string[] categories, string[] names, object userState,
                OnRequestCompleted completedHandler) {
            // The same q is passed by reference to every MakeQuery call in a method, so any change
            // the helper makes carries over to the next parameter.
            string q = "?";
            string request = "keyinfos";
            request += QueryHelper.MakeQuery(ref q, "category", categories);
            request += QueryHelper.MakeQuery(ref q, "name", names);

            return Request(request, null, userState, completedHandler);
        }

        public override object GetKeyvalues(object userState, OnRequestCompleted completedHandler) {
            return Request("keyvalues", null, userState, completedHandler);
        }

        /// <summary>
        /// Parameters are appended in the order category, name, location.
        /// </summary>
        public override object GetKeyvalues(string[] categories, string[] names, string[] locations,
                object userState, OnRequestCompleted completedHandler) {
            string q = "?";
            string request = "keyvalues";
            request += QueryHelper.MakeQuery(ref q, "category", categories);
            request += QueryHelper.MakeQuery(ref q, "name", names);
            request += QueryHelper.MakeQuery(ref q, "location", locations);

            return Request(request, null, userState, completedHandler);
        }

        /// <summary>
        /// guid is not used in version 1. History is asked for on the plain "keyvalues" path,
        /// filtered by category, name and location plus the history parameters.
        /// </summary>
        public override object GetKeyValueHistory(string guid, string category, string name, string location,
                DateTime start, DateTime end, int samples, object userState, OnRequestCompleted completedHandler) {
            string q = "?";
            string request = "keyvalues";
            request += QueryHelper.MakeQuery(ref q, "category", category);
            request += QueryHelper.MakeQuery(ref q, "name", name);
            request += QueryHelper.MakeQuery(ref q, "location", location);
            // Both times are formatted with ParseToWebAccessFormat and added without Uri escaping;
            // the V2 class escapes them.
            request += QueryHelper.MakeQuery(ref q, "historystart", DateTimeHelper.ParseToWebAccessFormat(start));
            request += QueryHelper.MakeQuery(ref q, "historyend", DateTimeHelper.ParseToWebAccessFormat(end));
            // The sample count goes out as historysamples; for example, 100 becomes "100".
            request += QueryHelper.MakeQuery(ref q, "historysamples", samples.ToString());

            return Request(request, null, userState, completedHandler);
        }

        public override object GetCameras(string[] locations, object userState, OnRequestCompleted completedHandler) {
            string q = "?";
            string request = "cameras";
            request += QueryHelper.MakeQuery(ref q, "location", locations);

            return Request(request, null, userState, completedHandler);
        }
    }

}
