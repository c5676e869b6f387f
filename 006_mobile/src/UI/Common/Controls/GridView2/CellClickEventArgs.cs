/*
 * Carries the details of a tapped grid cell: its position, section and row numbers, its column
 * key, and its cell data as the GridCellData type from VELSANIA.Core.Grid.
 */
using System;
using VELSANIA.Core.Grid;

namespace VELSANIA.UI.Common.Controls.GridView2
{
    public class CellClickEventArgs : EventArgs
    {
        public int Position { get; set; }
        public int Section { get; set; }
        public int Row { get; set; }
        public string Key { get; set; }
        public GridCellData CellData { get; set; }

        public CellClickEventArgs(int position, int section, int row, string key, GridCellData cellData)
        {
            Position = position;
            Section = section;
            Row = row;
            Key = key;
            CellData = cellData;
        }
    }
}
