// Stand-in for the CAD system (not the real SDK): 3D polygons (Poly3) and 3D polygons with holes (Poly3Ex).
using System;
using System.Collections.Generic;
using System.Linq;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo2D;
using Clipper2Lib;

namespace Cad.CyMath.Geo3D
{
    [Serializable]
    public partial class Poly3
    {
        private List<Vector3> points = new List<Vector3>();

        public Poly3()
        {
        }

        public Poly3(Poly3 source)
        {
            source.CopyValuesTo(this);
        }

        /// The 2D polygon in the plane z = 0.
        public Poly3(Poly2 source)
        {
            foreach (Vector2 p in source.Points)
            {
                points.Add(new Vector3(p.x, p.y, 0.0));
            }
            Closed = source.Closed;
        }

        public List<Vector3> Points => points;

        public bool Closed { get; set; }

        /// Rectangle in the plane through p0 with the given normal, with p0 and p1 (projected) as opposite
        /// corners, wound counterclockwise about the normal.
        public static Poly3 CreateShapeRectangular(Vector3 p0, Vector3 p1, Vector3 normal)
        {
            Plane plane = new Plane(normal, p0);
            Vector3 q = plane.CreateInverseMatrix().TransformPoint(p1);
            List<Vector3> local = new List<Vector3>
            {
                new Vector3(0, 0, 0), new Vector3(q.x, 0, 0), new Vector3(q.x, q.y, 0), new Vector3(0, q.y, 0)
            };
            if (q.x * q.y < 0)
            {
                local.Reverse(1, 3);
            }
            Matrix4 toWorld = plane.CreateMatrix();
            Poly3 poly = new Poly3 { Closed = true };
            foreach (Vector3 p in local)
            {
                poly.points.Add(toWorld.TransformPoint(p));
            }
            return poly;
        }

        /// Newell normal: direction after the winding (right hand), length = twice the area.
        public Vector3 GetNewellNormal()
        {
            Vector3 n = new Vector3();
            for (int i = 0; i < points.Count; i++)
            {
                Vector3 a = points[i], b = points[(i + 1) % points.Count];
                n.x += (a.y - b.y) * (a.z + b.z);
                n.y += (a.z - b.z) * (a.x + b.x);
                n.z += (a.x - b.x) * (a.y + b.y);
            }
            return n;
        }

        public double Area => GetNewellNormal().Length / 2.0;

        public bool IsValid => GetPolygonPlane() != null;

        /// The polygon's plane, or null when it has no area.
        public Plane GetPolygonPlane()
        {
            if (points.Count < 3 || GetNewellNormal().Length < 1e-12)
            {
                return null;
            }
            return new Plane(this);
        }

        /// Orientation as seen from the positive side of the axis the polygon faces most.
        public Util.WindingRule Winding
        {
            get
            {
                Vector3 n = GetNewellNormal();
                double c = Math.Abs(n.z) >= Math.Abs(n.x) && Math.Abs(n.z) >= Math.Abs(n.y) ? n.z
                         : Math.Abs(n.y) >= Math.Abs(n.x) ? n.y : n.x;
                if (Math.Abs(c) < 1e-12)
                {
                    return Util.WindingRule.Undefined;
                }
                return c > 0 ? Util.WindingRule.CounterClockwise : Util.WindingRule.Clockwise;
            }
            set
            {
                Util.WindingRule current = Winding;
                if (value != Util.WindingRule.Undefined && current != Util.WindingRule.Undefined && current != value)
                {
                    Revert();
                }
            }
        }

        public void Revert()
        {
            points.Reverse();
        }

        /// Removes repeated points and points on the straight line between their neighbours.
        public void RemoveUnnecessaryPoints()
        {
            points = GeoUtil.NecessaryPoints(points, Closed).Select(i => points[i]).ToList();
        }

        public void CopyValuesTo(Poly3 destination)
        {
            if (destination == this)
            {
                return;
            }
            destination.points = points.Select(p => new Vector3(p)).ToList();
            destination.Closed = Closed;
        }

