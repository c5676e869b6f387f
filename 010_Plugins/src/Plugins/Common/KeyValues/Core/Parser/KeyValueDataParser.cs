/*
 * Base class for the key-value parsers. Each read of Instance asks the server for the version of
 * the location key-value plugin and returns a new parser for that version. Every parse method here
 * throws NotSupportedException, so a version parser supports only the methods it overrides.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Plugins;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Parser.V2;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Parser
{
    public abstract class KeyValueDataParser : BaseDataParser
    {
        public static KeyValueDataParser Instance
        {
            get
            {
                // Read on every access, with no caching, so a version change on the server picks a
                // different parser on the next call.
                var version = CoreManager.Instance.VersionManager.GetServerPluginVersion(ServerPluginList.LOCATION_KV);

                // Only the major version counts: 1 gives V1 and 2 gives V2, whatever the minor
                // number.
                switch (version.Major)
                {
                    case 1:
                        return new KeyValueDataParserV1();

                    case 2:
                        return new KeyValueDataParserV2();

                    default:
                        // Any other major version, such as 3, throws here rather than returning
                        // null.
                        throw new NotSupportedException(String.Format("Unsupported version: {0}", version));
                }
            }
        }

        public KeyValueDataParser()
            : base()
        { }

        /// <summary>
        /// V1 overrides only this method, so calling any of the other three on a V1 parser throws.
        /// </summary>
        public virtual List<KeyInfosCacheTable> ParseKeyInfos(WaHttpResponse response, out bool hasAdvancedKeyInfo)
        {
            throw new NotSupportedException();
        }

        public virtual string ParseKeyValuesActual(KeyValuesActualData keyValuesActualData)
        {
            throw new NotSupportedException();
        }

        public virtual List<RegistrationsCacheTable> ParseKeyValueRegistrations(WaHttpResponse response, string keyValueId, out RegistrationSettingsCacheTable settings, out List<RegistrationsActionsCacheTable> actions, out List<RegistrationsInfoCacheTable> infos)
        {
            throw new NotSupportedException();
        }

        public virtual string ParseKeyValueRegistrations(RegistrationsCacheTable registration)
        {
            throw new NotSupportedException();
        }
    }

}
