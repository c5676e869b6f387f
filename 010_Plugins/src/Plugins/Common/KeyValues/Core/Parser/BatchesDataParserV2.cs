/*
 * Turns a batches response into BatchesCacheTable rows, one per element of the array under the
 * ROOT key, in array order. Each row keeps only the last '/' segment of the location. Empty finish
 * or animal-arrival times become DateTime.MinValue. Only a NullReferenceException is caught: it is
 * logged, and the rows parsed so far are returned. Other parse errors reach the caller.
 */
using System;
using System.Collections.Generic;
using Common.Helper;
using Common.Util;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Helpers;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Parser.V2;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Parser
{
    public class BatchesDataParserV2 : BatchesDataParser
    {
        public BatchesDataParserV2()
            : base()
        {
        }

        public override List<BatchesCacheTable> ParseBatches(WaHttpResponse response)
        {
            List<BatchesCacheTable> batches = new List<BatchesCacheTable>();
            try
            {
                JToken jRoot = response.ParseAsJsToken();
                // The result is null when ROOT is missing or not an array. The foreach then throws
                // NullReferenceException, which the catch turns into an empty list.
                JArray jItem = jRoot.SelectToken(BatchesJsonV2.ROOT) as JArray;

                foreach (JToken batchElement in jItem)
                {
                    string name = batchElement.GetTokenString(BatchesJsonV2.NAME, "");
                    string location = batchElement.GetTokenString(BatchesJsonV2.LOCATION, "");
                    string generationTime = batchElement.GetTokenString(BatchesJsonV2.GENERATION_TIME, "");
                    string finishTime = batchElement.GetTokenString(BatchesJsonV2.FINISH_TIME, "");
                    string state = batchElement.GetTokenString(BatchesJsonV2.STATE, "");
                    string dayNo = batchElement.GetTokenString(BatchesJsonV2.DAY_NO, "");
                    string animalArrival = batchElement.GetTokenString(BatchesJsonV2.ANIMAL_ARRIVAL, "");

                    // Batch1/Postion 10/Location 1 -> Location 1
                    var locationSplit = location.Split('/');
                    // A location with no '/' is kept whole, and an empty one stays empty.
                    location = locationSplit[locationSplit.Length - 1];

                    // The generation time is parsed even when empty. DayNo uses int.Parse, so an
                    // empty or non-numeric day number throws FormatException, which this method
                    // does not catch.
                    batches.Add(new BatchesCacheTable()
                    {
                        Name = name,
                        Location = location,
                        GenerationTime = DateTimeHelper.ParseDateTimeFromWebAccessFormat(generationTime),
                        FinishTime = String.IsNullOrEmpty(finishTime) ? DateTime.MinValue : DateTimeHelper.ParseDateTimeFromWebAccessFormat(finishTime),
                        State = state,
                        DayNo = int.Parse(dayNo),
                        AnimalArrival = String.IsNullOrEmpty(animalArrival) ? DateTime.MinValue : DateTimeHelper.ParseDateTimeFromWebAccessFormat(animalArrival),
                    });
                }
            }
            catch (NullReferenceException ex)
            {
                // The list may be partial, holding the batches added before the failing element.
                D.LogW("Failed to parse batches data: " + ex.Message);
            }
            return batches;
        }
    }
}
