/*
 * Three-level location check state, with NoCheck as the zero default.
 */
namespace VELSANIA.Core.ResourcesData.Model
{
    public enum LocationCheckType
    {
        NoCheck,
        PartialCheck,
        Check
    }
}
