/*
 * Declares a contract holding settable sequences of row data and of column data.
 */
using System.Collections.Generic;


namespace VELSANIA.Plugins.Common.KeyValues.Core.Model
{
	public interface IUIKeyValuesDataSet
	{
		IEnumerable<IKeyValuesRowData> Rows { get; set; }

		IEnumerable<IKeyValuesColumnData> Columns { get; set; }
	}
}
