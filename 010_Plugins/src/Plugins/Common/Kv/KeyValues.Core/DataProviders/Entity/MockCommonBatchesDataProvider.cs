/*
 * Builds mock batch JSON from batch settings and translated names in mock data files, with two
 * batch records per location: one in the arrived state and one finished. GetData resolves the
 * location list first. It then reads the settings token with its arrive and finished sections, and
 * then the translation token. If any of these is missing, it sets ResultState to Error and returns
 * the error-load JSON instead of a partial result. The resolved location ids are stored in the
 * field, so later calls reuse them without a new lookup.
 */
using System;
using System.Linq;
using Common.Data;
using Common.Helper;
using Common.Util;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Mock;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Parser.V2;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity
{
    public class MockCommonBatchesDataProvider : BaseMockDataProvider
    {
        /// <summary>
        /// Location ids to emit batches for. Null means all locations without the farm, which are
        /// looked up on the first GetData call.
        /// </summary>
        private string[] mLocationIds;

        public MockCommonBatchesDataProvider(string[] locationIds)
        {
            mLocationIds = locationIds;
        }

        public string GetData()
        {
            if (mLocationIds == null)
            {
                // Takes the Guid of each location the helper returns and overwrites the field, so
                // the lookup happens only once per instance.
                var locationsDbHelper = new LocationDataHelper();
                var locationList = locationsDbHelper.GetFullLocationListWithoutFarm();
                mLocationIds = locationList.Select(i => i.Guid).ToArray();
            }

            var jsonReader = new MockDataJsonReader();
            var settingsToken = jsonReader.GetSettingsToken("Plugins/Common", "batches");
            if (settingsToken == null)
            {
                this.ResultState = ResultState.Error;
                D.LogW("Failed to get settings token: batches");
                // Each of the four lookup failures in this method returns this same error code, so
                // the code alone does not show which section was missing.
                return GetErrorLoadJson(12299);
            }

            var arriveTk = settingsToken.SelectToken("arrive");
            if (arriveTk == null)
            {
                this.ResultState = ResultState.Error;
                D.LogW("Failed to get arrive settings token: batches");
                return GetErrorLoadJson(12299);
            }

            // The individual fields are read without checks; only the section tokens themselves
            // are required.
            var arriveGenTime = arriveTk.GetTokenString("generationtime");
            var arriveStartTime = arriveTk.GetTokenString("starttime");
            var arriveDayNo = arriveTk.GetTokenInt("dayno");
            var arriveAnimalArrival = arriveTk.GetTokenString("animalarrival");

            var finishedTk = settingsToken.SelectToken("finished");
            if (finishedTk == null)
            {
                this.ResultState = ResultState.Error;
                D.LogW("Failed to get finished settigns token: batches");
                return GetErrorLoadJson(12299);
            }

            var finishedGenTime = finishedTk.GetTokenString("generationtime");
            var finishedStartTime = finishedTk.GetTokenString("starttime");
            var finishedDayNo = finishedTk.GetTokenInt("dayno");
            var finishedAnimalArrival = finishedTk.GetTokenString("animalarrival");
            var finishedTime = finishedTk.GetTokenString("finishedtime");

            var translationToken = jsonReader.GetTranslationToken("Plugins/Common", "batches");
            if (translationToken == null)
            {
                this.ResultState = ResultState.Error;
                D.LogW("Failed to get translations token: batches");
                return GetErrorLoadJson(12299);
            }

            var arriveName = translationToken.GetTokenString("arrivename");
            var finishedName = translationToken.GetTokenString("finishedname");

            var jsonArray = new JArray();
            // The id counter runs across all locations and advances after each record. With two
            // locations, the first gets ids "0" and "1" and the second gets "2" and "3".
            int id = 0;
            foreach (var locationId in mLocationIds)
            {
                var jsonObject = new JObject();
                jsonObject.Add(BatchesJsonV2.ID, id.ToString());
                jsonObject.Add(BatchesJsonV2.NAME, arriveName);
                jsonObject.Add(BatchesJsonV2.LOCATION, locationId);
                jsonObject.Add(BatchesJsonV2.GENERATION_TIME, arriveGenTime);
                jsonObject.Add(BatchesJsonV2.START_TIME, arriveStartTime);
                jsonObject.Add(BatchesJsonV2.STATE, "BatchAnimalsArrived");
                jsonObject.Add(BatchesJsonV2.DAY_NO, arriveDayNo);
                jsonObject.Add(BatchesJsonV2.ANIMAL_ARRIVAL, arriveAnimalArrival);
                jsonArray.Add(jsonObject);
                id++;

                // The finished record differs from the arrived one in its name, state and timing
                // values, and it also carries a finish time field.
                var jsonObject2 = new JObject();
                jsonObject2.Add(BatchesJsonV2.ID, id.ToString());
                jsonObject2.Add(BatchesJsonV2.NAME, finishedName);
                jsonObject2.Add(BatchesJsonV2.LOCATION, locationId);
                jsonObject2.Add(BatchesJsonV2.GENERATION_TIME, finishedGenTime);
                jsonObject2.Add(BatchesJsonV2.START_TIME, finishedStartTime);
                jsonObject2.Add(BatchesJsonV2.STATE, "BatchFinished");
                jsonObject2.Add(BatchesJsonV2.DAY_NO, finishedDayNo);
                jsonObject2.Add(BatchesJsonV2.ANIMAL_ARRIVAL, finishedAnimalArrival);
                jsonObject2.Add(BatchesJsonV2.FINISH_TIME, finishedTime);
                jsonArray.Add(jsonObject2);
                id++;
            }

            // The array is wrapped under the batch root key and returned as indented JSON text,
            // because JObject.ToString formats with indentation.
            var rootObj = new JObject();
            rootObj.Add(BatchesJsonV2.ROOT, jsonArray);
            return rootObj.ToString();
        }
    }
}
