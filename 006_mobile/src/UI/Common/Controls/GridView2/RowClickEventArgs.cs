/*
 * Carries the tapped row's data as the GridRowData type from VELSANIA.Core.Grid, set once at
 * construction.
 */
using System;
using VELSANIA.Core.Grid;

namespace VELSANIA.UI.Common.Controls.GridView2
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
