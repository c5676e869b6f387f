using System.Collections.Generic;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.Grid
{
    public class GridDataSet
    {
        /// <summary>
        /// The columns by metadata id, in display order.
        /// </summary>
        public Dictionary<string, ObjMetadata> Columns { get; set; }

        public Dictionary<string, GridSectionData> Sections { get; set; }

        public GridDataSet()
        {
            Columns = new Dictionary<string, ObjMetadata>();
            Sections = new Dictionary<string, GridSectionData>();
        }
    }
}
