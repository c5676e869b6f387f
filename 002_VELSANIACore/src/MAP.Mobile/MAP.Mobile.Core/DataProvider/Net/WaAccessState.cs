/*
 * Access states; None is another name for Accepted, both 0.
 */
namespace VELSANIA.Core.DataProvider.Net
{
    public enum WaAccessState
    {
        Accepted = 0,
        None = Accepted,
        Pending = 1,
        Refused = 2,
        Blocked = 3
    }
}
