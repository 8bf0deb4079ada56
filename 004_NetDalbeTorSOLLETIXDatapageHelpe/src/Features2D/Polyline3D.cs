using System.Windows.Media.Media3D;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib.Features2D
{
    /// <summary>
    /// One chained section outline: its points in order and the index of the surface its first
    /// segment was cut from.
    /// </summary>
    public class Polyline3D
    {
        private Point3DCollection _line = new Point3DCollection();

        public Point3DCollection Line
        {
            get { return _line; }
        }

        public int SurfIndex { get; set; }
    }
}
