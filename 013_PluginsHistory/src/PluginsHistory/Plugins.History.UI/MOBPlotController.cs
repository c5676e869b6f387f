using OxyPlot;

namespace VELSANIA.Plugins.History.UI
{
    /// <summary>
    /// The touch gestures of the app's plots: a touch shows the tracker at the nearest point of a line instead of panning.
    /// </summary>
    public class MOBPlotController : PlotController
    {
        public MOBPlotController()
        {
            this.UnbindTouchDown();
            this.BindTouchDown(PlotCommands.SnapTrackTouch);
        }
    }
}
