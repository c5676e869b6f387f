/*
 * Wraps a cached location row with tree-view state. The constructor copies the row's stored
 * columns one by one. The four flags start false. LocationTreeSelectionController sets them when
 * it builds the cache, and its expand and collapse logic reads IsExpandable and IsExpanded to
 * decide which children to show.
 */
using VELSANIA.Core.Main.Session.Model;

namespace VELSANIA.Core.Helpers
{
    public class ExpandableLocationTable: LocationsCacheTable
    {
        public ExpandableLocationTable(LocationsCacheTable location)
        {
            Id = location.Id;
            Guid = location.Guid;
            Origin = location.Origin;
            DisplayName = location.DisplayName;
            Type = location.Type;
            Parent = location.Parent;
            FarmName = location.FarmName;
            FullName = location.FullName;
            HouseId = location.HouseId;
            HouseName = location.HouseName;
            SectionId = location.SectionId;
            SectionName = location.SectionName;
            MaxAnimalsCount = location.MaxAnimalsCount;
        }

        public bool IsExpandable { get; set; }
        public bool IsExpanded { get; set; }
        public bool IsSelectable { get; set; }
        public bool IsSelected { get; set; }
    }
}
