/*
 * Produces mock application data for service access as JSON. Templates come from the static values
 * under the applications key of the plugin folder. A single built-in entry is used instead when
 * that data or its items token is missing. GetData wraps generated objects in an items array, and
 * GetIds yields the matching ids, because both number the templates from 1 in the same order.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core.DataProvider.Mock;
using Newtonsoft.Json.Linq;
using Common.Util;
using VELSANIA.Core.Helpers;

namespace VELSANIA.Plugins.ServiceAccess.Core
{
    /// <summary>
    /// Service Access Applications mock data provider.
    /// </summary>
    public class MockServiceAccessApplicationsDataProvider : BaseMockDataProvider
    {
        private const string FOLDER_NAME = "Plugins/ServiceAccess";
        private const string KEY = "applications";

        public MockServiceAccessApplicationsDataProvider()
        {
        }

        public string GetData()
        {
            List<JToken> applications = GetApplicationsData();

            JArray jItems = new JArray();

            // Ids are 1-based, so three templates give ids 1, 2 and 3.
            int id = 0;
            foreach (var jObj in applications)
            {
                id++;
                //Generate based on template
                JToken jItem = GenerateApplication(jObj, id);
                jItems.Add(jItem);
            }

            JObject jRoot = new JObject();
            jRoot.Add("items", jItems);

            return jRoot.ToString();
        }

        /// <summary>
        /// Reads the templates again rather than sharing state with GetData, so the ids match
        /// GetData only while the static data stays the same between the two calls.
        /// </summary>
        public List<string> GetIds()
        {
            List<JToken> applications = GetApplicationsData();

            List<string> ids = new List<string>();

            int id = 0;
            foreach (var jObj in applications)
            {
                id++;
                ids.Add(id.ToString());
            }

            return ids;
        }

        private List<JToken> GetApplicationsData()
        {
            MockDataJsonReader reader = new MockDataJsonReader();
            JToken token = reader.GetStaticValuesToken(FOLDER_NAME, KEY);
            if (token == null)
            {
                D.LogW("Failed to get static values token: " + KEY);
                return GetDefaultApplications();
            }

            // Only the items child is used, and its entries are copied into the returned list in
            // order.
            JToken jlocationsItems = token.SelectToken("items");

            if (jlocationsItems == null)
            {
                D.LogW("Failed to get static values items token");
                return GetDefaultApplications();
            }

            List<JToken> list = new List<JToken>();
            foreach (var jtokenItem in jlocationsItems)
            {
                list.Add(jtokenItem);
            }

            return list;
        }

        private List<JToken> GetDefaultApplications()
        {
            List<JToken> list = new List<JToken>();

            JObject jItem = new JObject();

            jItem.Add("name", "DOL 2400 Demo AlarmUnit");
            jItem.Add("type", "AlarmUnit");

            list.Add(jItem);

            return list;
        }

        /// <summary>
        /// Copies just name and type from the template, each defaulting to an empty string, and
        /// adds the given id as a string. On an exception it logs a warning and returns null.
        /// </summary>
        private JToken GenerateApplication(JToken jTemplate, int id)
        {
            try
            {
                JObject obj = new JObject();
                
                        obj.Add("id", id.ToString());
                        obj.Add("name", jTemplate.GetTokenString("name", "")); 
                        obj.Add("type", jTemplate.GetTokenString("type", ""));
                
                return obj;
            }
            catch (Exception ex)
            {
                D.LogW("Failed to generate application: " + ex);
            }

            return null;
        }
    }
}
