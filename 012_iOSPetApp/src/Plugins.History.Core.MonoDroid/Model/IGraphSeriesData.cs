/*
 * Declares the optional day number that a graph series point can carry.
 */
namespace VELSANIA.Plugins.History.Core.Model
{
    public interface IGraphSeriesData
    {
        int? DayNumber { get; set; }
    }
}
