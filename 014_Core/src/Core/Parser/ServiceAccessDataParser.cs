/*
 * Chooses and defines the parser for service access responses. Instance builds a new parser on
 * each read, based on the Controllers plugin major version: 2 gives the v2 parser and any other
 * value throws NotSupportedException. Unlike ServiceAccessEntity it has no mock branch. The base
 * parse methods throw, so callers must go through Instance.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Plugins.ServiceAccess.Core.Model;
using Newtonsoft.Json.Linq;
using VELSANIA.Core.Plugins;

namespace VELSANIA.Plugins.ServiceAccess.Core.Parser
{
    /// <summary>
    /// Implementation of ServiceAccess data parser.
    /// </summary>
    public class ServiceAccessDataParser : BaseDataParser
    {
        #region Singleton

        public static ServiceAccessDataParser Instance
        {
            get
            {
                //Get Version of Controllers plugin and choose appropriate parser to instantiate
                VersionManager.VersionHolder version = CoreManager.Instance.VersionManager.GetServerPluginVersion(ServerPluginList.CONTROLLERS);

                // Only the major number matters, so 2.0 and 2.5 both yield the v2 parser.
                switch (version.Major)
                {
                    case 2:
                        return new ServiceAccessDataParserV2();
                }

                throw new NotSupportedException(string.Format("Unsupported version: {0}", version));
            }
        }

        #endregion
        
        public ServiceAccessDataParser()
        {
        }

        public virtual List<ControllersCacheTable> ParseControllers(WaHttpResponse response)
        {
            throw new NotSupportedException();
        }

        public virtual List<ApplicationsCacheTable> ParseApplications(WaHttpResponse response)
        {
            throw new NotSupportedException();
        }
    }
}