        public void Transform(Matrix4 matrix)
        {
            for (int i = 0; i < points.Count; i++)
            {
                points[i] = matrix.TransformPoint(points[i]);
            }
        }

        public void Translate(Vector3 delta)
        {
            Translate(delta.x, delta.y, delta.z);
        }

        public void Translate(double dx, double dy, double dz)
        {
            for (int i = 0; i < points.Count; i++)
            {
                points[i] = new Vector3(points[i].x + dx, points[i].y + dy, points[i].z + dz);
            }
        }

        /// Centre of area (the mean of the points for a polygon without area).
        public Vector3 GetCenter()
        {
            Plane plane = GetPolygonPlane();
            if (plane == null)
            {
                Vector3 sum = new Vector3();
                foreach (Vector3 p in points)
                {
                    sum = sum + p;
                }
                return points.Count > 0 ? sum / points.Count : sum;
            }
            Poly2 flat = ToLocal(plane.CreateInverseMatrix(), out double z);
            Vector2 c = flat.GetCenter();
            return plane.CreateMatrix().TransformPoint(new Vector3(c.x, c.y, z));
        }

        /// Extent along the X axis of the polygon's own plane.
        public double FlatWidth => GetFlatBox().Width;

        /// Extent along the Y axis of the polygon's own plane.
        public double FlatHeight => GetFlatBox().Height;

        /// Point in the polygon's plane (within 1 mm) and inside its contour (or on it, if includeBoundary).
        public bool IsPointInside(Vector3 point, bool includeBoundary, bool closedContour)
        {
            Plane plane = GetPolygonPlane();
            if (plane == null || point == null || Math.Abs(plane.Distance(point)) > 1e-3)
            {
                return false;
            }
            Matrix4 toLocal = plane.CreateInverseMatrix();
            Vector3 q = toLocal.TransformPoint(point);
            return ToLocal(toLocal, out _).IsPointInside(new Vector2(q.x, q.y), includeBoundary, closedContour);
        }

        /// The polygon in the local XY coordinates of the given matrix; z = mean local z.
        internal Poly2 ToLocal(Matrix4 toLocal, out double z)
        {
            Poly2 flat = new Poly2 { Closed = Closed };
            z = 0;
            foreach (Vector3 p in points)
            {
                Vector3 q = toLocal.TransformPoint(p);
                flat.Points.Add(new Vector2(q.x, q.y));
                z += q.z;
            }
            if (points.Count > 0)
            {
                z /= points.Count;
            }
            return flat;
        }

        private BBox2 GetFlatBox()
        {
            Plane plane = GetPolygonPlane();
            return plane == null ? new BBox2() : ToLocal(plane.CreateInverseMatrix(), out _).GetBBox();
        }
    }

    /// Polygon with holes: Contours[0] is the outer contour, the others are holes.
    [Serializable]
    public partial class Poly3Ex
    {
        private List<Poly3> contours = new List<Poly3>();

        public Poly3Ex()
        {
        }

        public Poly3Ex(Poly3 outer)
        {
            contours.Add(new Poly3(outer));
        }

        public Poly3Ex(Poly3Ex source)
        {
            source.CopyValuesTo(this);
        }

        /// The 2D polygon in the plane z = 0.
        public Poly3Ex(Poly2Ex source)
        {
            foreach (Poly2 contour in source.Contours)
            {
                contours.Add(new Poly3(contour));
            }
        }

        public List<Poly3> Contours => contours;

        public Poly3 this[int index]
        {
            get { return contours[index]; }
            set { contours[index] = value; }
        }

        /// Outer area minus the holes.
        public double Area
        {
            get
            {
                double area = 0;
                for (int i = 0; i < contours.Count; i++)
                {
                    area += i == 0 ? contours[i].Area : -contours[i].Area;
                }
                return area;
            }
        }

        public Plane GetPolygonPlane() => contours.Count > 0 ? contours[0].GetPolygonPlane() : null;

        public BBox3 GetBBox() => BBox3.FromPoints(contours.SelectMany(c => c.Points));

        public void Transform(Matrix4 matrix)
        {
            foreach (Poly3 contour in contours)
            {
                contour.Transform(matrix);
            }
        }

