/*
 * Plain holder naming a location, its parent, its location type and how it is checked.
 */
namespace VELSANIA.Core.ResourcesData.Model
{
    public class LocationCheckedInfo
    {
        public string LocationId { get; set; }

        public string ParentId { get; set; }

        public string LocationName { get; set; }

        public SystemLocationType LocationType { get; set; }

        public LocationCheckType CheckType { get; set; }
    }
}
