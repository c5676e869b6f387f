/*
 * Holds a grid's columns and rows and keeps a map from visible position to index in the full row
 * sequence, so a list can show only the rows that pass a text filter. Sorting replaces Rows with a
 * reordered list, and filtering toggles each row's Visible flag. Both end by rebuilding the map,
 * which RowCount and VisibleRow read. Fill Columns before setting FilteredColumnKey, because keys
 * not found in Columns are refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELSANIA.UI.Common.Controls.GridView;

namespace VELSANIA.UI.Common.Controls.GridView
{
    public class GridDataSet
    {
        private IDictionary<string, GridColumnData> mColumns;
        public IDictionary<string, GridColumnData> Columns
        {
            get { return mColumns; }
            set
            {
                mColumns = value;
            }
        }
        private IEnumerable<GridRowData> mRows;
        public IEnumerable<GridRowData> Rows
        {
            get { return mRows; }
            set
            {
                mRows = value;
                // Any new row sequence rebuilds the visible-position map from the rows' current
                // Visible flags; sorting relies on this.
                AdjustIndexUponVisibility();
            }
        }

        /// <summary>
        /// Maps visible position to index in Rows. For rows whose Visible flags are true, false,
        /// true it holds 0→0 and 1→2.
        /// </summary>
        private IDictionary<int, int> VisibleRowIndex { get; set; }
        private List<string> mFilteredColumnKey;

        public List<string> FilteredColumnKey
        {
            get { return mFilteredColumnKey; }
            set
            {
                // An empty list is ignored, and so is a list with any key missing from Columns.
                // Only an accepted list replaces the old one and reruns the filter with the
                // current criteria.
                if (value.Count() == 0) return;

                bool doUpdateFilteredColumn = true;
                foreach (var columnKey in value)
                {
                    if (!this.Columns.ContainsKey(columnKey))
                    {
                        doUpdateFilteredColumn = false;
                        break;
                    }
                }

                if (doUpdateFilteredColumn)
                {
                    this.mFilteredColumnKey = value;
                    this.PerformFilter(this.mFilteredColumnKey, this.mFilterCriteria);
                }
            }
        }

        public GridColumnData FilteredColumn
        {
            get
            {
                return null;
            }
        }

        public int RowCount
        {
            get { return VisibleRowIndex.Count; }
        }

        public GridDataSet()
        {
            mRows = new List<GridRowData>();
            Columns = new Dictionary<string, GridColumnData>();
            VisibleRowIndex = new Dictionary<int, int>();
            // The setter ignores this empty list, so the key list stays null and PerformFilter
            // does nothing until a non-empty list of known keys is assigned.
            FilteredColumnKey = new List<string>();
        }

        public GridRowData VisibleRow(int position)
        {
            // position must be below RowCount. It is translated to the full-sequence index, then
            // ElementAt walks Rows to that element.
            return Rows.ElementAt(VisibleRowIndex[position]);
        }

        public void IterateRows(Action<GridRowData> action)
        {
            GridRowData row;
            // Visits every row in current order, hidden rows included.
            foreach (var enumerator in Rows)
            {
                row = enumerator;
                action(row);
            }
        }

        public bool SortBy(string columnKey, bool ascending, bool considerFirstColumn, string firstColumnKey, IComparer<IComparable> comparer, IComparer<IComparable> firstColumnComparer)
        {
            if (this.mColumns.ContainsKey(columnKey))
            {
                // Choosing a column with no sort direction clears every column's direction first,
                // so it becomes the only sort key. Re-sorting a column that already has a
                // direction leaves the other columns untouched.
                if (mColumns[columnKey].SortRow.HasValue == false)
                {
                    foreach (var pair in this.mColumns)
                    {
                        pair.Value.SortRow = null;
                    }
                }

                this.mColumns[columnKey].SortRow = ascending;

                DoSort(columnKey, considerFirstColumn, firstColumnKey, comparer, firstColumnComparer);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Every row must hold a cell under columnKey, and under firstColumnKey when that tie-break
        /// is used, because cells are read with the dictionary indexer. Ties fall back to the first
        /// column and then to row Id, and a descending sort reverses the tie-breaks too. Assigning
        /// through Rows rather than mRows rebuilds the visible-position map for the new order.
        /// </summary>
        private void DoSort(string columnKey, bool considerFirstColumn, string firstColumnKey, IComparer<IComparable> comparer, IComparer<IComparable> firstColumnComparer)
        {
            var column = mColumns[columnKey];
            if (column.SortRow.Value)
            {
                if (considerFirstColumn && columnKey != firstColumnKey)
                {
                    Rows = mRows.OrderBy(x => x.Cells[columnKey].RawValue, comparer).ThenBy(row => row.Cells[firstColumnKey].RawValue, firstColumnComparer).ThenBy(row => row.Id).ToList();
                }
                else
                {
                    Rows = mRows.OrderBy(x => x.Cells[columnKey].RawValue, comparer).ThenBy(row => row.Id).ToList();
                }
            }
            else
            {
                if (considerFirstColumn && columnKey != firstColumnKey)
                {
                    Rows = mRows.OrderByDescending(x => x.Cells[columnKey].RawValue, comparer).ThenByDescending(row => row.Cells[firstColumnKey].RawValue, firstColumnComparer).ThenByDescending(row => row.Id).ToList();
                }
                else
                {
                    Rows = mRows.OrderByDescending(x => x.Cells[columnKey].RawValue, comparer).ThenByDescending(row => row.Id).ToList();
                }
            }
        }

        private string mFilterCriteria = string.Empty;
        public string FilterCriteria
        {
            get
            {
                return mFilterCriteria;
            }

            set
            {
                // Only a changed value refilters, using the current key list.
                if (mFilterCriteria != value)
                {
                    mFilterCriteria = value;
                    this.PerformFilter(this.mFilteredColumnKey, this.mFilterCriteria);
                }
            }
        }

        /// <summary>
        /// Hides every row, then shows each row whose cell in any listed column contains the
        /// criteria, with both sides compared after ToUpper. Rows lacking that cell stay hidden.
        /// For example, criteria "ab" shows a row whose text is "xABy". An empty criteria matches
        /// every row that has a cell in a listed column.
        /// </summary>
        private void PerformFilter(List<string> filteredColumnKey, string filterCriteria)
        {
            if (filteredColumnKey != null)
            {
                this.ClearFilterCriteria();

                foreach (var columnKey in filteredColumnKey)
                {
                    foreach (var gridRowData in this.mRows)
                    {
                        if (gridRowData.Cells.ContainsKey(columnKey))
                        {
                            var cellData = gridRowData.Cells[columnKey];
                            if (cellData.Text.ToUpper().Contains(filterCriteria.ToUpper()))
                            {
                                gridRowData.Visible = true;
                            }
                        }
                    }
                }

                this.AdjustIndexUponVisibility();
            }
        }

        private void ClearFilterCriteria()
        {
            this.ClearFilter();
            this.AdjustIndexUponVisibility();
        }

        private void AdjustIndexUponVisibility()
        {
            VisibleRowIndex.Clear();
            var filteredIndex = 0;
            var originalIndex = 0;
            foreach (var enumerator in this.mRows)
            {
                if (enumerator.Visible)
                {
                    VisibleRowIndex.Add(filteredIndex, originalIndex);
                    filteredIndex++;
                }

                originalIndex++;
            }
        }

        private void ClearFilter()
        {
            foreach (var gridRowData in this.mRows)
            {
                gridRowData.Visible = false;
            }
        }
    }
}
