/*
 * Arranges an object's key infos and key values into sections of rows for list-style display.
 * `ParseKeyValues` selects the key infos whose Parent equals a given id, groups them by category
 * and group, by category alone, or into one section, as fixed by the constructor, and
 * `PopulateSection` pairs each info with its value to form a row. The index accessors share the
 * `UsingCustomVisibleFlag` rule: when it is set, hidden sections and rows are skipped, so indexes
 * count visible entries only. Lookups by id work across these indexes through
 * `RichedObjectRowIdentifier`.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;
using VELSANIA.Core.ResourcesData.Controller;

namespace VELSANIA.Core.ResourcesData.Model
{
    [DataContract]
    public class RichedObjectData<TKeyInfo, TKeyValue>
        where TKeyInfo : IKeyInfo, new()
        where TKeyValue : IObjKeyValue, new()
    {
        /// <summary>
        /// Grouping mode fixed by the constructor. It is a data member, so it survives
        /// serialization and later `ParseKeyValues` calls group the same way.
        /// </summary>
        [DataMember] private SectionType mSectionType;

        [DataMember] public string Id { get; set; }

        [DataMember] public string Origin { get; set; }

        [DataMember] public string LocationId { get; set; }
        
        [DataMember] public string LastUpdatedTime { get; set; }

        [DataMember] public bool UsingCustomVisibleFlag { get; set; }

        [DataMember] public List<RichedObjectSectionData<TKeyInfo, TKeyValue>> Sections { get; set; }

        /// <summary>
        /// Builds a new list on each access and filters on Visible whatever
        /// `UsingCustomVisibleFlag` says.
        /// </summary>
        public List<RichedObjectSectionData<TKeyInfo, TKeyValue>> VisibleSections => Sections.Where(s => s.Visible).ToList();

        public RichedObjectData(SectionType sectionType = SectionType.CategoryAndGroup)
        {
            Sections = new List<RichedObjectSectionData<TKeyInfo, TKeyValue>>();
            UsingCustomVisibleFlag = false;

            mSectionType = sectionType;
        }

        /// <summary>
        /// Returns null when the index is out of range, including negative indexes, because the
        /// section type is a class.
        /// </summary>
        public RichedObjectSectionData<TKeyInfo, TKeyValue> GetSection(int section)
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
        /// Returns null if either the section or the row index is out of range. When the flag is
        /// set, both indexes count visible entries only.
        /// </summary>
        public RichedObjectRowData<TKeyInfo, TKeyValue> GetRow(int section, int row)
        {
            var sectionObj = GetSection(section);
            if (sectionObj != null)
            {
                if (UsingCustomVisibleFlag)
                {
                    return sectionObj.Rows.Where(j => j.Visible).ElementAtOrDefault(row);
                }
                return sectionObj.Rows.ElementAtOrDefault(row);
            }
            return null;
        }

        public int GetRowCount(int section)
        {
            var sectionObj = GetSection(section);
            if (sectionObj != null)
            {
                if (UsingCustomVisibleFlag)
                {
                    return sectionObj.Rows.Where(j => j.Visible).Count();
                }
                return sectionObj.Rows.Count();
            }
            return 0;
        }

        /// <summary>
        /// Finds the row by KeyInfo.Id, not by reference, and counts positions the same way
        /// `GetSection` and `GetRow` do. For example, with the flag set and sections A visible, B
        /// hidden and C visible, the third visible row of C gives Section 1, Row 2. Returns null
        /// when no row matches.
        /// </summary>
        public RichedObjectRowIdentifier IndexOf(RichedObjectRowData<TKeyInfo, TKeyValue> row)
        {
            int sectionCount = 0;

            foreach (var section in Sections)
            {
                if (!UsingCustomVisibleFlag || section.Visible)
                {
                    int rowCount = 0;
                    foreach (var rowObj in section.Rows)
                    {
                        if (!UsingCustomVisibleFlag || rowObj.Visible)
                        {
                            if (rowObj.KeyInfo.Id == row.KeyInfo.Id)
                            {
                                var rowIdentifier = new RichedObjectRowIdentifier
                                {
                                    Section = sectionCount,
                                    Row = rowCount
                                };
                                return rowIdentifier;
                            }
                            rowCount++;
                        }
                    }
                    // Only sections that were searched advance the section counter, so hidden
                    // sections do not shift the index.
                    sectionCount++;
                }
            }
            return null;
        }

        /// <summary>
        /// Looks rows up in `VisibleRows` even when the flag is off, so the Row value counts only
        /// visible rows. When nothing matches, both Section and Row are -1.
        /// </summary>
        public RichedObjectRowIdentifier GetRowIdentifier(string id)
        {
            // Despite its name, this becomes true when the id has been found.
            bool stillLooking = false;
            var newRow = new RichedObjectRowIdentifier();

            int sectionCount = 0;
            foreach (var section in Sections)
            {
                if (!UsingCustomVisibleFlag || section.Visible)
                {
                    int rowIndex = section.VisibleRows.FindIndex(i => i.KeyInfo.Id == id);
                    if (rowIndex >= 0)
                    {
                        newRow.Row = rowIndex;
                        stillLooking = true;
                        break;
                    }
                    sectionCount++;
                }
            }

            if (stillLooking)
            {
                newRow.Section = sectionCount;
            }
            else
            {
                newRow.Section = -1;
                newRow.Row = -1;
            }

            return newRow;
        }

        /// <summary>
        /// On a match, gives the section position and the row position among visible rows.
        /// Otherwise rowIndex stays -1 and sectionIndex ends at the number of sections searched, so
        /// callers must test rowIndex.
        /// </summary>
        public void GetIndexPath(string id, out int sectionIndex, out int rowIndex)
        {
            sectionIndex = 0;
            rowIndex = -1;

            foreach (var section in Sections)
            {
                if (!UsingCustomVisibleFlag || section.Visible)
                {
                    int ri = section.VisibleRows.FindIndex(i => i.KeyInfo.Id == id);
                    if (ri >= 0)
                    {
                        rowIndex = ri;
                        return;
                    }
                    sectionIndex++;
                }
            }
        }

        /// <summary>
        /// Searches every row of every section, ignoring visibility, and returns the first match or
        /// null.
        /// </summary>
        public RichedObjectRowData<TKeyInfo, TKeyValue> GetRow(string id)
        {
            foreach (var section in Sections)
            {
                var itemCheck = section.Rows.FirstOrDefault(i => i.KeyInfo.Id == id);
                if (itemCheck != null)
                {
                    return itemCheck;
                }
            }
            return null;
        }

        /// <summary>
        /// Walks through `GetSectionCount`, `GetRowCount` and `GetRow`, so with the flag set,
        /// values in hidden sections or rows are left out. When filterReadOnly is true,
        /// `KeyValueDataHelper.IsReadOnly` decides which values are dropped.
        /// </summary>
        public List<TKeyValue> GetAllKeyValues(bool filterReadOnly = true)
        {
            var keyValues = new List<TKeyValue>();
            int sectionCount = GetSectionCount();
            
            for (int i = 0; i < sectionCount; i++)
            {
                int rowCount = GetRowCount(i);
                for (int j = 0; j < rowCount; j++)
                {
                    var itemInfo = GetRow(i, j);
                    if (itemInfo != null)
                    {
                        if (filterReadOnly)
                        {
                            if (!KeyValueDataHelper.IsReadOnly(itemInfo.KeyInfo, itemInfo.KeyValue))
                            {
                                keyValues.Add(itemInfo.KeyValue);
                            }
                        }
                        else
                        {
                            keyValues.Add(itemInfo.KeyValue);
                        }
                    }
                }
            }

            return keyValues;
        }

        public void ParseKeyValues(IEnumerable<TKeyInfo> keyInfos, IEnumerable<TKeyValue> keyValues, string parentId = "")
        {
            // Clearing first makes each call replace the sections instead of adding to them.
            Sections.Clear();

            // Both queries are deferred, so they are evaluated whenever they are enumerated. A key
            // info with a null Parent does not match the default empty parentId.
            var ownedInfos = keyInfos.Where(i => i.Parent == parentId);
            var remainingData = keyInfos.Where(i => i.Parent != parentId);
            
            // Get the key information grouped by category and group
            if (mSectionType == SectionType.CategoryAndGroup)
            {
                // Ordering before grouping means sections appear in order of their lowest
                // KeyOrder, and rows keep KeyOrder inside each section. For example, infos with
                // KeyOrder 1 (A/G1), 2 (B/G2) and 3 (A/G1) give section A/G1 with rows 1 and 3,
                // then section B/G2 with row 2.
                var groupedByCategoryAndGroup = ownedInfos.OrderBy(i => i.KeyOrder).GroupBy(j => new { j.Category, j.Group });
                foreach (var group in groupedByCategoryAndGroup)
                {
                    PopulateSection(group.Key.Category, group.Key.Group, group.ToList(), keyValues, remainingData);
                }
            }
            else if (mSectionType == SectionType.Category)
            {
                var groupedByCategory = ownedInfos.OrderBy(i => i.KeyOrder).GroupBy(j => new { j.Category });
                foreach (var group in groupedByCategory)
                {
                    PopulateSection(group.Key.Category, string.Empty, group.ToList(), keyValues, remainingData);
                }
            }
            else
            {
                // Any other section type puts all owned infos into one section in input order,
                // without KeyOrder sorting.
                PopulateSection(string.Empty, string.Empty, ownedInfos, keyValues, remainingData);
            }
        }

        /// <summary>
        /// Key infos without a matching key value produce no row, yet the section is still added
        /// even if it ends up with no rows. When several values share a KeyInfoId, the first one is
        /// used.
        /// </summary>
        private void PopulateSection(string kiCategory, string kiGroup, IEnumerable<TKeyInfo> keyInfos, IEnumerable<TKeyValue> keyValues, IEnumerable<TKeyInfo> remainingKeyInfos)
        {
            // build rows
            var sectionInfo = new RichedObjectSectionData<TKeyInfo, TKeyValue>() {
                Category = kiCategory,
                Group = kiGroup,
                Caption = GetSectionCaption(kiCategory, kiGroup, keyInfos)
            };

            foreach (var keyInfo in keyInfos)
            {
                var keyValue = keyValues.FirstOrDefault(i => i.KeyInfoId == keyInfo.Id);
                if (keyValue != null)
                {
                    var rowInfo = new RichedObjectRowData<TKeyInfo, TKeyValue>()
                    {
                        DisplayValue = KeyValueDataHelper.GetDisplayValue(keyInfo.ValueType, keyValue.Value, keyValue.Display, keyValue.Precision, keyValue.UnitSymbol, keyValue.UnitAlignment),
                        ValueType = KeyValueDataHelper.GetKeyValueDataType(keyInfo.ValueType),
                        KeyValue = keyValue,
                        KeyInfo = keyInfo
                    };
                    sectionInfo.Rows.Add(rowInfo);
                }
            }

            // add section
            Sections.Add(sectionInfo);
        }

        /// <summary>
        /// Takes the labels from the first key info of the section. For example, DisplayCategory
        /// "Climate" with DisplayGroup "Fans" gives "Climate - Fans", and an empty group gives just
        /// "Climate". No infos give an empty caption.
        /// </summary>
        private string GetSectionCaption(string kiCategory, string kiGroup, IEnumerable<TKeyInfo> keyInfos)
        {
            string sectionCaption = string.Empty;

            if (!keyInfos.Any())
            {
                return sectionCaption;
            }

            if (string.IsNullOrEmpty(kiGroup))
            {
                sectionCaption = keyInfos.First().DisplayCategory;
            }
            else
            {
                sectionCaption = keyInfos.First().DisplayCategory + " - " + keyInfos.First().DisplayGroup;
            }

            return sectionCaption;
        }
    }

    /// <summary>
    /// One displayed group of rows. It starts visible with an empty row list.
    /// </summary>
    [DataContract]
    public class RichedObjectSectionData<TKeyInfo, TKeyValue>
        where TKeyInfo : IKeyInfo, new()
        where TKeyValue : IObjKeyValue, new()
    {
        [DataMember] public string Category { get; set; }

        [DataMember] public string Group { get; set; }

        [DataMember] public string Caption { get; set; }

        [DataMember] public bool Visible { get; set; }

        [DataMember] public List<RichedObjectRowData<TKeyInfo, TKeyValue>> Rows { get; set; }

        /// <summary>
        /// Builds a new filtered list on each access.
        /// </summary>
        public List<RichedObjectRowData<TKeyInfo, TKeyValue>> VisibleRows => Rows.Where(s => s.Visible).ToList();

        public RichedObjectSectionData()
        {
            Rows = new List<RichedObjectRowData<TKeyInfo, TKeyValue>>();
            Visible = true;
        }
    }

    /// <summary>
    /// One key info paired with its value, plus the formatted display text and the resolved value
    /// type.
    /// </summary>
    [DataContract]
    public class RichedObjectRowData<TKeyInfo, TKeyValue>
        where TKeyInfo : IKeyInfo, new()
        where TKeyValue : IObjKeyValue, new()
    {
        [DataMember] public string DisplayValue { get; set; }

        [DataMember] public ValueDataType ValueType { get; set; }

        [DataMember] public TKeyInfo KeyInfo { get; set; }

        [DataMember] public TKeyValue KeyValue { get; set; }

        [DataMember] public bool Visible { get; set; }
        
        public RichedObjectRowData()
        {
            Visible = true;
        }
    }

    /// <summary>
    /// Position of a row by section and row index. `GetRowIdentifier` uses -1 in both to mean not
    /// found.
    /// </summary>
    public class RichedObjectRowIdentifier
    {
        public int Section { get; set; }

        public int Row { get; set; }
    }
}
