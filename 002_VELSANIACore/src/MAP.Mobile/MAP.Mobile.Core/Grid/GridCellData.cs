using System;

namespace VELSANIA.Core.Grid
{
    public class GridCellData
    {
        public string Id { get; set; }

        /// <summary>
        /// The text shown.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// The typed value, for sorting.
        /// </summary>
        public IComparable RawValue { get; set; }

        public CellStatus Status { get; set; }

        /// <summary>
        /// A tap on the cell is the cell's (not its row's).
        /// </summary>
        public bool EnableTap { get; set; }
    }
}
