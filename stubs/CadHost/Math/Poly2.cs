// Stand-in for the CAD system (not the real SDK): 2D polygons (Poly2, Poly2Ex with holes), lines, boxes and
// Poly2Clipper, which hands the boolean operations on to the Clipper2 package.
using System;
using System.Collections.Generic;
using System.Linq;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo3D;
using Clipper2Lib;

namespace Cad.CyMath.Geo2D
{
    [Serializable]
    public partial class Poly2
    {
        private List<Vector2> points = new List<Vector2>();

        public Poly2()
        {
        }

        public Poly2(Poly2 source)
        {
            source.CopyValuesTo(this);
        }

        /// Projection of a 3D polygon along the given axis (Z: x/y, Y: x/z, X: y/z).
        public Poly2(Poly3 source, Util.AxisType axis)
        {
            foreach (Vector3 p in source.Points)
            {
                points.Add(axis == Util.AxisType.Z ? new Vector2(p.x, p.y)
                         : axis == Util.AxisType.Y ? new Vector2(p.x, p.z) : new Vector2(p.y, p.z));
            }
            Closed = source.Closed;
        }

        /// The triangle projected along Z.
        public Poly2(Triangle3 triangle)
        {
            points.Add(new Vector2(triangle.p1));
            points.Add(new Vector2(triangle.p2));
            points.Add(new Vector2(triangle.p3));
            Closed = true;
        }

        public List<Vector2> Points => points;

        public bool Closed { get; set; }

        /// Closed counterclockwise rectangle with the two points as opposite corners.
        public static Poly2 CreateRectangle(Vector2 p0, Vector2 p1)
        {
            return new BBox2(new Vector2(Math.Min(p0.x, p1.x), Math.Min(p0.y, p1.y)),
                             new Vector2(Math.Max(p0.x, p1.x), Math.Max(p0.y, p1.y))).CreatePolygon();
        }

        public void AddPoint(Vector2 point)
        {
            points.Add(point);
        }

        /// Shoelace area: positive when counterclockwise.
        public double SignedArea
        {
            get
            {
                double a = 0;
                for (int i = 0; i < points.Count; i++)
                {
                    Vector2 p = points[i], q = points[(i + 1) % points.Count];
                    a += p.x * q.y - q.x * p.y;
                }
                return a / 2.0;
            }
        }

        public double Area => Math.Abs(SignedArea);

