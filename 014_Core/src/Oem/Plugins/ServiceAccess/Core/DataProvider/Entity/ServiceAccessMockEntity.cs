/*
 * Stands in for the service access entity without any network calls. It builds a controllers JSON
 * document from static mock values, or from one built-in controller when those values are missing.
 * Each controller is tied to every mock application id and to one location. The controllers,
 * applications and image mock data are handed to RequestMock together with each provider's result
 * state and status code, so callers get the same callback path as a real request.
 */
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.DataProvider.Mock;
using VELSANIA.Core.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Util;

namespace VELSANIA.Plugins.ServiceAccess.Core.DataProvider.Entity
{
    public class MockServiceAccessControllersDataProvider : BaseMockDataProvider
    {
        public MockServiceAccessControllersDataProvider()
            : base()
        {
        }

        /// <summary>
        /// Asset folder and key under which MockDataJsonReader looks up the static controllers
        /// data.
        /// </summary>
        private const string ImageAssetPath = "Plugins/ServiceAccess";
        private const string ControllersKey = "controllers";

        public string GetData()
        {
            // Needs at least one location, because First throws on an empty list. The first
            // location's Guid becomes the default location for any template that has no "location"
            // field.
            string locationId = new LocationDataHelper().GetFullLocationListWithoutFarm().First().Guid;
            MockServiceAccessApplicationsDataProvider appDp = new MockServiceAccessApplicationsDataProvider();
            // Every generated controller lists all of these application ids.
            List<string> appIds = appDp.GetIds();

            List<JToken> controllersData = GetControllersData();
            JArray controllers = new JArray();
            Guid controllerId = Guid.Empty;
            foreach (JToken jController in controllersData)
            {
                // A fresh Guid per controller, so controller ids differ on every call to GetData.
                controllerId = Guid.NewGuid();
                // GenerateController returns null when building a controller throws, and that null
                // is added as-is.
                JToken jCont = GenerateController(jController, controllerId, locationId, appIds);
                controllers.Add(jCont);
            }

            JObject rootObject = new JObject();
            rootObject.Add("items", controllers);
            // Output has the shape {"items":[...]}, which is the same wrapper GetControllersData
            // reads back from the static values.
            return rootObject.ToString();
        }

        private List<JToken> GetControllersData()
        {
            MockDataJsonReader reader = new MockDataJsonReader();
            JToken staticValues = reader.GetStaticValuesToken(ImageAssetPath, ControllersKey);
            // A missing static token does not fail the request; it falls back to one default
            // controller.
            if (staticValues == null)
            {
                D.LogW("Failed to get static values token: {0}", ControllersKey);
                return GetDefaultControllers();
            }

            // The "items" array of the static values holds one template per controller.
            JToken controllers = staticValues.SelectToken("items");
            if (controllers == null)
            {
                D.LogW("Failed to get static values items token");
                return GetDefaultControllers();
            }

            List<JToken> jControllers = new List<JToken>();
            // Copies each child token, so the result has one template per entry in items. An empty
            // items array gives an empty list.
            foreach (JToken jItem in controllers)
            {
                jControllers.Add(jItem);
            }
            return jControllers;
        }

        /// <summary>
        /// Fallback template: a single controller carrying only a name, which gets the default
        /// location.
        /// </summary>
        private List<JToken> GetDefaultControllers()
        {
            List<JToken> controllers = new List<JToken>();

            JObject controller = new JObject();
            controller.AddStringValue("name", "DOL 2400");
            controllers.Add(controller);

            return controllers;
        }

        private JToken GenerateController(JToken jTemplate, Guid id, string locationId, List<string> applicationIds)
        {
            try
            {
                // A template without a name yields an empty name. A template's "location"
                // overrides the default passed in.
                string name = jTemplate.GetTokenString("name", "");
                locationId = jTemplate.GetTokenString("location", locationId);

                JObject controller = new JObject();
                controller.Add("id", id.ToString());
                controller.Add("name", name);

                // serviceaccess is always written as an empty object.
                JObject serviceaccess = new JObject();
                controller.Add("serviceaccess", serviceaccess);

                JArray apps = new JArray();
                JArray locations = new JArray();
                // apps and locations are kept the same length, so entry i of each belongs
                // together. For example, ids [a,b,c] give apps [a,b,c] and locations [L,L,L]. With
                // no application ids, both arrays are empty.
                foreach (string appId in applicationIds)
                {
                    apps.Add(appId);
                    locations.Add(locationId);
                }
                controller.Add("applications", apps);
                controller.Add("locations", locations);

                return controller;
            }
            catch (Exception e)
            {
                D.LogW("Failed to generate controller: {0}", e);
            }
            // Reached only after an exception, and the caller receives null.
            return null;
        }
    }


    /// <summary>
    /// Overrides only controllers, applications and the screen image. Activation and touch calls
    /// fall through to the ServiceAccessEntity base.
    /// </summary>
    public class MockServiceAccessEntity : ServiceAccessEntity
    {
        public MockServiceAccessEntity()
            : base()
        {
        }

        public override object GetControllers(object userState, OnRequestCompleted completedHandler)
        {
            // A new provider on each call, so every request regenerates the controllers with new
            // ids.
            MockServiceAccessControllersDataProvider dataProvider = new MockServiceAccessControllersDataProvider();
            return RequestMock(dataProvider.GetData(), dataProvider.ResultState, dataProvider.StatusCode, userState, completedHandler);
        }

        public override object GetApplications(object userState, OnRequestCompleted completedHandler)
        {
            MockServiceAccessApplicationsDataProvider dataProvider = new MockServiceAccessApplicationsDataProvider();
            return RequestMock(dataProvider.GetData(), dataProvider.ResultState, dataProvider.StatusCode, userState, completedHandler);
        }

        public override object GetRemoteScren(string controllerId, int width, int height, object userState, OnRequestCompleted completedHandler)
        {
            // controllerId, width and height are ignored, so every request gets the same mock
            // image.
            MockServiceAccessImageDataProvider dataProvider = new MockServiceAccessImageDataProvider();
            return RequestMock(dataProvider.GetData(), dataProvider.ResultState, dataProvider.StatusCode, userState, completedHandler);
        }
    }


}
