// Stand-in for the CAD system (not the real SDK): planes with a local XY frame, and the 3D line/ray/box/triangle types.
using System;
using System.Collections.Generic;
using Cad.CyMath.Geo3D;

namespace Cad.CyMath
{
    /// Plane through Origin with unit Normal. Its local frame: X axis horizontal (Z x Normal) unless the
    /// plane is (nearly) horizontal, then world X projected; Y = Normal x X; local Z = Normal.
    [Serializable]
    public partial class Plane
    {
        private Vector3 normal = Vector3.unitZ;
        private Vector3 origin = new Vector3();

        public Plane()
        {
        }

        public Plane(Vector3 normal, Vector3 point)
        {
            Normal = normal;
            origin = new Vector3(point);
        }

        public Plane(Plane source)
        {
            CopyValuesFrom(source);
        }

        /// Plane of a polygon: normal after the polygon's winding (right hand), through its first point.
        public Plane(Poly3 poly)
        {
            Vector3 n = poly.GetNewellNormal();
            if (n.Length > 1e-12)
            {
                Normal = n;
            }
            if (poly.Points.Count > 0)
            {
                origin = new Vector3(poly.Points[0]);
            }
        }

        public Vector3 Normal
        {
            get { return new Vector3(normal); }
            set
            {
                Vector3 n = value.GetNormalized();
                normal = n.Length > 0 ? n : Vector3.unitZ;
            }
        }

        /// Signed distance of the plane from the world origin along Normal (Normal . p = D).
        public double D => Vector3.Dot(normal, origin);

        public Vector3 GetPointInPlane() => new Vector3(origin);

        public double Distance(Vector3 point) => Vector3.Dot(normal, point) - D;

        public Vector3 Project(Vector3 point) => point - normal * Distance(point);

        public Vector3 XAxis
        {
            get
            {
                double h = Math.Sqrt(normal.x * normal.x + normal.y * normal.y);
                if (h < 1e-3)
                {
                    return (Vector3.unitX - normal * normal.x).GetNormalized();
                }
                return Vector3.Cross(Vector3.unitZ, normal) / h;
            }
        }

        public Vector3 YAxis => Vector3.Cross(normal, XAxis);

        /// Local (plane XY) to world.
        public Matrix4 CreateMatrix() => Matrix4.FromAxes(XAxis, YAxis, Normal, origin);

        /// World to local (plane XY, z = distance from the plane).
        public Matrix4 CreateInverseMatrix() => CreateMatrix().Inverse();

        /// Intersection with the ray's line.
        public IntersectionResult Intersection(Ray ray)
        {
            IntersectionResult result = new IntersectionResult();
            if (ray == null || ray.origin == null || ray.direction == null)
            {
                return result;
            }
            double denom = Vector3.Dot(normal, ray.direction);
            if (Math.Abs(denom) < 1e-12)
            {
                return result;
            }
            double t = (D - Vector3.Dot(normal, ray.origin)) / denom;
            result.IsIntersecting = true;
            result.Intersection3 = ray.origin + ray.direction * t;
            return result;
        }

        /// Intersection line of two planes.
        public IntersectionResult Intersection(Plane other)
        {
            IntersectionResult result = new IntersectionResult();
            if (other is null)
            {
                return result;
            }
            Vector3 n2 = other.normal;
            Vector3 u = Vector3.Cross(normal, n2);
            double uu = Vector3.Dot(u, u);
            if (uu < 1e-18)
            {
                return result;
            }
            Vector3 p0 = (Vector3.Cross(n2, u) * D + Vector3.Cross(u, normal) * other.D) / uu;
            result.IsIntersecting = true;
            result.IntersectionLine = new Line3(p0, p0 + u.GetNormalized());
            return result;
        }

        public void CopyValuesFrom(Plane source)
        {
            normal = new Vector3(source.normal);
            origin = new Vector3(source.origin);
        }

        /// Same plane with the same orientation (within tolerance).
        public static bool operator ==(Plane a, Plane b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (a is null || b is null)
            {
                return false;
            }
            return a.normal.NearEqual(b.normal) && Math.Abs(a.D - b.D) < 1e-5;
        }

