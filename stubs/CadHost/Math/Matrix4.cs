// Stand-in for the CAD system (not the real SDK): 4x4 matrices (column vectors, p' = M * p) and Transform3D.
using System;

namespace Cad.CyMath
{
    [Serializable]
    public partial class Matrix4
    {
        // row-major: m[row * 4 + col]; translation in column 3
        private readonly double[] m = new double[16];

        public Matrix4()
        {
            m[0] = m[5] = m[10] = m[15] = 1.0;
        }

        public Matrix4(Matrix4 source)
        {
            Array.Copy(source.m, m, 16);
        }

        public double this[int row, int col]
        {
            get { return m[row * 4 + col]; }
            set { m[row * 4 + col] = value; }
        }

        public static Matrix4 Translation(double x, double y, double z)
        {
            Matrix4 r = new Matrix4();
            r[0, 3] = x;
            r[1, 3] = y;
            r[2, 3] = z;
            return r;
        }

        public static Matrix4 Scaling(double x, double y, double z)
        {
            Matrix4 r = new Matrix4();
            r[0, 0] = x;
            r[1, 1] = y;
            r[2, 2] = z;
            return r;
        }

        /// Rotation by angle (radians, right hand) about an axis through the origin.
        public static Matrix4 Rotation(Vector3 axis, double angle)
        {
            Vector3 a = axis.GetNormalized();
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            Matrix4 r = new Matrix4();
            r[0, 0] = t * a.x * a.x + c;
            r[0, 1] = t * a.x * a.y - s * a.z;
            r[0, 2] = t * a.x * a.z + s * a.y;
            r[1, 0] = t * a.x * a.y + s * a.z;
            r[1, 1] = t * a.y * a.y + c;
            r[1, 2] = t * a.y * a.z - s * a.x;
            r[2, 0] = t * a.x * a.z - s * a.y;
            r[2, 1] = t * a.y * a.z + s * a.x;
            r[2, 2] = t * a.z * a.z + c;
            return r;
        }

        /// Matrix mapping the local axes onto the given world axes and origin.
        public static Matrix4 FromAxes(Vector3 xAxis, Vector3 yAxis, Vector3 zAxis, Vector3 origin)
        {
            Matrix4 r = new Matrix4();
            Vector3[] axes = { xAxis, yAxis, zAxis, origin };
            for (int c = 0; c < 4; c++)
            {
                r[0, c] = axes[c].x;
                r[1, c] = axes[c].y;
                r[2, c] = axes[c].z;
            }
            return r;
        }

