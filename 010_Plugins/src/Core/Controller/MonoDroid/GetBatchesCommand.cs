/*
 * Downloads the batch list from the server and refreshes the cached batch table from it. APICall
 * sends the request through BatchesEntity and hands HandleOnCompleted as the completion callback.
 * ParseResult then parses the response and deletes every cached row whose Location appears in the
 * new data. Finally it saves the parsed batches. Cached batches at locations absent from the
 * response are left in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Database;
using VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Parser;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Controller
{
    public class GetBatchesCommand: APICommand
    {
        public GetBatchesCommand()
        {
            this.APIName = "GetBatches";
        }

        protected override object APICall()
        {
            return BatchesEntity.Instance.Batches(null, this, HandleOnCompleted);
        }

        protected override void ParseResult()
        {
           
                List<BatchesCacheTable> batches = BatchesDataParser.Instance.ParseBatches(this.Result.Value);

                // The cache is read once, before the loop, so every comparison below runs against
                // the rows as they were before this refresh.
                List<BatchesCacheTable> existingBatches = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<BatchesCacheTable>();

                foreach (var batch in batches){
                    // Matching is by Location alone: for example, an incoming batch at location
                    // "A" removes all cached "A" batches, whatever their names.
                    var matched = existingBatches.Where(h => h.Location==batch.Location);
                    if (matched != null && matched.Count() > 0)
                    {
                        CoreManager.Instance.ServerDb.DbAccess.MultipleDelete(matched);
                    }
                }


                // Saving happens after all deletions, so newly saved rows are never caught by the
                // Location match above.
                CoreManager.Instance.ServerDb.DbAccess.SaveItems(batches, true);
            
            

        }
    }
}
