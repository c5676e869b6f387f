/*
 * Settable string fields describing one location: an identifier, its origin, type and parent, a
 * farm name and display names.
 */
namespace VELSANIA.Core.Main.Session.Model
{
    public interface ILocations
    {
        string Guid { get; set; }

        string Origin { get; set; }

        string DisplayName { get; set; }

        string Type { get; set; }

        string Parent { get; set; }

        string FarmName { get; set; }

        string FullName { get; set; }
    }
}
