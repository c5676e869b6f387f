using System;
using VELSANIA.UI.Common.Controls.GridView2.Column;

namespace VELSANIA.UI.Common.Controls.GridView2
{
	public class ColumnHeaderClickEventArgs : EventArgs
	{
		public ColumnHeaderClickEventArgs(BaseColumnInfo column)
		{
			Column = column;
		}

		public BaseColumnInfo Column { get; private set; }
	}
}
