/*
 * A connection's access level: none, read only, or read and write.
 */
namespace VELSANIA.Core.DataProvider.Net
{
    public enum ConnectionAccessRights
    {
        None = 0,
        Read = 1,
        ReadWrite = 2
    }
}