        public Util.WindingRule Winding
        {
            get
            {
                double a = SignedArea;
                return Math.Abs(a) < 1e-15 ? Util.WindingRule.Undefined
                     : a > 0 ? Util.WindingRule.CounterClockwise : Util.WindingRule.Clockwise;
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
            List<Vector3> p3 = points.Select(p => new Vector3(p.x, p.y, 0)).ToList();
            points = GeoUtil.NecessaryPoints(p3, Closed).Select(i => points[i]).ToList();
        }

        public int EdgeCount => points.Count < 2 ? 0 : (Closed ? points.Count : points.Count - 1);

        /// Fills edge with the points of edge index (from point index to the next one).
        public void GetEdge(int index, Line2 edge)
        {
            edge.p1 = new Vector2(points[index]);
            edge.p2 = new Vector2(points[(index + 1) % points.Count]);
        }

        /// Moves each edge parallel by its distance (positive: into the polygon; for an open polyline: to the
        /// left of it) and joins neighbouring edges at the intersections of their new lines.
        public void MoveEdgesParallelEx(double[] distances)
        {
            int n = points.Count, edges = EdgeCount;
            if (edges == 0)
            {
                return;
            }
            double side = Closed && SignedArea < 0 ? -1.0 : 1.0;
            Vector2[] dir = new Vector2[edges];
            Vector2[] shift = new Vector2[edges];
            for (int i = 0; i < edges; i++)
            {
                Vector2 d = points[(i + 1) % n] - points[i];
                double len = d.Length;
                dir[i] = len > 1e-12 ? d / len : new Vector2();
                double dist = distances != null && i < distances.Length ? distances[i] : 0.0;
                shift[i] = new Vector2(-dir[i].y, dir[i].x) * (side * dist);
            }
            List<Vector2> result = new List<Vector2>();
            for (int v = 0; v < n; v++)
            {
                int eIn = Closed ? (v - 1 + n) % n : v - 1;
                int eOut = v < edges ? v : -1;
                if (eIn < 0)
                {
                    result.Add(points[v] + shift[eOut]);
                    continue;
                }
                if (eOut < 0)
                {
                    result.Add(points[v] + shift[eIn]);
                    continue;
                }
                Vector2 a = points[v] + shift[eIn], b = points[v] + shift[eOut];
                double cross = Cross(dir[eIn], dir[eOut]);
                if (Math.Abs(cross) < 1e-9)
                {
                    result.Add(b);
                    continue;
                }
                double t = Cross(b - a, dir[eOut]) / cross;
                result.Add(a + dir[eIn] * t);
            }
            points = result;
        }

        /// Point inside the (closed) contour, or on it if includeBoundary.
        public bool IsPointInside(Vector2 point, bool includeBoundary, bool closedContour)
        {
            int n = points.Count;
            if (n < 3 || point == null)
            {
                return false;
            }
            bool inside = false;
            for (int i = 0, j = n - 1; i < n; j = i++)
            {
                Vector2 a = points[j], b = points[i];
                if (DistanceToSegment(point, a, b) < 1e-7)
                {
                    return includeBoundary;
                }
                if ((b.y > point.y) != (a.y > point.y)
                    && point.x < (a.x - b.x) * (point.y - b.y) / (a.y - b.y) + b.x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        /// All points strictly inside other, and no edges crossing.
        public bool IsInside(Poly2 other)
        {
            return points.Count > 0 && points.All(p => other.IsPointInside(p, false, true)) && !IsIntersecting(other);
        }

        /// Some edge of this polygon crosses an edge of other (touching or overlapping does not count).
        public bool IsIntersecting(Poly2 other)
        {
            for (int i = 0; i < points.Count; i++)
            {
                Vector2 a = points[i], b = points[(i + 1) % points.Count];
                for (int j = 0; j < other.points.Count; j++)
                {
                    Vector2 c = other.points[j], d = other.points[(j + 1) % other.points.Count];
                    double d1 = Cross(b - a, c - a), d2 = Cross(b - a, d - a);
                    double d3 = Cross(d - c, a - c), d4 = Cross(d - c, b - c);
                    if (((d1 > 1e-12 && d2 < -1e-12) || (d1 < -1e-12 && d2 > 1e-12))
                        && ((d3 > 1e-12 && d4 < -1e-12) || (d3 < -1e-12 && d4 > 1e-12)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public void Translate(Vector2 delta)
        {
            for (int i = 0; i < points.Count; i++)
            {
                points[i] = points[i] + delta;
            }
        }

        /// Centre of area (the mean of the points for a polygon without area).
        public Vector2 GetCenter()
        {
            double a = SignedArea;
            Vector2 c = new Vector2();
            if (Math.Abs(a) < 1e-12)
            {
                foreach (Vector2 p in points)
                {
                    c = c + p;
                }
                return points.Count > 0 ? c / points.Count : c;
            }
            for (int i = 0; i < points.Count; i++)
            {
                Vector2 p = points[i], q = points[(i + 1) % points.Count];
                double f = p.x * q.y - q.x * p.y;
                c.x += (p.x + q.x) * f;
                c.y += (p.y + q.y) * f;
            }
            return c / (6.0 * a);
        }

        public BBox2 GetBBox() => BBox2.FromPoints(points);

        public void CopyValuesTo(Poly2 destination)
        {
            if (destination == this)
            {
                return;
            }
            destination.points = points.Select(p => new Vector2(p)).ToList();
            destination.Closed = Closed;
        }

        public bool NearEqual(Poly2 other)
        {
            if (other == null || other.points.Count != points.Count)
            {
                return false;
            }
            for (int i = 0; i < points.Count; i++)
            {
                if (!points[i].NearEqual(other.points[i]))
                {
                    return false;
                }
            }
            return true;
        }

        internal static double Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

        private static double DistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 d = b - a;
            double dd = d.x * d.x + d.y * d.y;
            double t = dd < 1e-24 ? 0 : Math.Max(0, Math.Min(1, ((p.x - a.x) * d.x + (p.y - a.y) * d.y) / dd));
            return (p - (a + d * t)).Length;
        }
    }

    /// Polygon with holes: Contours[0] is the outer contour, the others are holes.
    [Serializable]
    public partial class Poly2Ex
    {
        private Poly2List contours = new Poly2List();

        public Poly2Ex()
        {
        }

        public Poly2Ex(Poly2 outer)
        {
            contours.Add(new Poly2(outer));
        }

        public Poly2Ex(Poly2Ex source)
        {
            source.CopyValuesTo(this);
        }

        public Poly2List Contours => contours;

        public Poly2 this[int index]
        {
            get { return contours[index]; }
            set { contours[index] = value; }
        }

        public void AddContour(Poly2 contour)
        {
            contours.Add(contour);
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

        /// Inside (or on) the outer contour and not strictly inside a hole.
        public bool IsPointInside(Vector2 point)
        {
            if (contours.Count == 0 || !contours[0].IsPointInside(point, true, true))
            {
                return false;
            }
            return !contours.Skip(1).Any(h => h.IsPointInside(point, false, true));
        }

        /// Centre of the area (holes subtracted).
        public Vector2 GetCenter()
        {
            if (contours.Count == 0)
            {
                return new Vector2();
            }
            double area = Area;
            if (Math.Abs(area) < 1e-12)
            {
                return contours[0].GetCenter();
            }
            Vector2 sum = new Vector2();
            for (int i = 0; i < contours.Count; i++)
            {
                double a = i == 0 ? contours[i].Area : -contours[i].Area;
                sum = sum + contours[i].GetCenter() * a;
            }
            return sum / area;
        }

        public void Translate(Vector2 delta)
        {
            foreach (Poly2 contour in contours)
            {
                contour.Translate(delta);
            }
        }

        public BBox2 GetBBox() => contours.GetBBox();

        public void CopyValuesTo(Poly2Ex destination)
        {
            if (destination == this)
            {
                return;
            }
            destination.contours = new Poly2List();
            destination.contours.AddRange(contours.Select(c => new Poly2(c)));
        }

        public bool NearEqual(Poly2Ex other)
        {
            if (other == null || other.contours.Count != contours.Count)
            {
                return false;
            }
            for (int i = 0; i < contours.Count; i++)
            {
                if (!contours[i].NearEqual(other.contours[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }

    [Serializable]
    public partial class Line2
    {
        public Vector2 p1;
        public Vector2 p2;

        public Line2() : this(new Vector2(), new Vector2())
        {
        }

        public Line2(Vector2 p1, Vector2 p2)
        {
            this.p1 = new Vector2(p1);
            this.p2 = new Vector2(p2);
        }

        public double Length => (p2 - p1).Length;
    }

    /// Axis aligned 2D box. Width = X extent, Height = Y extent.
    [Serializable]
    public partial class BBox2
    {
        public Vector2 min = new Vector2();
        public Vector2 max = new Vector2();

        public BBox2()
        {
        }

        public BBox2(Vector2 min, Vector2 max)
        {
            this.min = new Vector2(min);
            this.max = new Vector2(max);
        }

        /// Box around the points (an empty box at the origin when there are none).
        public static BBox2 FromPoints(IEnumerable<Vector2> points)
        {
            BBox2 box = null;
            foreach (Vector2 p in points)
            {
                if (box == null)
                {
                    box = new BBox2(p, p);
                    continue;
                }
                box.min = new Vector2(Math.Min(box.min.x, p.x), Math.Min(box.min.y, p.y));
                box.max = new Vector2(Math.Max(box.max.x, p.x), Math.Max(box.max.y, p.y));
            }
            return box ?? new BBox2();
        }

        public double Width => max.x - min.x;

        public double Height => max.y - min.y;

        public Vector2 GetCenter() => (min + max) / 2.0;

        /// The box as a closed counterclockwise rectangle.
        public Poly2 CreatePolygon()
        {
            Poly2 poly = new Poly2 { Closed = true };
            poly.Points.Add(new Vector2(min.x, min.y));
            poly.Points.Add(new Vector2(max.x, min.y));
            poly.Points.Add(new Vector2(max.x, max.y));
            poly.Points.Add(new Vector2(min.x, max.y));
            return poly;
        }
    }

    /// Boolean operations on polygons, done by Clipper2 (even-odd filling, 1e-6 precision).
    public static partial class Poly2Clipper
    {
        public enum OperationType
        {
            Intersection = 0,
            And = 0,
            Union = 1,
            Or = 1,
            Difference = 2,
            Xor = 3
        }

        /// Result contours, outer contours first (largest first), then holes. Never empty: an empty result is
        /// one empty polygon, so that callers may take [0].
        public static Poly2List Clip(OperationType operation, Poly2 subject, Poly2 clip)
        {
            Poly2List result = new Poly2List();
            result.AddRange(Run(operation, ToPaths(subject), ToPaths(clip)));
            if (result.Count == 0)
            {
                result.Add(new Poly2 { Closed = true });
            }
            return result;
        }

        /// Result as one polygon with holes: Contours[0] the largest outer contour.
        public static Poly2Ex Clip(OperationType operation, Poly2Ex subject, Poly2Ex clip)
        {
            Poly2Ex result = new Poly2Ex();
            foreach (Poly2 contour in Run(operation, ToPaths(subject?.Contours), ToPaths(clip?.Contours)))
            {
                result.AddContour(contour);
            }
            return result;
        }

        private static PathsD ToPaths(params Poly2[] polys) => ToPaths((IEnumerable<Poly2>)polys);

        private static PathsD ToPaths(IEnumerable<Poly2> polys)
        {
            PathsD paths = new PathsD();
            foreach (Poly2 poly in polys ?? Enumerable.Empty<Poly2>())
            {
                if (poly != null && poly.Points.Count >= 3)
                {
                    PathD path = new PathD();
                    path.AddRange(poly.Points.Select(p => new PointD(p.x, p.y)));
                    paths.Add(path);
                }
            }
            return paths;
        }

        private static List<Poly2> Run(OperationType operation, PathsD subject, PathsD clip)
        {
            ClipType type = operation == OperationType.Intersection ? ClipType.Intersection
                          : operation == OperationType.Union ? ClipType.Union
                          : operation == OperationType.Difference ? ClipType.Difference : ClipType.Xor;
            PathsD solution = Clipper.BooleanOp(type, subject, clip, FillRule.EvenOdd, 6);
            return solution.Select(path =>
                {
                    Poly2 poly = new Poly2 { Closed = true };
                    poly.Points.AddRange(path.Select(p => new Vector2(p.x, p.y)));
                    return poly;
                })
                .OrderBy(p => p.SignedArea > 0 ? 0 : 1)
                .ThenByDescending(p => p.Area)
                .ToList();
        }
    }
}
