using System.Collections.Generic;
using System.Linq;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Model
{
    /// <summary>
    /// The rows of a key-values detail screen (a row a location), with the index of the visible ones.
    /// </summary>
    public class KeyValuesDataSet : IUIKeyValuesDataSet
    {
        private IEnumerable<IKeyValuesRowData> mRows;
        private readonly List<int> mVisibleRowIndex = new List<int>();

        public KeyValuesDataSet()
        {
            Rows = new List<IKeyValuesRowData>();
            Columns = new List<IKeyValuesColumnData>();
        }

        public IEnumerable<IKeyValuesRowData> Rows
        {
            get
            {
                return mRows;
            }
            set
            {
                mRows = value;
                AdjustIndexUponVisibility();
            }
        }

        public IEnumerable<IKeyValuesRowData> VisibleRows
        {
            get
            {
                return mRows.Where(r => r.Visible);
            }
        }

        public IEnumerable<IKeyValuesColumnData> Columns { get; set; }

        public int RowCount
        {
            get
            {
                return mVisibleRowIndex.Count;
            }
        }

        public IKeyValuesRowData VisibleRow(int position)
        {
            return mRows.ElementAt(mVisibleRowIndex[position]);
        }

        public void AdjustIndexUponVisibility()
        {
            mVisibleRowIndex.Clear();
            int k = 0;
            foreach (var row in mRows)
            {
                if (row.Visible)
                {
                    mVisibleRowIndex.Add(k);
                }
                k++;
            }
        }
    }
}