        public static bool operator !=(Plane a, Plane b) => !(a == b);

        public override bool Equals(object obj) => obj is Plane p && this == p;

        public override int GetHashCode() => 0;

        public override string ToString() => "Plane normal " + normal + " through " + origin;
    }
}

namespace Cad.CyMath.Geo3D
{
    [Serializable]
    public partial class Line3
    {
        public Vector3 p1;
        public Vector3 p2;

        public Line3() : this(new Vector3(), new Vector3())
        {
        }

        public Line3(Vector3 p1, Vector3 p2)
        {
            this.p1 = new Vector3(p1);
            this.p2 = new Vector3(p2);
        }

        public double Length => (p2 - p1).Length;

        /// Closest point on the (infinite) line; null for a degenerate line.
        public Vector3 Project(Vector3 point)
        {
            Vector3 d = p2 - p1;
            double dd = Vector3.Dot(d, d);
            if (point == null || dd < 1e-24)
            {
                return null;
            }
            return p1 + d * (Vector3.Dot(point - p1, d) / dd);
        }
    }

    [Serializable]
    public partial class Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray() : this(new Vector3(), Vector3.unitZ)
        {
        }

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = new Vector3(origin);
            this.direction = new Vector3(direction);
        }
    }

    public partial class IntersectionResult
    {
        public bool IsIntersecting { get; set; }

        public Vector3 Intersection3 { get; set; }

        public Line3 IntersectionLine { get; set; }
    }

    /// Axis aligned box. Width = X extent, Depth = Y extent, Height = Z extent.
    [Serializable]
    public partial class BBox3
    {
        public Vector3 min = new Vector3();
        public Vector3 max = new Vector3();

        public BBox3()
        {
        }

        public BBox3(Vector3 min, Vector3 max)
        {
            this.min = new Vector3(min);
            this.max = new Vector3(max);
        }

        /// Box around the points (an empty box at the origin when there are none).
        public static BBox3 FromPoints(IEnumerable<Vector3> points)
        {
            BBox3 box = null;
            foreach (Vector3 p in points)
            {
                if (box == null)
                {
                    box = new BBox3(p, p);
                    continue;
                }
                box.min = new Vector3(Math.Min(box.min.x, p.x), Math.Min(box.min.y, p.y), Math.Min(box.min.z, p.z));
                box.max = new Vector3(Math.Max(box.max.x, p.x), Math.Max(box.max.y, p.y), Math.Max(box.max.z, p.z));
            }
            return box ?? new BBox3();
        }

        public Vector3 BoxMin => min;

        public Vector3 BoxMax => max;

        public double Width => max.x - min.x;

        public double Depth => max.y - min.y;

        public double Height => max.z - min.z;

        public Vector3 GetCenter() => (min + max) / 2.0;

        /// Transforms the eight corners and takes the box around them.
        public void Transform(Matrix4 matrix)
        {
            List<Vector3> corners = new List<Vector3>();
            foreach (double x in new[] { min.x, max.x })
            {
                foreach (double y in new[] { min.y, max.y })
                {
                    foreach (double z in new[] { min.z, max.z })
                    {
                        corners.Add(matrix.TransformPoint(new Vector3(x, y, z)));
                    }
                }
            }
            BBox3 box = FromPoints(corners);
            min = box.min;
            max = box.max;
        }

        public override string ToString() => min + " - " + max;
    }

    [Serializable]
    public partial class Triangle3
    {
        public Vector3 p1;
        public Vector3 p2;
        public Vector3 p3;

        public Triangle3() : this(new Vector3(), new Vector3(), new Vector3())
        {
        }

        public Triangle3(Vector3 p1, Vector3 p2, Vector3 p3)
        {
            this.p1 = new Vector3(p1);
            this.p2 = new Vector3(p2);
            this.p3 = new Vector3(p3);
        }

        public void Transform(Matrix4 matrix)
        {
            p1 = matrix.TransformPoint(p1);
            p2 = matrix.TransformPoint(p2);
            p3 = matrix.TransformPoint(p3);
        }
    }
}
