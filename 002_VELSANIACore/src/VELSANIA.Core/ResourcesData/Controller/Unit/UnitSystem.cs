/*
 * Unit system choice; Metric is the default zero value.
 */
namespace VELSANIA.Core.ResourcesData.Controller.Unit
{
    public enum SystemUnit
    {
        Metric,
        Us,
        Imperial,
        Scientific
    }
}
