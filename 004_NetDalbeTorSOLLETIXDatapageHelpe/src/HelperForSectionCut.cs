/*
 * Cuts a WPF 3D model with a plane and returns the cut as chains of points; it also offers
 * box–plane tests, a projection of the cut into 2D and mirroring across coordinate planes.
 * SliceCad accepts only a Model3DGroup, and CutAllSurfs walks its GeometryModel3D children.
 * CutOneSurf intersects each triangle with the plane to get one segment, and the MergePolyline
 * overloads join segments whose ends coincide, first within one surface and then across surfaces
 * through Merge. FillPnt3DCollection copies the joined polylines into plain point collections,
 * which Get2DSliceLines can map through the frame built by GetTransformMatrix and flatten to X and
 * Y. Every equality and parallel test shares the tolerance Consts.Epsilon, apart from the fixed
 * 1e-06 in GetSpaceAxisXVector.
 */
using Net.DalbeTor.SOLLETIX.Datapage.HelperLib.Features2D;
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    /// <summary>
    /// All members are static and keep no state between calls.
    /// </summary>
    public class HelperSectionCut
    {

        #region Slice 2D
        // 平面与线段交点
        private static bool PlaneIntersectLineSegment(Plane3D pPlane, Point3D pStart, Point3D pEnd, ref Point3D pIntersectionPoint, ref double param)
        {
            // 计算点到平面的距离.可以是正数,负数或零
            double normal_dot_prod;
            // Solves for s in start + s·(end − start) lying on the plane: s = n·(P0 − start) /
            // n·(end − start), where P0 is the plane's Pt3D. Example with normal (0,0,1), P0
            // (0,0,1) and segment (0,0,0)→(0,0,2): u = (0,0,2), the denominator is 2 and the
            // numerator 1, so s = 0.5 and the point is (0,0,1).
            Vector3D u = pEnd - pStart;
            normal_dot_prod = Vector3D.DotProduct(pPlane.NormalVector, u);
            // A near-zero denominator means the segment runs parallel to the plane or lies in it,
            // and counts as no hit; the threshold applies to the unnormalised product, so it
            // scales with both the segment length and the normal's length.
            if (Math.Abs(normal_dot_prod) <= Consts.Epsilon)
            {
                return false;
            }
            Vector3D w = pPlane.Pt3D - pStart;
            double s = Vector3D.DotProduct(pPlane.NormalVector, w) / normal_dot_prod;
            // Only 0 ≤ s ≤ 1 lies on the segment, with both ends inclusive, so a plane through an
            // endpoint still hits with s of 0 or 1. On every false return the two ref arguments
            // keep their previous values.
            if (s < 0 || s > 1)
            {
                return false;
            }
            pIntersectionPoint = GetScalePoint(pStart, pEnd, s);
            param = s;
            return true;
        }

        // 按比例获取3D点
        // segScalar 范围0 - 1
        private static Point3D GetScalePoint(Point3D pStart, Point3D pEnd, double segScalar)
        {
            // Linear interpolation: 0 gives pStart, 1 gives pEnd, 0.5 the midpoint; values outside
            // 0–1 are not clamped and extrapolate along the line.
            Vector3D p = (pEnd - pStart) * segScalar + (Vector3D)pStart;
            Point3D rPoint = new Point3D(p.X, p.Y, p.Z);
            return rPoint;
        }


        /// <summary>
        /// Adds to intersectionList the point where the plane crosses each of the box's 12 edges
        /// and returns whether the list ends up non-empty.
        /// </summary>
        public static bool PlaneIntersectBox(Plane3D pPlane, Rect3D box, Point3DCollection intersectionList)
        {
            // The parameter is not ref, so a collection created here stays local and the caller
            // gets only the return value. The count tested at the end also includes any points the
            // caller's list already held.
            if (intersectionList == null)
            {
                intersectionList = new Point3DCollection();
            }

            // The other seven corners, each adding some combination of SizeX, SizeY and SizeZ to
            // Location; together with Location they are the eight corners joined by the 12 edge
            // tests below.
            Point3D pBox = new Point3D(box.X + box.SizeX, box.Y, box.Z);
            Point3D pBoy = new Point3D(box.X, box.Y + box.SizeY, box.Z);
            Point3D pBoz = new Point3D(box.X, box.Y, box.Z + box.SizeZ);
            Point3D pBboy = new Point3D(box.X + box.SizeX, box.Y + box.SizeY, box.Z);
            Point3D pBboz = new Point3D(box.X + box.SizeX, box.Y, box.Z + box.SizeZ);
            Point3D pByboz = new Point3D(box.X, box.Y + box.SizeY, box.Z + box.SizeZ);
            Point3D pBbyboz = new Point3D(box.X + box.SizeX, box.Y + box.SizeY, box.Z + box.SizeZ);
            Point3D pBo = box.Location;

            Point3D pInterPoint = new Point3D();
            double param=0 ;
            
            // Each tested edge joins two corners that differ in one size only. Hits are not
            // deduplicated: a plane through a corner is found on every edge of that corner not
            // parallel to it, so one point can be added up to three times, while an edge lying in
            // the plane counts as parallel and adds nothing.
            if (PlaneIntersectLineSegment(pPlane, pBo, pBox, ref pInterPoint, ref param))
            {
                intersectionList.Add(pInterPoint);
            }
            if (PlaneIntersectLineSegment(pPlane, pBo, pBoy, ref pInterPoint, ref param))
            {
                intersectionList.Add(pInterPoint);
            }
            if (PlaneIntersectLineSegment(pPlane, pBo, pBoz, ref pInterPoint, ref param))
            {
                intersectionList.Add(pInterPoint);
            }
            if (PlaneIntersectLineSegment(pPlane, pBox, pBboy, ref pInterPoint, ref param))
            {
                intersectionList.Add(pInterPoint);
            }
            if (PlaneIntersectLineSegment(pPlane, pBox, pBboz, ref pInterPoint, ref param))
            {
                intersectionList.Add(pInterPoint);
            }
            if (PlaneIntersectLineSegment(pPlane, pBoy, pBboy, ref pInterPoint, ref param))
            {
                intersectionList.Add(pInterPoint);
            }
            if (PlaneIntersectLineSegment(pPlane, pBoy, pByboz, ref pInterPoint, ref param))
            {
                intersectionList.Add(pInterPoint);
            }
            if (PlaneIntersectLineSegment(pPlane, pBoz, pBboz, ref pInterPoint, ref param))
            {
                intersectionList.Add(pInterPoint);
            }
            if (PlaneIntersectLineSegment(pPlane, pBoz, pByboz, ref pInterPoint, ref param))
            {
                intersectionList.Add(pInterPoint);
            }
            if (PlaneIntersectLineSegment(pPlane, pBboy, pBbyboz, ref pInterPoint, ref param))
            {
                intersectionList.Add(pInterPoint);
            }
            if (PlaneIntersectLineSegment(pPlane, pBboz, pBbyboz, ref pInterPoint, ref param))
            {
                intersectionList.Add(pInterPoint);
            }
            if (PlaneIntersectLineSegment(pPlane, pByboz, pBbyboz, ref pInterPoint, ref param))
            {
                intersectionList.Add(pInterPoint);
            }
            if (intersectionList.Count == 0) return false;

            return true;
        }

        /// <summary>
        /// Reports only whether the plane crosses any of the 12 edges, returning at the first hit;
        /// corners and edge order match the overload that collects points.
        /// </summary>
        public static bool PlaneIntersectBox(Plane3D pPlane, Rect3D box)
        {
            Point3D pBox = new Point3D(box.X + box.SizeX, box.Y, box.Z);
            Point3D pBoy = new Point3D(box.X, box.Y + box.SizeY, box.Z);
            Point3D pBoz = new Point3D(box.X, box.Y, box.Z + box.SizeZ);
            Point3D pBboy = new Point3D(box.X + box.SizeX, box.Y + box.SizeY, box.Z);
            Point3D pBboz = new Point3D(box.X + box.SizeX, box.Y, box.Z + box.SizeZ);
            Point3D pByboz = new Point3D(box.X, box.Y + box.SizeY, box.Z + box.SizeZ);
            Point3D pBbyboz = new Point3D(box.X + box.SizeX, box.Y + box.SizeY, box.Z + box.SizeZ);
            Point3D pBo = box.Location;

            Point3D pInterPoint = new Point3D();
            double param=0;
            
            if (PlaneIntersectLineSegment(pPlane, pBo, pBox, ref pInterPoint, ref param) )
            {
                return true;
            }
            if (PlaneIntersectLineSegment(pPlane, pBo, pBoy, ref pInterPoint, ref param) )
            {
                return true;
            }
            if (PlaneIntersectLineSegment(pPlane, pBo, pBoz, ref pInterPoint, ref param))
            {
                return true;
            }
            if (PlaneIntersectLineSegment(pPlane, pBox, pBboy, ref pInterPoint, ref param))
            {
                return true;
            }
            if (PlaneIntersectLineSegment(pPlane, pBox, pBboz, ref pInterPoint, ref param))
            {
                return true;
            }
            if (PlaneIntersectLineSegment(pPlane, pBoy, pBboy, ref pInterPoint, ref param))
            {
                return true;
            }
            if (PlaneIntersectLineSegment(pPlane, pBoy, pByboz, ref pInterPoint, ref param))
            {
                return true;
            }
            if (PlaneIntersectLineSegment(pPlane, pBoz, pBboz, ref pInterPoint, ref param))
            {
                return true;
            }
            if (PlaneIntersectLineSegment(pPlane, pBoz, pByboz, ref pInterPoint, ref param))
            {
                return true;
            }
            if (PlaneIntersectLineSegment(pPlane, pBboy, pBbyboz, ref pInterPoint, ref param))
            {
                return true;
            }
            if (PlaneIntersectLineSegment(pPlane, pBboz, pBbyboz, ref pInterPoint, ref param))
            {
                return true;
            }
            if (PlaneIntersectLineSegment(pPlane, pByboz, pBbyboz, ref pInterPoint, ref param))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// sliceList is cleared first, so it must not be null and earlier contents are always lost.
        /// The result is false when the model is not a Model3DGroup or when no surface yields any
        /// segment, and sliceList is then left empty.
        /// </summary>
        public static bool SliceCad(Plane3D pPlane, Model3D  modelGroup,ref System.Collections.Generic.List<Point3DCollection> sliceList)
        {
            sliceList.Clear();
            System.Windows.Media.Media3D.Model3DGroup M3dGroup = null;
            //判断是否为Cad模型对象
            if (!IsCadModel(modelGroup, ref M3dGroup))
            {
                return false;
            }

            //对每一个Cad表面进行切割，每切一个表面都需要进行合并
            System.Collections.Generic.List<Polyline3D> entireGroup = null;
            bool isParallel = CutAllSurfs(M3dGroup, pPlane, ref entireGroup);
            if (!isParallel)
            {
                return false;
            }
            // Each joined polyline becomes one point collection; a loop closed by merging ends
            // with a point equal, within Consts.Epsilon, to its first.
            FillPnt3DCollection(entireGroup, ref sliceList);
            return true;
        }

        private static bool CutAllSurfs(Model3DGroup M3dGroup, Plane3D pPlane, ref System.Collections.Generic.List<Polyline3D> entireGroup)
        {
            // entireGroup is replaced with a new list, so anything the caller passed in is
            // discarded.
            entireGroup = new System.Collections.Generic.List<Polyline3D>();
            System.Windows.Media.Media3D.MeshGeometry3D mg3d = null;
            System.Collections.Generic.List<Polyline3D> polylineGroup = null;
            // The foreach casts each child to GeometryModel3D, so a child of another type, such as
            // a light or a nested group, throws InvalidCastException; a GeometryModel3D whose
            // geometry is not a MeshGeometry3D is skipped.
            foreach (System.Windows.Media.Media3D.GeometryModel3D gometryModel3D in M3dGroup.Children)
            {
                mg3d = gometryModel3D.Geometry as System.Windows.Media.Media3D.MeshGeometry3D;
                if (mg3d == null)
                {
                    continue;
                }
                polylineGroup = new System.Collections.Generic.List<Polyline3D>();
                // The child's position in Children becomes the surface id stored on every segment;
                // the merge code drops a shared joint point only when both pieces carry the same
                // id. If one model instance appears twice in Children, IndexOf returns its first
                // position for both.
                int surfIndex = M3dGroup.Children.IndexOf(gometryModel3D);
                //对有面数据的表面进行求交
                CutOneSurf(mg3d, pPlane, ref polylineGroup, surfIndex);
                //当切割获得了面数据时，将其合并入总体面数据中
                if (polylineGroup.Count != 0)
                {
                    // Segments are already joined within the surface by CutOneSurf, and only the
                    // resulting polylines are merged into the running total, so pieces from
                    // different surfaces meet only here.
                    Merge(entireGroup, polylineGroup, Consts.Epsilon);
                }

            }
            // False only when no surface gave any segment, for example when the plane misses the
            // model or every triangle lies in the plane.
            if (entireGroup.Count == 0)
            {
                return false;
            }
            return true;
        }

        private static void FillPnt3DCollection(System.Collections.Generic.List<Polyline3D> entireGroup, ref System.Collections.Generic.List<Point3DCollection> sliceList)
        {
            Point3DCollection pnt3dCollection = null;
            foreach (Polyline3D polyline3D in entireGroup)
            {
                // A fresh collection per polyline, so the output shares no Point3DCollection
                // objects with the working polylines.
                pnt3dCollection = new Point3DCollection();
                foreach (Point3D pnt3D in polyline3D.Line)
                {
                    pnt3dCollection.Add(pnt3D);
                }
                // Polylines with no points are not emitted, so every entry in sliceList holds at
                // least one point.
                if (pnt3dCollection.Count != 0)
                {
                    sliceList.Add(pnt3dCollection);
                }
            }
        }

        /// <summary>
        /// Succeeds for any Model3DGroup whatever its children, handing the cast group back through
        /// M3dGroup; any other Model3D, or null, gives false with M3dGroup null.
        /// </summary>
        private static bool IsCadModel(Model3D modelGroup, ref System.Windows.Media.Media3D.Model3DGroup M3dGroup)
        {
            M3dGroup = modelGroup as System.Windows.Media.Media3D.Model3DGroup;
            if (M3dGroup == null)
            {
                return false;
            }
            if (M3dGroup == null || M3dGroup.GetType() == typeof(System.Windows.Media.Media3D.Light))
            {
                return false;
            }
            return true;
        }

        //求同一表面三角片与同一平面的交点
        private static bool CutOneSurf(System.Windows.Media.Media3D.MeshGeometry3D mg3d, Plane3D pPlane, ref System.Collections.Generic.List<Polyline3D> polylines, int surfIndex)
        {

            // Reads TriangleIndices three at a time, so the count must be a multiple of three, and
            // indexes Normals with the same indices as Positions, so the mesh must carry one
            // normal per position; otherwise the indexer throws. Always returns true, the result
            // being the segments added to polylines.
            for (int i = 0; i < mg3d.TriangleIndices.Count; i += 3)
            {
                //对每一个三角片求交点
                Point3DCollection pntFace = new Point3DCollection();
                Vector3DCollection normalFace = new Vector3DCollection();
                for (int j = 0; j < 3; j++)
                {
                    // Copies the corner positions and normals of triangle i/3 so the edge loop
                    // below can walk them by j.
                    pntFace.Add(mg3d.Positions[mg3d.TriangleIndices[i + j]]);
                    normalFace.Add(mg3d.Normals[mg3d.TriangleIndices[i + j]]);
                }
                int intersCount = 0;
                Point3DCollection tempPointCollection = new Point3DCollection();
                Vector3DCollection tempVectorCollection = new Vector3DCollection();
                // A triangle crossing the plane cuts exactly two of its edges. A plane through a
                // vertex hits two edges at the same point; that second crossing is not counted, so
                // the third edge is still tested.
                for (int j = 0; j < 3; j++)
                {
                    //当一边在平面两侧时表示存在交点
                    Point3D pSegS = pntFace[j];
                    // Edges run 0→1, 1→2 and 2→0, so param measures from pntFace[j] toward
                    // pntFace[(j+1)%3].
                    Point3D pSegE = pntFace[(j + 1) % 3];
                    Point3D resultPoint = new Point3D();
                    double param = 0;
                    if (PlaneIntersectLineSegment(pPlane, pSegS, pSegE, ref resultPoint, ref param)
                        && !(intersCount == 1 && IsEquals(tempPointCollection[0], resultPoint, Consts.Epsilon)))
                    {
                        //如果相交获取比例系数，求两个向量的加权平均值
                        Vector3D v1 = normalFace[j];
                        Vector3D v2 = normalFace[(j + 1) % 3];
                        // The normal at the hit blends the edge's two vertex normals by the same
                        // s; for s = 0.25 it is 0.75·v1 + 0.25·v2. The blend is not renormalised.
                        Vector3D w = (1 - param) * v1 + param * v2;
                        //存储相交点与相交点的法向量
                        tempPointCollection.Add(resultPoint);
                        tempVectorCollection.Add(w);
                        intersCount++;
                        // The loop stops as soon as two points are accepted.
                        if (intersCount == 2)
                        {
                            break;
                        }
                    }
                }
                //找到两个交点时存储为线段，并添加入总集合，否则不予处理
                if (intersCount == 2 && !IsEquals(tempPointCollection[0], tempPointCollection[1], Consts.Epsilon))
                {
                    // An edge lying in the plane is shared with the neighbouring triangle, which
                    // yields the same segment; FindSegment drops it when some polyline already
                    // holds the two points as neighbours, in either order.
                    if (!FindSegment(tempPointCollection[0], tempPointCollection[1], polylines))
                    {
                        // Each new piece starts as a two-point polyline tagged with the surface
                        // index and is joined into the list at once, so polylines holds chains
                        // rather than loose segments.
                        Polyline3D polyline3D = new Polyline3D();
                        polyline3D.Line.Add(tempPointCollection[0]);
                        polyline3D.Line.Add(tempPointCollection[1]);
                        polyline3D.SurfIndex = surfIndex;
                        MergePolyline(polylines, polyline3D, Consts.Epsilon);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Appends one 2D collection per 3D collection, in the same order, without clearing
        /// sliceList2D, which must not be null. Always returns true.
        /// </summary>
        public static bool Get2DSliceLines(System.Collections.Generic.List<Point3DCollection> sliceList3D, ref System.Collections.Generic.List<PointCollection> sliceList2D, Vector3D vec, Point3D anchor)
        {
            Matrix4D matrix = null;
            //以法向量vec为Z轴创建一个空间坐标系，origin为原点
            matrix = GetTransformMatrix(vec, anchor);
            foreach (Point3DCollection pntCollection in sliceList3D)
            {
                //进行坐标转换
                PointCollection coll2D = new PointCollection();
                foreach (Point3D pnt3D in pntCollection)
                {
                    Point3D pnt3D_t = matrix * pnt3D;
                    // Only X and Y of the transformed point are kept; Z is dropped without any
                    // check of its size.
                    Point pnt2D = new System.Windows.Point(pnt3D_t.X, pnt3D_t.Y);
                    coll2D.Add(pnt2D);
                }
                sliceList2D.Add(coll2D);
            }
            return true;
        }

        // 获得变换矩阵
        private static Matrix4D GetTransformMatrix(Vector3D helpvector, Point3D helppoint)
        {
            // CalculateTransformVector must fill the triad before setCoordSystem combines it with
            // helppoint.
            Matrix4D myHomomatrix = new Matrix4D();
            triad3 t = new triad3();
            // 获得变换矩阵
            CalculateTransformVector(t, helpvector);
            myHomomatrix.setCoordSystem(helppoint, t);
            return myHomomatrix;

        }

        // 计算变换映射矩阵
        private static void CalculateTransformVector(triad3 t, Vector3D helpvector)
        {
            // Order matters: X is derived from helpvector, Y is helpvector × X, and only then is
            // helpvector normalised as Z, which leaves directions unchanged. Because X is
            // perpendicular to helpvector, X × Y = Z, so the three unit axes form a right-handed
            // set. Vector3D is a struct, so normalising the parameter leaves the caller's vector
            // unchanged.
            t.I1 = GetSpaceAxisXVector(helpvector);
            t.I2 = GetSpaceAxisYVector(helpvector, t.I1);
            helpvector.Normalize();
            t.I3 = helpvector;
        }
        // 已知x、z轴求y轴
        private static Vector3D GetSpaceAxisYVector(Vector3D i_testvector, Vector3D m_SpaceAxisXVector)
        {
            // The cross product is perpendicular to both inputs and is normalised to unit length;
            // z = (0,0,1) with x = (1,0,0) gives y = (0,1,0).
            Vector3D m_SpaceAxisYVector = Vector3D.CrossProduct(i_testvector, m_SpaceAxisXVector);
            m_SpaceAxisYVector.Normalize();

            return m_SpaceAxisYVector;
        }



        // 已知z求x轴
        private static Vector3D GetSpaceAxisXVector(Vector3D i_testvector)
        {
            Vector3D m_SpaceAxisXVector = new Vector3D();
            // Picks an X axis lying in the world XY plane and perpendicular to the given Z
            // direction. When that direction is almost the world Z axis, any horizontal vector
            // fits and (1,0,0) is used; the 1e-06 cutoff is fixed and independent of
            // Consts.Epsilon.
            if (Math.Abs(i_testvector.X) < 1e-06 && Math.Abs(i_testvector.Y) < 1e-06)
            {
                m_SpaceAxisXVector.X = 1;
                m_SpaceAxisXVector.Y = 0;
                m_SpaceAxisXVector.Z = 0;
            }
            else if (Math.Abs(i_testvector.Y) < 1e-06)
            {
                // With Y near zero the direction lies in the XZ plane, so (0,±1,0) is
                // perpendicular to it; the sign is −1 for positive X and +1 otherwise.
                m_SpaceAxisXVector.X = 0;
                if (i_testvector.X > 0d)
                {
                    m_SpaceAxisXVector.Y = -1;
                }
                else
                {
                    m_SpaceAxisXVector.Y = 1;
                }
                m_SpaceAxisXVector.Z = 0;
            }
            else
            {
                // Otherwise X is ±1 with the sign of the direction's Y, and Y is chosen so that
                // X·zx + Y·zy is zero. Example: z = (1,1,0) gives X = 1 and Y = −1, normalised to
                // (0.7071, −0.7071, 0), which also meets the (0,−1,0) of the branch above as zy
                // approaches zero.
                if (i_testvector.Y > 0)
                {
                    m_SpaceAxisXVector.X = 1;
                }
                else
                {
                    m_SpaceAxisXVector.X = -1;
                }
                m_SpaceAxisXVector.Y = -m_SpaceAxisXVector.X * i_testvector.X / i_testvector.Y;
                m_SpaceAxisXVector.Z = 0;
            }
            m_SpaceAxisXVector.Normalize();
            return m_SpaceAxisXVector;
        }

        #region  Merge Polyline
        private static void Merge(System.Collections.Generic.List<Polyline3D> entireGroup, System.Collections.Generic.List<Polyline3D> polylineGroup, double tolerance)
        {
            // Joins each polyline of polylineGroup into entireGroup one after another;
            // polylineGroup itself is only read.
            int count = polylineGroup.Count;
            for (int i = 0; i < count; i++)
            {
                MergePolyline(entireGroup, polylineGroup[i], tolerance);
            }
        }

        private static void MergePolyline(System.Collections.Generic.List<Polyline3D> sliceList, Polyline3D slice, double tolerance)
        {
            // Tries slice against existing entries in order; the first entry with an end matching
            // one of slice's ends absorbs slice's points in place, slice itself is not stored, and
            // the grown entry is then offered to later entries. countBefore, not the live Count,
            // tells afterwards whether the loop ran out without a match, since the chain step can
            // shrink the list.
            int countBefore = sliceList.Count;
            //将折线进行依次合并
            int i = 0;
            for (; i < countBefore; i++)
            {
                EMergePosition mergePosition = MergePolyline(sliceList[i], slice, tolerance);
                if (mergePosition != EMergePosition.NOT_MERGED)
                {
                    MergePolyline(sliceList, i, mergePosition, tolerance);//要合并的多条线也需要进行依次合并,已合并过一次，不需要再合并
                    break;
                }
            }
            //若没找到对应点，则新放一条
            if (i == countBefore)
            {
                // No open entry matched either end of slice, so it starts a new chain.
                sliceList.Add(slice);
            }
        }

        //合并列表中polylineIndexMerge之后的线
        private static bool MergePolyline(System.Collections.Generic.List<Polyline3D> polylineMergeGroup, int polylineIndexMerge, EMergePosition mergePosition, double tolerance)
        {
            // Called after the entry at polylineIndexMerge has absorbed a new piece; it tries to
            // join that entry's new free end to one later entry, folding the grown entry into it
            // and removing it so the list shrinks by one. A polyline that the last join closed has
            // no free end and returns true at once.
            bool merged = false;
            Polyline3D polyline2DMerged = polylineMergeGroup[polylineIndexMerge];
            if (CheckPolylineClose(polyline2DMerged.Line, tolerance))
            {
                return true;
            }
            Point3D connectPointMerged;
            // The free end to match is the one that came from the absorbed piece: START results
            // end with that piece's last point, END results begin with its first point.
            if (mergePosition == EMergePosition.MERGE_POLYLINE_START)
            {
                //需要合并部分的尾点
                int countMerged = polyline2DMerged.Line.Count;
                connectPointMerged = polyline2DMerged.Line[countMerged - 1];
            }
            else
            {
                //需要合并部分的头点
                connectPointMerged = polyline2DMerged.Line[0];
            }
            int countGroup = polylineMergeGroup.Count;
            // Only entries after polylineIndexMerge are searched, since earlier ones were already
            // compared with both ends of the new piece in the caller's loop and matched neither.
            // At most one further join is made per call.
            for (int i = polylineIndexMerge + 1; i < countGroup; i++)
            {
                if (ConnectsTo(polylineMergeGroup[i], connectPointMerged, tolerance))
                {
                    //其他折线合并指定折线
                    MergePolyline(polylineMergeGroup[i], polyline2DMerged, tolerance);
                    // The grown polyline's points now live inside polylineMergeGroup[i], so its
                    // own entry is removed; because polylineIndexMerge is lower than i, the
                    // absorbing entry shifts down one place.
                    RemoveAt(polylineMergeGroup, polylineIndexMerge);
                    merged = true;
                    break;

                }
            }
            return merged;
        }

        //将polyline2与polyline1合并
        private static EMergePosition MergePolyline(Polyline3D pPoints1, Polyline3D pPoints2, double tolerance)
        {
            // Adds pPoints2's points to the front or back of pPoints1 in place when an end of one
            // equals an end of the other within tolerance, reversing pPoints1 when needed so the
            // shared ends meet; pPoints2 is left unchanged. pPoints1's start is tried, then its
            // end, each against pPoints2's start and then end, and the first match wins.
            EMergePosition status = EMergePosition.NOT_MERGED;
            // A closed polyline has no free end, so if either is closed nothing is merged.
            if (CheckPolylineClose(pPoints1.Line, tolerance) || CheckPolylineClose(pPoints2.Line, tolerance))
            {
                return EMergePosition.NOT_MERGED;
            }
            int countF1 = pPoints1.Line.Count;
            int countF2 = pPoints2.Line.Count;
            for (int i = 0; i < 2; i++)
            {
                if (status != EMergePosition.NOT_MERGED)
                {
                    break;
                }
                int index1 = (i == 0 ? 0 : countF1 - 1);//折线1
                Point3D pnt1 = pPoints1.Line[index1];
                for (int j = 0; j < 2; j++)
                {
                    int index2 = (j == 0 ? 0 : countF2 - 1);//折线2
                    Point3D pnt2 = pPoints2.Line[index2];
                    if (IsEquals(pnt1, pnt2, tolerance))
                    {
                        int surfIndex1 = pPoints1.SurfIndex;
                        int surfIndex2 = pPoints2.SurfIndex;
                        if (i == 0)
                        {
                            if (j == 0)
                            {
                                Reverse(pPoints1.Line);
                                // Both starts match: pPoints1 is reversed so the shared point is
                                // last, giving reversed pPoints1 followed by pPoints2. Within one
                                // surface pPoints1's copy of the shared point is removed; across
                                // surfaces both copies stay, so the joint appears twice in a row.
                                if (surfIndex1 == surfIndex2)
                                {
                                    pPoints1.Line.RemoveAt(countF1 - 1);
                                }
                                Append(pPoints1.Line, pPoints2.Line);
                                status = EMergePosition.MERGE_POLYLINE_START;
                            }
                            else
                            {
                                // pPoints1's start meets pPoints2's end: pPoints2 goes in front,
                                // giving pPoints2 then pPoints1, with pPoints1's copy of the
                                // shared point removed when surfaces match.
                                if (surfIndex1 == surfIndex2)
                                {
                                    pPoints1.Line.RemoveAt(0);
                                }
                                InsertAt(pPoints1.Line, pPoints2.Line);
                                status = EMergePosition.MERGE_POLYLINE_END;
                            }
                        }
                        else
                        {
                            if (j == 0)
                            {
                                // pPoints1's end meets pPoints2's start: pPoints1 then pPoints2.
                                // Example within one surface: [A,B] and [B,C] leave [A] after the
                                // removal and then [A,B,C].
                                if (surfIndex1 == surfIndex2)
                                {
                                    pPoints1.Line.RemoveAt(countF1 - 1);
                                }
                                Append(pPoints1.Line, pPoints2.Line);
                                status = EMergePosition.MERGE_POLYLINE_START;
                            }
                            else
                            {
                                // Both ends match: pPoints1 is reversed so the shared point is
                                // first, then pPoints2 goes in front, so the result runs along
                                // pPoints2 and then back along pPoints1.
                                Reverse(pPoints1.Line);
                                if (surfIndex1 == surfIndex2)
                                {
                                    pPoints1.Line.RemoveAt(0);
                                }
                                InsertAt(pPoints1.Line, pPoints2.Line);
                                status = EMergePosition.MERGE_POLYLINE_END;
                            }
                        }
                        // Leaves the inner loop after the first matching pair; the outer loop then
                        // exits through its status check.
                        break;
                    }
                }

            }
            return status;
        }

        //找到点位置
        private static bool FindSegment(Point3D pnt1, Point3D pnt2, System.Collections.Generic.List<Polyline3D> sliceList)
        {
            // True when some polyline holds pnt1 and pnt2 as adjacent points, in either order; the
            // search stops at the first such polyline.
            bool bfind = false;
            foreach (Polyline3D polyLine in sliceList)
            {
                bfind = FindSegment(polyLine.Line, pnt1, pnt2);
                if (bfind)
                {
                    break;
                }
            }
            return bfind;
        }

        //找到线段
        private static bool FindSegment(Point3DCollection pntColl, Point3D pnt1, Point3D pnt2)
        {
            // Checks the points just before and just after every occurrence of pnt1, which covers
            // both directions; the tolerance is always Consts.Epsilon.
            bool bfind = false;
            for (int i = 0; i < pntColl.Count; i++)
            {
                Point3D pnt = pntColl[i];
                if (IsEquals(pnt, pnt1, Consts.Epsilon))
                {
                    if (i > 0)
                    {
                        Point3D pnt1_t = pntColl[i - 1];
                        if (IsEquals(pnt2, pnt1_t, Consts.Epsilon))
                        {
                            bfind = true;
                            break;
                        }
                    }
                    if (i < (pntColl.Count - 1))
                    {
                        Point3D pnt1_t = pntColl[i + 1];
                        if (IsEquals(pnt2, pnt1_t, Consts.Epsilon))
                        {
                            bfind = true;
                            break;
                        }
                    }
                }
            }
            return bfind;
        }

        //移除
        private static void RemoveAt(System.Collections.Generic.List<Polyline3D> polylineMergeGroup, int polylineIndexMerge)
        {
            polylineMergeGroup.RemoveAt(polylineIndexMerge);
        }

        //连接到
        private static bool ConnectsTo(Polyline3D polyline3D, Point3D point, double tolerance)
        {
            // Closed polylines never connect, an empty one connects to any point, and otherwise
            // the point must equal the first or the last point within tolerance.
            bool mergeStatus = false;
            if (CheckPolylineClose(polyline3D.Line, tolerance))
            {
                return false;
            }
            int count = polyline3D.Line.Count;
            Point3DCollection tempPointCollection = polyline3D.Line;
            if (count > 0)
            {
                if (IsEquals(tempPointCollection[0], point, tolerance))
                {
                    mergeStatus = true;
                }
                else
                {
                    int index2 = count - 1;
                    if (IsEquals(tempPointCollection[index2], point, tolerance))
                    {
                        mergeStatus = true;
                    }
                }
            }
            else
            {
                mergeStatus = true;
            }
            return mergeStatus;
        }

        //检查折线闭合
        private static bool CheckPolylineClose(Point3DCollection polyline, double tolerance)
        {
            // Fewer than three points never counts as closed, so a two-point piece with equal ends
            // is still open; otherwise first and last must match within tolerance, as in
            // [A,B,C,A].
            bool closeWay = false;
            int count = polyline.Count;
            if (count < 3)
            {
                return false;
            }
            if (IsEquals(polyline[0], polyline[count - 1], tolerance))
            {
                closeWay = true;
            }
            return closeWay;
        }

        //插入在
        private static void InsertAt(Point3DCollection pPoints1, Point3DCollection pPoints2)
        {
            // Inserting pPoints2 from its last point down to its first, each at index 0, keeps its
            // order: [C,D] with [A,B] becomes [B,C,D] and then [A,B,C,D].
            for (int i = pPoints2.Count - 1; i > -1; i--)
            {
                pPoints1.Insert(0, pPoints2[i]);
            }
        }

        private static void Append(Point3DCollection pPoints1, Point3DCollection pPoints2)
        {
            foreach (Point3D pnt in pPoints2)
            {
                pPoints1.Add(pnt);
            }
        }

        private static void Reverse(Point3DCollection pPoints1)
        {
            // Reverses the same collection object rather than returning a new one, so every holder
            // of the polyline sees the new order; the copy is needed because the collection is
            // cleared before it is refilled.
            System.Collections.Generic.List<Point3D> list = new System.Collections.Generic.List<Point3D>();
            foreach (Point3D pnt in pPoints1)
            {
                list.Add(pnt);
            }
            list.Reverse();
            pPoints1.Clear();
            foreach (Point3D pnt in list)
            {
                pPoints1.Add(pnt);
            }
        }

        //等于
        private static bool IsEquals(Point3D pnt1, Point3D pnt2, double epsilon)
        {
            // Compares each axis separately, a box test rather than a distance: with epsilon
            // 0.0001, points 0.00008 apart on every axis are equal although their distance is
            // about 0.000139. The bounds are inclusive.
            if (Math.Abs(pnt1.X - pnt2.X) > epsilon)
            {
                return false;
            }
            if (Math.Abs(pnt1.Y - pnt2.Y) > epsilon)
            {
                return false;
            }
            if (Math.Abs(pnt1.Z - pnt2.Z) > epsilon)
            {
                return false;
            }
            return true;
        }
        #endregion
        #endregion
        /// <summary>
        /// Reflects across a coordinate plane by negating the single component along that plane's
        /// normal: XOY negates Z, XOZ negates Y and YOZ negates X. A CorrdsPlane value not listed
        /// in the switch returns the zero vector.
        /// </summary>
        public static Vector3D MirrorVector3D(Vector3D target, CorrdsPlane mirror)
        {
            Vector3D vecRet = new Vector3D();
            switch (mirror)
            {
                case CorrdsPlane.XOY:
                    vecRet.X = target.X;
                    vecRet.Y = target.Y;
                    vecRet.Z = -target.Z;
                    break;
                case CorrdsPlane.XOZ:
                    vecRet.X = target.X;
                    vecRet.Y = -target.Y;
                    vecRet.Z = target.Z;
                    break;
                case CorrdsPlane.YOZ:
                    vecRet.X = -target.X;
                    vecRet.Y = target.Y;
                    vecRet.Z = target.Z;
                    break;
            }
            return vecRet;
        }
        /// <summary>
        /// The same reflection applied to a point; an unlisted CorrdsPlane value returns (0,0,0).
        /// </summary>
        public static Point3D MirrorVector3D(Point3D target, CorrdsPlane mirror)
        {
            Point3D pointRet = new Point3D();
            switch (mirror)
            {
                case CorrdsPlane.XOY:
                    pointRet.X = target.X;
                    pointRet.Y = target.Y;
                    pointRet.Z = -target.Z;
                    break;
                case CorrdsPlane.XOZ:
                    pointRet.X = target.X;
                    pointRet.Y = -target.Y;
                    pointRet.Z = target.Z;
                    break;
                case CorrdsPlane.YOZ:
                    pointRet.X = -target.X;
                    pointRet.Y = target.Y;
                    pointRet.Z = target.Z;
                    break;
            }
            return pointRet;
        }
    }

    /// <summary>
    /// Holds shared numeric settings in static fields; the instance constructor adds nothing.
    /// </summary>
    public class Consts
    {
        public Consts()
        {
        }
        /// <summary>
        /// The tolerance for the parallel test, point equality and end matching in
        /// HelperSectionCut; it is a mutable static, so assigning it changes all of them at once.
        /// </summary>
        public static double Epsilon = 0.0001;
        /// <summary>
        /// 96 / 25.4 is a double division, about 3.7795 units per millimetre at 96 per inch, so 10
        /// mm gives about 37.8.
        /// </summary>
        public static double MMToDPI = 96 / 25.4;//96dpi/25.4mm

        /// <summary>
        /// Units per inch at the same 96-per-inch scale.
        /// </summary>
        public static double InchToDPI = 96;
    }

}
