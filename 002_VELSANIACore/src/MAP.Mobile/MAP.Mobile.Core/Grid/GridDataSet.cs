using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.Grid
{
    public class GridDataSet
    {
        /// <summary>
        /// The columns by metadata id, in display order.
        /// </summary>
        public Dictionary<string, ObjMetadata> Columns { get; set; }

        public Dictionary<string, GridSectionData> Sections { get; set; }

        public GridDataSet()
        {
            Columns = new Dictionary<string, ObjMetadata>();
            Sections = new Dictionary<string, GridSectionData>();
        }

        public int SectionsCount()
        {
            return Sections.Count;
        }

        public int RowsCount(int section)
        {
            return Sections.ElementAt(section).Value.Rows.Count;
        }

        /// <summary>
        /// Orders each section's rows by a column's values (then by the first column's, when asked, then by id).
        /// </summary>
        public void Sort(string columnKey, ListSortDirection direction, IComparer<IComparable> comparer, bool considerFirstColumn, IComparer<IComparable> firstColumnComparer)
        {
            var firstColumnKey = Columns.Keys.FirstOrDefault();
            bool thenFirst = considerFirstColumn && firstColumnKey != null && columnKey != firstColumnKey;
            comparer = comparer ?? Comparer<IComparable>.Default;
            foreach (var section in Sections.Values)
            {
                var rows = section.Rows.OrderBy(pair => pair.Value.Cells[columnKey].RawValue, comparer);
                if (thenFirst)
                {
                    rows = rows.ThenBy(pair => pair.Value.Cells[firstColumnKey].RawValue, firstColumnComparer);
                }
                var ordered = rows.ThenBy(pair => pair.Value.Id).ToList();
                if (direction == ListSortDirection.Descending)
                {
                    ordered.Reverse();
                }
                section.Rows = ordered.ToDictionary(pair => pair.Key, pair => pair.Value);
            }
        }
    }
}
