using System;

namespace VELSANIA.UI.Common.Controls.GridView
{
    public class RowClickEventArgs : EventArgs
    {
        public GridRowData RowData { get; private set; }

        public RowClickEventArgs(GridRowData rowData)
        {
            RowData = rowData;
        }
    }
}