        public void Translate(Vector3 delta)
        {
            foreach (Poly3 contour in contours)
            {
                contour.Translate(delta);
            }
        }

        public void CopyValuesTo(Poly3Ex destination)
        {
            if (destination == this)
            {
                return;
            }
            destination.contours = contours.Select(c => new Poly3(c)).ToList();
        }

        /// Triangles covering the area (holes left out), wound like the outer contour: the area is cut into
        /// slabs at the points' local y values; each piece of a slab is a trapezoid, split as a fan.
        public Triangle3List Triangulate()
        {
            Triangle3List result = new Triangle3List();
            Plane plane = GetPolygonPlane();
            if (plane == null)
            {
                return result;
            }
            Matrix4 toLocal = plane.CreateInverseMatrix();
            Matrix4 toWorld = plane.CreateMatrix();
            PathsD paths = new PathsD();
            SortedSet<double> ys = new SortedSet<double>();
            double minX = double.MaxValue, maxX = double.MinValue;
            Poly2 outer = contours[0].ToLocal(toLocal, out double z);
            foreach (Poly3 contour in contours)
            {
                Poly2 flat = contour == contours[0] ? outer : contour.ToLocal(toLocal, out _);
                PathD path = new PathD();
                foreach (Vector2 p in flat.Points)
                {
                    path.Add(new PointD(p.x, p.y));
                    ys.Add(Math.Round(p.y, 6));
                    minX = Math.Min(minX, p.x);
                    maxX = Math.Max(maxX, p.x);
                }
                paths.Add(path);
            }
            List<double> yl = ys.ToList();
            for (int i = 0; i + 1 < yl.Count; i++)
            {
                PathsD slab = new PathsD
                {
                    Clipper.MakePath(new[] { minX - 1, yl[i], maxX + 1, yl[i], maxX + 1, yl[i + 1], minX - 1, yl[i + 1] })
                };
                foreach (PathD piece in Clipper.BooleanOp(ClipType.Intersection, paths, slab, FillRule.EvenOdd, 6))
                {
                    for (int k = 1; k + 1 < piece.Count; k++)
                    {
                        result.Add(new Triangle3(toWorld.TransformPoint(new Vector3(piece[0].x, piece[0].y, z)),
                                                 toWorld.TransformPoint(new Vector3(piece[k].x, piece[k].y, z)),
                                                 toWorld.TransformPoint(new Vector3(piece[k + 1].x, piece[k + 1].y, z))));
                    }
                }
            }
            return result;
        }
    }

    internal static class GeoUtil
    {
        /// Indices of the points to keep: repeated points and points within 1e-6 of the line between
        /// their neighbours are left out.
        internal static List<int> NecessaryPoints(IList<Vector3> input, bool closed)
        {
            List<int> keep = new List<int>();
            for (int i = 0; i < input.Count; i++)
            {
                if (keep.Count == 0 || !input[keep[keep.Count - 1]].NearEqual(input[i], 1e-7))
                {
                    keep.Add(i);
                }
            }
            if (closed && keep.Count > 1 && input[keep[0]].NearEqual(input[keep[keep.Count - 1]], 1e-7))
            {
                keep.RemoveAt(keep.Count - 1);
            }
            bool changed = true;
            while (changed && keep.Count > 2)
            {
                changed = false;
                for (int i = closed ? 0 : 1; i < (closed ? keep.Count : keep.Count - 1) && keep.Count > 2; i++)
                {
                    Vector3 p = input[keep[i]];
                    Vector3 prev = input[keep[(i - 1 + keep.Count) % keep.Count]];
                    Vector3 next = input[keep[(i + 1) % keep.Count]];
                    Vector3 d = next - prev;
                    double len = d.Length;
                    double dist = len < 1e-12 ? (p - prev).Length : Vector3.Cross(d, p - prev).Length / len;
                    if (dist < 1e-6)
                    {
                        keep.RemoveAt(i);
                        changed = true;
                        i--;
                    }
                }
            }
            return keep;
        }
    }
}