        /// (a * b) applied to p is a(b(p)).
        public static Matrix4 operator *(Matrix4 a, Matrix4 b)
        {
            Matrix4 r = new Matrix4();
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    double sum = 0;
                    for (int k = 0; k < 4; k++)
                    {
                        sum += a[i, k] * b[k, j];
                    }
                    r[i, j] = sum;
                }
            }
            return r;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            double w = m[12] * p.x + m[13] * p.y + m[14] * p.z + m[15];
            if (Math.Abs(w) < 1e-15)
            {
                w = 1.0;
            }
            return new Vector3((m[0] * p.x + m[1] * p.y + m[2] * p.z + m[3]) / w,
                               (m[4] * p.x + m[5] * p.y + m[6] * p.z + m[7]) / w,
                               (m[8] * p.x + m[9] * p.y + m[10] * p.z + m[11]) / w);
        }

        public Vector3 TransformVector(Vector3 v)
        {
            return new Vector3(m[0] * v.x + m[1] * v.y + m[2] * v.z,
                               m[4] * v.x + m[5] * v.y + m[6] * v.z,
                               m[8] * v.x + m[9] * v.y + m[10] * v.z);
        }

        /// Inverse by Gauss-Jordan elimination; a singular matrix gives the identity.
        public Matrix4 Inverse()
        {
            double[,] a = new double[4, 8];
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    a[i, j] = this[i, j];
                }
                a[i, 4 + i] = 1.0;
            }
            for (int col = 0; col < 4; col++)
            {
                int pivot = col;
                for (int r = col + 1; r < 4; r++)
                {
                    if (Math.Abs(a[r, col]) > Math.Abs(a[pivot, col]))
                    {
                        pivot = r;
                    }
                }
                if (Math.Abs(a[pivot, col]) < 1e-15)
                {
                    return new Matrix4();
                }
                for (int j = 0; j < 8; j++)
                {
                    double tmp = a[col, j];
                    a[col, j] = a[pivot, j];
                    a[pivot, j] = tmp;
                }
                double p = a[col, col];
                for (int j = 0; j < 8; j++)
                {
                    a[col, j] /= p;
                }
                for (int r = 0; r < 4; r++)
                {
                    if (r == col || a[r, col] == 0.0)
                    {
                        continue;
                    }
                    double f = a[r, col];
                    for (int j = 0; j < 8; j++)
                    {
                        a[r, j] -= f * a[col, j];
                    }
                }
            }
            Matrix4 result = new Matrix4();
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    result[i, j] = a[i, 4 + j];
                }
            }
            return result;
        }

        /// Splits matrix = T * R * Shear * S into its parts (filled into the given vectors):
        /// scale factors, translation, rotation angles (radians, R = Rz * Ry * Rx) and shear (xy, xz, yz).
        public static void Decompose(Matrix4 matrix, Vector3 scale, Vector3 translation, Vector3 rotation, Vector3 shear)
        {
            translation.x = matrix[0, 3];
            translation.y = matrix[1, 3];
            translation.z = matrix[2, 3];
            Vector3 c0 = new Vector3(matrix[0, 0], matrix[1, 0], matrix[2, 0]);
            Vector3 c1 = new Vector3(matrix[0, 1], matrix[1, 1], matrix[2, 1]);
            Vector3 c2 = new Vector3(matrix[0, 2], matrix[1, 2], matrix[2, 2]);

            scale.x = c0.Length;
            c0 = c0.GetNormalized();
            double shxy = Vector3.Dot(c0, c1);
            c1 = c1 - c0 * shxy;
            scale.y = c1.Length;
            c1 = c1.GetNormalized();
            double shxz = Vector3.Dot(c0, c2);
            c2 = c2 - c0 * shxz;
            double shyz = Vector3.Dot(c1, c2);
            c2 = c2 - c1 * shyz;
            scale.z = c2.Length;
            c2 = c2.GetNormalized();
            shear.x = scale.y > 0 ? shxy / scale.y : 0;
            shear.y = scale.z > 0 ? shxz / scale.z : 0;
            shear.z = scale.z > 0 ? shyz / scale.z : 0;

            if (Vector3.Dot(c0, Vector3.Cross(c1, c2)) < 0)
            {
                scale.x = -scale.x;
                scale.y = -scale.y;
                scale.z = -scale.z;
                c0 = -c0;
                c1 = -c1;
                c2 = -c2;
            }

            // R = [c0 c1 c2]; R[2,0] = -sin(ry)
            rotation.y = Math.Asin(Math.Max(-1.0, Math.Min(1.0, -c0.z)));
            if (Math.Abs(Math.Cos(rotation.y)) > 1e-9)
            {
                rotation.x = Math.Atan2(c1.z, c2.z);
                rotation.z = Math.Atan2(c0.y, c0.x);
            }
            else
            {
                rotation.x = Math.Atan2(-c2.y, c1.y);
                rotation.z = 0;
            }
        }
    }

    /// A transformation built up step by step; each step is applied after the ones before it.
    [Serializable]
    public partial class Transform3D
    {
        private Matrix4 matrix = new Matrix4();

        public Transform3D()
        {
        }

        public Transform3D(Transform3D source)
        {
            matrix = new Matrix4(source.matrix);
        }

        public Matrix4 Matrix
        {
            get { return matrix; }
            set { matrix = value != null ? new Matrix4(value) : new Matrix4(); }
        }

        public void Reset()
        {
            matrix = new Matrix4();
        }

        public void Transform(Matrix4 m)
        {
            matrix = m * matrix;
        }

        public void Scale(double sx, double sy)
        {
            Scale(sx, sy, 1.0);
        }

        public void Scale(double sx, double sy, double sz)
        {
            Transform(Matrix4.Scaling(sx, sy, sz));
        }

        /// Rotation about the Z axis (texture plane).
        public void Rotate(double angle)
        {
            RotateZ(angle);
        }

        public void RotateX(double angle)
        {
            Transform(Matrix4.Rotation(Vector3.unitX, angle));
        }

        public void RotateY(double angle)
        {
            Transform(Matrix4.Rotation(Vector3.unitY, angle));
        }

        public void RotateZ(double angle)
        {
            Transform(Matrix4.Rotation(Vector3.unitZ, angle));
        }

        public void Move(double dx, double dy)
        {
            Move(dx, dy, 0.0);
        }

        public void Move(double dx, double dy, double dz)
        {
            Transform(Matrix4.Translation(dx, dy, dz));
        }

        public void Move(Vector3 delta)
        {
            Move(delta.x, delta.y, delta.z);
        }

        public void MoveBy(double dx, double dy, double dz)
        {
            Move(dx, dy, dz);
        }

        /// Sets the translation part.
        public void MoveTo(double x, double y)
        {
            matrix[0, 3] = x;
            matrix[1, 3] = y;
        }

        public void MoveTo(Vector3 position)
        {
            matrix[0, 3] = position.x;
            matrix[1, 3] = position.y;
            matrix[2, 3] = position.z;
        }
    }
}
