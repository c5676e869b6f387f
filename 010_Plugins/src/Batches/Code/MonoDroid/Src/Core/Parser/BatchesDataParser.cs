using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Helpers;
using static VELSANIA.Core.VersionManager;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Parser
{
    public abstract class BatchesDataParser : BaseDataParser
    {
        public static BatchesDataParser Instance
        {
            get
            {
                var version = CoreManager.Instance.VersionManager.GetServerPluginVersion(VELSANIA.Core.Plugins.ServerPluginList.BATCH);
                switch (version.Major)
                {
                    case 1:
                        return new BatchesDataParserV1();
                    case 2:
                        return new BatchesDataParserV2();
                    default:
                        throw new NotSupportedException(string.Format("Unsupported version: {0}", version));
                }
            }
        }
        public abstract List<BatchesCacheTable> ParseBatches(WaHttpResponse response);
    }
    public class BatchesDataParserV1 : BatchesDataParser
    {
        public override List<BatchesCacheTable> ParseBatches(WaHttpResponse response)
        {
            var result = new List<BatchesCacheTable>();
            try
            {
         
                var jRoot = response.ParseAsJsArray();
                if (jRoot.Count > 0)
                {
                    foreach (var jString in jRoot)
                    {
                        string batchnameresult = jString.GetTokenString("Name", "");
                        string batchlocationresult = jString.GetTokenString("Location", "");
                        string batchgenerationtimeresult = jString.GetTokenString("GenerationTime", "");
                        string batchfinishtimeresult = jString.GetTokenString("FinishTime", "");
                        string batchstateresult = jString.GetTokenString("State", "");
                        string batchdaynoresult = jString.GetTokenString("DayNo", "");
                        string batchanimalarrivalresult = jString.GetTokenString("AnimalArrival", "");
                        result.Add(new BatchesCacheTable
                        {
                            Name = batchnameresult,
                            Location = batchlocationresult,
                            GenerationTime = DateTime.Parse(batchgenerationtimeresult, CultureInfo.InvariantCulture),
                            FinishTime = string.IsNullOrEmpty(batchfinishtimeresult) ? DateTime.MinValue : DateTime.Parse(batchfinishtimeresult, CultureInfo.InvariantCulture),
                            State = batchstateresult,
                            DayNo = int.Parse(batchdaynoresult),
                            AnimalArrival = string.IsNullOrEmpty(batchanimalarrivalresult) ? DateTime.MinValue : DateTime.Parse(batchanimalarrivalresult, CultureInfo.InvariantCulture)
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Util.D.LogW("Failed to parse batches response: " + ex.Message);
            }
            return result;
        }
    }

#if BATCHES_CODE_PARSER_V2 // BatchesDataParserV2 stands twice: the copy in Plugins/Common/KeyValues/Core/Parser/BatchesDataParserV2.cs is built.
    public class BatchesDataParserV2 : BatchesDataParser
    {
        public override List<BatchesCacheTable> ParseBatches(WaHttpResponse response)
        {
            var result = new List<BatchesCacheTable>();
            try
            {
                string responseString = response.ResponseData[0];
                var json = response.ParseAsJsToken();
                var jsonRoot = json.SelectToken(V2.BatchesJsonV2.ROOT);
                if (jsonRoot != null)
                {
                    foreach (var jItem in jsonRoot)
                    {
                        string batchname = jItem.GetTokenString(V2.BatchesJsonV2.NAME);
                        string batchlocation = jItem.GetTokenString(V2.BatchesJsonV2.LOCATION);
                        string batchgenerationtime = jItem.GetTokenString(V2.BatchesJsonV2.GENERATION_TIME);
                        string batchstarttime = jItem.GetTokenString(V2.BatchesJsonV2.START_TIME);
                        string batchfinishtime = jItem.GetTokenString(V2.BatchesJsonV2.FINISH_TIME);
                        string batchstate = jItem.GetTokenString(V2.BatchesJsonV2.STATE);
                        string batchdayno = jItem.GetTokenString(V2.BatchesJsonV2.DAY_NO);
                        string batchanimalarrival = jItem.GetTokenString(V2.BatchesJsonV2.ANIMAL_ARRIVAL);
                        string batchid = jItem.GetTokenString(V2.BatchesJsonV2.ID);
                        result.Add(new BatchesCacheTable
                        {
                            Id = batchid,
                            Name = batchname,
                            Location = batchlocation,
                            GenerationTime = DateTime.Parse(batchgenerationtime, CultureInfo.InvariantCulture),
                            StartTime = string.IsNullOrEmpty(batchstarttime)?DateTime.MinValue: DateTime.Parse(batchstarttime, CultureInfo.InvariantCulture),
                            FinishTime = string.IsNullOrEmpty(batchfinishtime) ? DateTime.MinValue : DateTime.Parse(batchfinishtime, CultureInfo.InvariantCulture),
                            State = batchstate,
                            DayNo = int.Parse(batchdayno),
                            AnimalArrival = string.IsNullOrEmpty(batchanimalarrival) ? DateTime.MinValue : DateTime.Parse(batchanimalarrival, CultureInfo.InvariantCulture)
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Util.D.LogW("Failed to parse batches response: " + ex.Message);
            }
            return result;
        }
    }
#endif
}
