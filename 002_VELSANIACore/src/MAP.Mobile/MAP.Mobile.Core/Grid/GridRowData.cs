using System.Collections.Generic;

namespace VELSANIA.Core.Grid
{
    public class GridRowData
    {
        public string Id { get; set; }

        public RowStatus Status { get; set; }

        /// <summary>
        /// The cells by column (metadata) id.
        /// </summary>
        public Dictionary<string, GridCellData> Cells { get; set; }

        public GridRowData()
        {
            Cells = new Dictionary<string, GridCellData>();
        }
    }
}
