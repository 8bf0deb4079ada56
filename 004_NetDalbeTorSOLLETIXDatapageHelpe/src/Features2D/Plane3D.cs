using System.Windows.Media.Media3D;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib.Features2D
{
    /// <summary>
    /// A cutting plane given by one point on it and its normal vector.
    /// </summary>
    public class Plane3D
    {
        public Plane3D(Point3D pt3D, Vector3D normalVector)
        {
            Pt3D = pt3D;
            NormalVector = normalVector;
        }

        public Point3D Pt3D { get; }

        public Vector3D NormalVector { get; }
    }
}
