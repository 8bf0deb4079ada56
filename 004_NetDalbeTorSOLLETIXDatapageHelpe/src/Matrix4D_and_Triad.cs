/*
 * Builds 4x4 transforms stored row by row in a 16-entry list and applies them to 3D points.
 * setCoordSystem writes the triad vectors I1, I2, I3 as the first three rows, the point as the
 * last column, and 0,0,0,1 as the bottom row. setIdentity writes the unit matrix. The * operator
 * maps a point to its dot products with the three axes plus the offset.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Media3D;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    class Matrix4D
    {
        /// <summary>
        /// Index r*4+c holds row r, column c. The constructor fills all 16 entries with zero, and
        /// the operator expects at least 16 entries, including in any list given through M_d.
        /// </summary>
        private List<double> _m_d = new List<double>(16);

        public Matrix4D()
        {
            InitMatrix();
        }

        private void InitMatrix()
        {
            for (int i = 0; i < 16; i++)
            {
                _m_d.Add(0.0);
            }
        }

        public List<double> M_d
        {
            get { return _m_d; }
            set { _m_d = value; }
        }


        internal void setCoordSystem(Point3D p, triad3 t)
        {
            _triad(t);
            _trans(p);
            _homog();
        }

        private void _homog()
        {
            M_d[12] = M_d[13] = M_d[14] = 0;
            M_d[15] = 1;
        }

        private void _trans(Point3D p)
        {
            M_d[3] = p.X; M_d[7] = p.Y; M_d[11] = p.Z;
        }

        private void _triad(triad3 t)
        {
            setAxis(0, t.I1);
            setAxis(4, t.I2);
            setAxis(8, t.I3);
        }

        private void setAxis(int i, Vector3D v)
        {
            M_d[i] = v.X; M_d[i + 1] = v.Y; M_d[i + 2] = v.Z;
        }


        internal void setIdentity()
        {
            setScale(1.0);
        }

        private void setScale(double s)
        {
            // Together these helpers set all 16 entries (3 diagonal, 6 off-diagonal, 3
            // translation, 4 bottom row), so any earlier content is overwritten.
            _scale(s); _skewp(); _trans(); _homog();
        }

        private void _trans()
        {
            M_d[3] = M_d[7] = M_d[11] = 0.0;
        }

        private void _skewp()
        {
            M_d[1] = M_d[2] = M_d[4] = M_d[6] = M_d[8] = M_d[9] = 0.0;
        }

        private void _scale(double s)
        {
            M_d[0] = M_d[5] = M_d[10] = s;
        }


        public static Point3D operator *(Matrix4D lhs, Point3D rhs)
        {
            double retx, rety, retz, retw;

            retx = rhs.X * lhs.M_d[0] + rhs.Y * lhs.M_d[1] + rhs.Z * lhs.M_d[2] + lhs.M_d[3];
            rety = rhs.X * lhs.M_d[4] + rhs.Y * lhs.M_d[5] + rhs.Z * lhs.M_d[6] + lhs.M_d[7];
            retz = rhs.X * lhs.M_d[8] + rhs.Y * lhs.M_d[9] + rhs.Z * lhs.M_d[10] + lhs.M_d[11];
            retw = rhs.X * lhs.M_d[12] + rhs.Y * lhs.M_d[13] + rhs.Z * lhs.M_d[14] + lhs.M_d[15];
            // With the matrices built here, w is 1 and the divide leaves the point unchanged. If w
            // is zero, the factor stays 0 and the result is the origin.
            if (retw != 0.0)
            {
                retw = 1.0 / retw;
            }
            return new Point3D(retw * retx, retw * rety, retw * retz);
        }

    }

    class triad3
    {
        private Vector3D _i1 = new Vector3D();
        public Vector3D I1
        {
            get { return _i1; }
            set { _i1 = value; }
        }
        private Vector3D _i2 = new Vector3D();
        public Vector3D I2
        {
            get { return _i2; }
            set { _i2 = value; }
        }
        private Vector3D _i3 = new Vector3D();
        public Vector3D I3
        {
            get { return _i3; }
            set { _i3 = value; }
        }
    }
}
