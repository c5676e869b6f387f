using System.Collections.Generic;

namespace VELSANIA.Core.Grid
{
    public class GridSectionData
    {
        public string Id { get; set; }

        public string MainLabel { get; set; }

        public Dictionary<string, GridRowData> Rows { get; set; }

        public GridSectionData()
        {
            Rows = new Dictionary<string, GridRowData>();
        }

        /// <summary>
        /// A section like <paramref name="src"/>, with its rows too when <paramref name="copy"/> is set.
        /// </summary>
        public GridSectionData(GridSectionData src, bool copy) : this()
        {
            Id = src.Id;
            MainLabel = src.MainLabel;
            if (copy)
            {
                Rows = new Dictionary<string, GridRowData>(src.Rows);
            }
        }
    }
}
