/*
 * Picks a history parser from the major version of the LOCATION_KV server plugin. The base class
 * defines the two parsing entry points, one for key values and one for history, and each throws
 * unless a versioned subclass overrides it.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Plugins;
using VELSANIA.Plugins.History.Core.Model;

namespace VELSANIA.Plugins.History.Core.Parser
{
    public abstract class HistoryDataParser : BaseDataParser
    {
        /// <summary>
        /// Builds a new parser on every access and does not cache it. Major version 1 gives V1 and
        /// major version 2 gives V2, so version 2.3 maps to V2.
        /// </summary>
        public static HistoryDataParser Instance
        {
            get
            {
                var version = CoreManager.Instance.VersionManager.GetServerPluginVersion(
                                                ServerPluginList.LOCATION_KV);

                switch (version.Major)
                {
                    case 1:
                        {
                            return new HistoryDataParserV1();
                        }
                    case 2:
                        {
                            return new HistoryDataParserV2();
                        }
                }

                // Reached for any other major version, such as 0 or 3.
                throw new NotSupportedException(string.Format("Unsupported version: {0}", version));
            }
        }

        public HistoryDataParser()
            :base()
        {
        }

        /// <summary>
        /// Subclasses override this. Calling the base version throws NotSupportedException.
        /// </summary>
        public virtual List<HistoryKeyValuesCacheTable> ParseKeyValues(WaHttpResponse response)
        {
            throw new NotSupportedException();
        }

        public virtual List<HistoryCacheTable> ParseHistory(WaHttpResponse response)
        {
            throw new NotSupportedException();
        }
    }
}
