/*
 * Access level, with ReadAccess as the default zero value, then FullAccess and NoAccess.
 */
namespace VELSANIA.Core.Main.Security.Controller
{
    public enum AccessRight
    {
        ReadAccess, FullAccess, NoAccess
    }
}
