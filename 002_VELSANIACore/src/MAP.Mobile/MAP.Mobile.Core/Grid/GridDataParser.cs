using System.Collections.Generic;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.Grid
{
    public class GridDataParser
    {
        public Dictionary<string, ObjMetadata> ParseColumns(List<ObjMetadata> metadataList)
        {
            var columns = new Dictionary<string, ObjMetadata>();
            foreach (var metadata in metadataList)
            {
                columns[metadata.Id] = metadata;
            }
            return columns;
        }
    }
}
