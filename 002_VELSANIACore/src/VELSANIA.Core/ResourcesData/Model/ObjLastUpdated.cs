/*
 * Last-update record for an origin, with a nullable integer id and a string timestamp.
 */
namespace VELSANIA.Core.ResourcesData.Model
{
    public interface IObjLastUpdated
    {
        int? Id { get; set; }

        string Origin { get; set; }

        string LastUpdated { get; set; }

        int Type { get; set; }
    }
}
