/*
 * Defines the common surface for parsing the main session responses into model objects: locations,
 * plugins, units, errors, user profile, time zone, cultures, user type, applications and
 * equipment. Instance picks a concrete parser from the API major version, and every method here
 * throws NotImplementedException until a subclass overrides it. MainDataParserV1 overrides only
 * ParseLocations and ParseName, and MainDataParserV2 overrides all the others but ParseName, so
 * callers must use only the methods the selected version supplies.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Main.Session.Model;
using Newtonsoft.Json.Linq;
using VELSANIA.Core.Error;

namespace VELSANIA.Core.Main.Session.Parser
{
    public abstract class MainDataParser : BaseDataParser
    {
        /// <summary>
        /// A new parser is created on each access. Major versions 1 and 2 are supported, and any
        /// other throws NotSupportedException naming the version.
        /// </summary>
        public static MainDataParser Instance {
            get {
                switch (CoreManager.Instance.VersionManager.APIVersion.Major) {
                    case 1:
                        return new MainDataParserV1 ();
                    case 2:
                        return new MainDataParserV2 ();
                    default:
                        throw new NotSupportedException ("Unsupported version: " + CoreManager.Instance.VersionManager.APIVersion.Major);
                }
            }
        }

        public MainDataParser()
        {
        }

        #region ParseLocations
        public virtual List<LocationsCacheTable> ParseLocations(WaHttpResponse response)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region ParseName
        /// <summary>
        /// Returns a single string taken from the response; in V1 that is the raw body text.
        /// </summary>
        public virtual string ParseName(WaHttpResponse response)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region ParseServerSupportedPlugins
        public virtual List<ServerSupportedPluginsTable> ParseServerSupportedPlugins (WaHttpResponse response)
        {
            throw new NotImplementedException ();
        }

        #endregion

        #region ParseUnits
        public virtual List<UnitsTable> ParseUnits (WaHttpResponse response)
        {
            throw new NotImplementedException ();
        }

        #endregion

        #region ParseError
        /// <summary>
        /// Overrides build the error description from the response body. In V2 a body with no
        /// recognised error section still returns an ErrorData object rather than null.
        /// </summary>
        public virtual ErrorData ParseError (WaHttpResponse response)
        {
            throw new NotImplementedException ();
        }

        #endregion

        #region ParseCurrentUserProfile
        public virtual UserProfileData ParseCurrentUserProfile (WaHttpResponse response)
        {
            throw new NotImplementedException ();
        }
        #endregion

        #region ParseToUserProfile
        /// <summary>
        /// Unlike the other members, this works in the opposite direction: it turns profile data
        /// into a JSON string for sending instead of reading a response.
        /// </summary>
        public virtual string ParseToUserProfile(UserProfileData data)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region ParseToServerTimeZone
        public virtual Dictionary<string, string> ParseToServerTimeZone (WaHttpResponse response)
        {
            throw new NotImplementedException ();
        }

        #endregion

        #region ParseCultures
        public virtual List<CulturesTable> ParseCultures(WaHttpResponse response)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region ParseUserType
        public virtual string ParseUserType(WaHttpResponse response)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region ParseApplications
        public virtual List<ApplicationsTable> ParseApplications(WaHttpResponse response)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region ParseLocationsEquipment
        public virtual List<LocationsEquipmentTable> ParseLocationsEquipment(WaHttpResponse response)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
