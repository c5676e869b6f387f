using VELSANIA.Plugins.Broiler.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Model
{
    // The survey grid is a location key-value grid, as the broiler detail's: its rows, columns and cells have the same shape.
    public class SurveyDataSet : BroilerDataSet
    {
    }
}
