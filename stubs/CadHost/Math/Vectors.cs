// Stand-in for the CAD system (not the real SDK): 2D/3D vectors and the math helper class Util.
using System;
using System.Globalization;

namespace Cad.CyMath
{
    [Serializable]
    public partial class Vector2
    {
        public double x;
        public double y;

        public Vector2()
        {
        }

        public Vector2(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public Vector2(Vector2 source) : this(source.x, source.y)
        {
        }

        public Vector2(Vector3 source) : this(source.x, source.y)
        {
        }

        public static Vector2 zeroVector => new Vector2();

        public double Length => Math.Sqrt(x * x + y * y);

        public bool NearEqual(Vector2 other, double tolerance = Util.Epsilon)
        {
            return other != null && Math.Abs(x - other.x) <= tolerance && Math.Abs(y - other.y) <= tolerance;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, double f) => new Vector2(a.x * f, a.y * f);
        public static Vector2 operator *(double f, Vector2 a) => a * f;
        public static Vector2 operator /(Vector2 a, double f) => new Vector2(a.x / f, a.y / f);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###})", x, y);
    }

    [Serializable]
    public partial class Vector3
    {
        public double x;
        public double y;
        public double z;

        public Vector3()
        {
        }

        public Vector3(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(Vector3 source) : this(source.x, source.y, source.z)
        {
        }

        public static Vector3 zeroVector => new Vector3();
        public static Vector3 unitX => new Vector3(1, 0, 0);
        public static Vector3 unitY => new Vector3(0, 1, 0);
        public static Vector3 unitZ => new Vector3(0, 0, 1);

        public double Length => Math.Sqrt(x * x + y * y + z * z);

        public Vector3 GetNormalized()
        {
            double l = Length;
            return l < 1e-15 ? new Vector3() : new Vector3(x / l, y / l, z / l);
        }

        public static double Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        public static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public bool NearEqual(Vector3 other, double tolerance = Util.Epsilon)
        {
            return other != null && Math.Abs(x - other.x) <= tolerance && Math.Abs(y - other.y) <= tolerance
                && Math.Abs(z - other.z) <= tolerance;
        }

        public void CopyValuesTo(Vector3 destination)
        {
            destination.x = x;
            destination.y = y;
            destination.z = z;
        }

        /// Transforms this point in place.
        public void Transform(Matrix4 matrix)
        {
            Vector3 p = matrix.TransformPoint(this);
            x = p.x;
            y = p.y;
            z = p.z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, double f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 operator *(double f, Vector3 a) => a * f;
        public static Vector3 operator /(Vector3 a, double f) => new Vector3(a.x / f, a.y / f, a.z / f);

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", x, y, z);
    }

    public static partial class Util
    {
        public const double Epsilon = 1e-6;

        /// Orientation of a polygon (several names for one value, as the callers use them).
        public enum WindingRule
        {
            Undefined = 0,
            CounterClockwise = 1,
            Anticlock = 1,
            PositiveOrientation = 1,
            Outer = 1,
            Clockwise = 2,
            Clock = 2,
            NegativeOrientation = 2,
            Inner = 2
        }

        public enum AxisType
        {
            X,
            Y,
            Z
        }

        public static double Round(double value, int digits) => Math.Round(value, digits, MidpointRounding.AwayFromZero);

        public static int RoundToInt(double value) => (int)Math.Round(value, MidpointRounding.AwayFromZero);

        public static double Abs(double value) => Math.Abs(value);

        public static double DegreesToRadians(double degrees) => degrees * Math.PI / 180.0;
    }
}
