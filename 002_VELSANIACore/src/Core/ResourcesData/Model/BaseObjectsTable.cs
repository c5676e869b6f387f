/*
 * Holds a sectioned, row-based view of one object (ObjData), built from sections and rows that
 * each carry a Visible flag. When UsingCustomVisibleFlag is true, lookups by position skip hidden
 * entries, so positions count only visible items; otherwise they index the full lists. Lookups by
 * key scan every section and row whatever their visibility. Out-of-range positions give null or
 * zero rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core.Database;
using VELSANIA.Core.ResourcesData.Controller;
using System.Runtime.Serialization;

namespace VELSANIA.Core.ResourcesData.Model
{
    [DataContract]
    public class ObjData<TObj>
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Origin { get; set; }
        [DataMember]
        public string LocationId { get; set; }
        [DataMember]
        public bool UsingCustomVisibleFlag { get; set; }

        [DataMember]
        public List<ObjSectionData<TObj>> Sections { get; set; }

        /// <summary>
        /// Builds a new list on each read, so adding to or removing from the returned list does not
        /// change Sections.
        /// </summary>
        public List<ObjSectionData<TObj>> VisibleSections
        {
            get
            {
                return Sections.Where(s => s.Visible).ToList();
            }
        }

        public ObjData()
        {
            Sections = new List<ObjSectionData<TObj>>();
            UsingCustomVisibleFlag = false;
        }

        /// <summary>
        /// Example: with sections [A visible, B hidden, C visible] and the flag on, index 1 gives
        /// C; with the flag off, index 1 gives B; index 5 gives null either way.
        /// </summary>
        public ObjSectionData<TObj> GetSection(int section)
        {
            if (UsingCustomVisibleFlag)
            {
                return Sections.Where(i => i.Visible).ElementAtOrDefault(section);
            }
            return Sections.ElementAtOrDefault(section);
        }

        public int GetSectionCount()
        {
            if (UsingCustomVisibleFlag)
            {
                return Sections.Where(i => i.Visible).Count();
            }
            return Sections.Count();
        }

        /// <summary>
        /// The row position is applied inside the section GetSection picked, and hidden rows are
        /// skipped only when the flag is on. If there is no such section, the result is null.
        /// </summary>
        public ObjRowData<TObj> GetRow(int section, int row)
        {
            var s = GetSection(section);
            if (s != null)
            {
                if (UsingCustomVisibleFlag)
                {
                    return s.Rows.Where(j => j.Visible).ElementAtOrDefault(row);
                }
                return s.Rows.ElementAtOrDefault(row);
            }
            return null;
        }

        /// <summary>
        /// Returns the first match in section-then-row order, and hidden sections and rows are
        /// included.
        /// </summary>
        public ObjRowData<TObj> GetRow(string key)
        {
            foreach (var s in Sections)
            {
                var i = s.Rows.FirstOrDefault(r => r.Key == key);
                if (i != null)
                {
                    return i;
                }
            }
            return null;
        }

        /// <summary>
        /// Counts the rows the same way GetRow indexes them, so valid row positions run from 0 to
        /// this count minus one.
        /// </summary>
        public int GetRowCount(int section)
        {
            var s = GetSection(section);
            if (s != null)
            {
                if (UsingCustomVisibleFlag)
                {
                    return s.Rows.Where(j => j.Visible).Count();
                }
                return s.Rows.Count();
            }
            return 0;
        }

        /// <summary>
        /// Reports the position of key as GetSection numbers sections. If no section holds the key,
        /// rowIndex stays -1 and sectionIndex ends equal to the number of sections examined.
        /// </summary>
        public void GetIndexPath(string key, out int sectionIndex, out int rowIndex)
        {
            sectionIndex = 0;
            rowIndex = -1;

            foreach (var s in Sections)
            {
                // Hidden sections are passed over, and not counted, only when the flag is on; this
                // matches GetSection's numbering.
                if (UsingCustomVisibleFlag && !s.Visible)
                    continue;

                // Searches VisibleRows whatever the flag says, so a hidden row is never found and
                // rowIndex counts visible rows only.
                var idx = s.VisibleRows.FindIndex(i => i.Key == key);
                if (idx >= 0)
                {
                    rowIndex = idx;
                    break;
                }
                sectionIndex++;
            }
        }
    }

    [DataContract]
    public class ObjSectionData<TObj>
    {
        [DataMember]
        public string Key { get; set; }
        [DataMember]
        public string Caption { get; set; }
        [DataMember]
        public bool Visible { get; set; }

        [DataMember]
        public List<ObjRowData<TObj>> Rows { get; set; }

        public List<ObjRowData<TObj>> VisibleRows
        {
            get
            {
                return Rows.Where(s => s.Visible).ToList();
            }
        }

        /// <summary>
        /// New sections start visible with an empty row list; new rows likewise start visible, with
        /// Normal status.
        /// </summary>
        public ObjSectionData()
        {
            Rows = new List<ObjRowData<TObj>>();
            Visible = true;
        }
    }

    [DataContract]
    public class ObjRowData<TObj>
    {
        [DataMember]
        public string Key { get; set; }
        [DataMember]
        public string Caption { get; set; }
        [DataMember]
        public string Value { get; set; }
        [DataMember]
        public ObjMetadata Metadata { get; set; }

        [DataMember]
        public BaseObjProperty<TObj> Property { get; set; }

        [DataMember]
        public bool Visible { get; set; }

        [DataMember]
        public ObjRowStatus Status { get; set; }

        public ObjRowData()
        {
            Visible = true;
            Status = ObjRowStatus.Normal;
        }
    }
}
