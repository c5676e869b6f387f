/*
 * Parses v2 JSON responses into cache rows. Both methods read the items array and skip null
 * entries, and they fill a string field with an empty string when its key is absent.
 * ParseControllers also builds each controller's application and location child rows, numbering
 * them by array position so ControllersView can pair the two lists by Index.
 */
using System;
using System.Collections.Generic;
using Common.Util;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Helpers;
using VELSANIA.Plugins.ServiceAccess.Core.Model;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Plugins.ServiceAccess.Core.Parser
{
    /// <summary>
    /// Implementation of ServiceAccess v2 data parser.
    /// </summary>
    public class ServiceAccessDataParserV2 : ServiceAccessDataParser
    {
        public ServiceAccessDataParserV2()
        {
        }
        
        public override List<ControllersCacheTable> ParseControllers(WaHttpResponse response)
        {
            List<ControllersCacheTable> list = new List<ControllersCacheTable>();
            JToken jToken = response.ParseAsJsToken();
            JToken jItems = jToken.SelectToken("items") as JArray;

            foreach (var jItem in jItems)
            {
                if (jItem == null)
                    continue;

                ControllersCacheTable item = new ControllersCacheTable();

                item.Id = jItem.GetTokenString("id", "");
                item.Name = jItem.GetTokenString("name", "");
                item.MacAddress = jItem.GetTokenString("macaddress", "");
                
                // The serviceaccess object being present is enough to mark the controller as
                // enabled; the web-based flag is read from its nextgenserviceaccess value. Without
                // that object both flags keep their default of false.
                if (jItem.SelectToken("serviceaccess") != null)
                {
                    item.ServiceAccess = true;
                    
                    Boolean isServiceAccessWebBased = jItem.SelectToken("serviceaccess").Value<Boolean>("nextgenserviceaccess");
                    item.IsServiceAccessWebBased = isServiceAccessWebBased;
                }

                // Both lists are created even when the JSON has no applications or locations, so
                // consumers get empty lists rather than null.
                item.Applications = new List<ControllerApplicationCacheTable>();
                item.Locations = new List<ControllerLocationCacheTable>();

                int count = 0;
                JArray jApplications = jItem.SelectToken("applications") as JArray;
                if (jApplications != null)
                {
                    foreach (var jApp in jApplications)
                    {
                        // Each child row repeats the controller id and leaves Key unset for the
                        // table's auto-increment. With applications ["a","b"] the rows get Index 0
                        // and Index 1.
                        item.Applications.Add(new ControllerApplicationCacheTable() { Id = item.Id, Index = count, Application = jApp.ToString() });
                        count++;
                    }
                }

                // Resets the counter so location indexes also start at 0 and line up with the
                // application indexes: location 0 pairs with application 0.
                count = 0;
                JArray jLocations = jItem.SelectToken("locations") as JArray;
                if (jLocations != null)
                {
                    foreach (var jLoc in jLocations)
                    {
                        item.Locations.Add(new ControllerLocationCacheTable() { Id = item.Id, Index = count, Location = jLoc.ToString() });
                        count++;
                    }
                }
                list.Add(item);
            }

            return list;
        }

        public override List<ApplicationsCacheTable> ParseApplications(WaHttpResponse response)
        {
            List<ApplicationsCacheTable> list = new List<ApplicationsCacheTable>();
            JToken jToken = response.ParseAsJsToken();
            JToken jItems = jToken.SelectToken("items") as JArray;

            foreach (var jItem in jItems)
            {
                if (jItem == null)
                    continue;

                ApplicationsCacheTable item = new ApplicationsCacheTable();

                item.Id = jItem.GetTokenString("id", "");
                item.Name = jItem.GetTokenString("name", "");
                item.Type = jItem.GetTokenString("type", "");
                
                list.Add(item);
            }

            return list;
        }
    }
}
