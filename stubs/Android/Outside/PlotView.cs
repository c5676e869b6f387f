// Stand-in for OxyPlot's Xamarin.Android PlotView (with the tracker/zoom events of the fork the app uses), over the real
// OxyPlot.Core: InvalidatePlot updates the model as the real view does before drawing; nothing is drawn.
using System;
using OxyPlot;

namespace OxyPlot.Xamarin.Android {
    public class PlotView : global::Android.Views.View {
        public PlotView( global::Android.Content.Context context ) : base( context ) { }

        public PlotModel Model { get; set; }
        public IPlotController Controller { get; set; } = new PlotController();

        public void InvalidatePlot( bool updateData = true ) => ((IPlotModel)Model)?.Update( updateData );

        public void ResetZoom() {
            Model?.ResetAllAxes();
            InvalidatePlot( false );
        }

        public delegate void ShowTrackerDelegate( object sender, TrackerHitResult result );
        public delegate void ZoomDelegate( bool isZoomed );

        public event ShowTrackerDelegate OnShowTracker;
        public event Action OnHideTracker;
        public event Action OnReleaseTracker;
        public event ZoomDelegate OnZoomed;
    }
}
