using System;

namespace VELSANIA.UI.Common.Controls.GridView
{
    public class CellClickEventArgs : EventArgs
    {
        public int Position { get; private set; }
        public string RowId { get; private set; }
        public GridCellData CellData { get; private set; }

        public CellClickEventArgs(int position, string rowId, GridCellData cellData)
        {
            Position = position;
            RowId = rowId;
            CellData = cellData;
        }
    }
}
