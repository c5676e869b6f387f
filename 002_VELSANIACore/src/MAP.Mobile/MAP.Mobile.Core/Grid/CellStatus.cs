/*
 * Cell states from normal through pending and executing to failed, numbered 0 to 3.
 */
namespace VELSANIA.Core.Grid
{
    public enum CellStatus
    {
        Normal = 0,
        Pending = 1,
        Executing = 2,
        Failed = 3
    }
}
