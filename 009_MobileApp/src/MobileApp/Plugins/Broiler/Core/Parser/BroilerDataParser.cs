/*
 * Selects the key-value parser that matches the server's location key-values plugin version and
 * defines the parsing entry points. Instance builds a new V1 or V2 parser on each access from the
 * plugin's major version. The non-generic ParseKeyValues passes the call to the generic overload,
 * which each version overrides.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core;
using VELSANIA.Core.Plugins;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Plugins.Broiler.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Broiler.Core.Parser
{
    public abstract class BroilerDataParser : BaseDataParser
    {
        /// <summary>
        /// This hides the base class Instance, and a major version other than 1 or 2, for example
        /// 3, throws NotSupportedException.
        /// </summary>
        public new static BroilerDataParser Instance
        {
            get
            {
                var version = CoreManager.Instance.VersionManager.GetServerPluginVersion(ServerPluginList.LOCATION_KV);

                switch (version.Major)
                {
                    case 1:
                        return new BroilerDataParserV1();
                    case 2:
                        return new BroilerDataParserV2();
                    default:
                        throw new NotSupportedException(string.Format("Unsupported version: {0}", version));
                }
            }
        }
        public BroilerDataParser()
        {
        }
        
        public List<BroilerKeyValuesCacheTable> ParseKeyValues(WaHttpResponse response)
        {
            return ParseKeyValues<BroilerKeyValuesCacheTable>(response);
        }

        /// <summary>
        /// The base implementation only throws, so each concrete parser must override this
        /// overload.
        /// </summary>
        public virtual List<T> ParseKeyValues<T>(WaHttpResponse response) where T : IKeyValues, IRegistrationKv, new()
        {
            throw new NotSupportedException();
        }
    }
}
