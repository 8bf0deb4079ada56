namespace Net.DalbeTor.SOLLETIX.Datapage.SOLLETIXTransform2D
{
    using System;
    using System.Windows;

    /// <summary>Arguments passed to handlers of PanZoomChanged event.</summary>
    public class PanZoomArgs : EventArgs
    {
        /// <summary>Zoom value.</summary>
        public readonly Point currentZoom;

        /// <summary>Pan value.</summary>
        public readonly Point currentPan;

        /// <summary>Initializes instance of PanZoomArgs.</summary>
        /// <param name="currentPan">Current pan value.</param>
        /// <param name="currentZoom">Current zoom value.</param>
        public PanZoomArgs(Point currentPan, Point currentZoom)
        {
            // The constructor takes pan before zoom, so swapped arguments still compile because
            // both are Point.
            this.currentPan = currentPan;
            this.currentZoom = currentZoom;
        }
    }
}
