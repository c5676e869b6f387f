/*
 * Light description of an object: identity, location, origin, caption, description and icon.
 */
namespace VELSANIA.Core.ResourcesData.Model
{
    public class SimpleObjectData
    {
        public string Id { get; set; }

        public string LocationId { get; set; }

        public string Origin { get; set; }

        public string Caption { get; set; }

        public string Description { get; set; }

        public string Icon { get; set; }
    }
}
