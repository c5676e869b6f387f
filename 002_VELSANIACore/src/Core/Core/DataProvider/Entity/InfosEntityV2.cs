/*
 * Maps each version 2 info query to a fixed relative path and sends it through BaseEntity. Reads
 * go through Request. The profile write goes through Upload with PUT to the same "userprofiles/me"
 * path that CurrentUserProfile reads. Names is not overridden and still throws
 * NotImplementedException.
 */
using Common.Data;
using VELSANIA.Core.DataProvider.Net;

namespace VELSANIA.Core.DataProvider.Entity
{
    public class InfosEntityV2 : InfosEntity
    {
        public InfosEntityV2()
        {
        }
      
        public override object Locations(object userState, OnRequestCompleted completedHandler)
        {
            return Request("locations", null, userState, completedHandler);
        }

        public override object Plugins(object userState, OnRequestCompleted completedHandler)
        {
            return Request("plugins", null, userState, completedHandler);
        }

        public override object Units(object userState, OnRequestCompleted completedHandler)
        {
            return Request("units", null, userState, completedHandler);
        }

        public override object CurrentUserProfile(object userState, OnRequestCompleted completedHandler)
        {
            return Request("userprofiles/me", null, userState, completedHandler);
        }

        /// <summary>
        /// data is passed unchanged as the upload body, and the response arrives through
        /// completedHandler like the reads.
        /// </summary>
        public override object SetCurrentUserProfile(string data, object userState, OnRequestCompleted completedHandler)
        {
            return Upload("PUT", "userprofiles/me", data, userState, completedHandler);
        }

        public override object Cultures(object userState, OnRequestCompleted completedHandler)
        {
            return Request("cultures", null, userState, completedHandler);
        }

        /// <summary>
        /// Passes false for isUriWithVersion, as ServerTimeZone does, while every other query here
        /// passes the default true.
        /// </summary>
        public override object ServerTime(object userState, OnRequestCompleted completedHandler)
        {
            return Request("info/time", null, userState, completedHandler, false);
        }

        public override object ServerTimeZone(object userState, OnRequestCompleted completedHandler)
        {
            return Request("info/timezone", null, userState, completedHandler, false);
        }

        public override object Users(object userState, OnRequestCompleted completedHandler)
        {
            return Request("masterdata/users", null, userState, completedHandler);
        }

        public override object Applications(object userState, OnRequestCompleted completedHandler)
        {
            return Request("applications", null, userState, completedHandler);
        }

        public override object LocationsEquipment(object userState, OnRequestCompleted completedHandler)
        {
            // The method name and the path differ: LocationsEquipment requests "locationinfos".
            return Request("locationinfos", null, userState, completedHandler);

        }
    }
}
