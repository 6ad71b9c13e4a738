// Stand-in for the CAD system (not the real SDK): lists of polygons, triangles and texture transforms.
using System;
using System.Collections.Generic;
using System.Linq;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;

namespace Cad.CyMath.Collections
{
    [Serializable]
    public partial class Poly2List : List<Poly2>
    {
        public BBox2 GetBBox() => BBox2.FromPoints(this.SelectMany(p => p.Points));
    }

    [Serializable]
    public partial class Poly2ExList : List<Poly2Ex>
    {
        public void Translate(Vector2 delta)
        {
            foreach (Poly2Ex poly in this)
            {
                poly.Translate(delta);
            }
        }
    }

    [Serializable]
    public partial class Poly3ExList : List<Poly3Ex>
    {
        /// Sum of the areas (holes subtracted).
        public double Area => this.Sum(p => p.Area);

        public BBox3 GetBBox() => BBox3.FromPoints(this.SelectMany(p => p.Contours).SelectMany(c => c.Points));

        public void Transform(Matrix4 matrix)
        {
            foreach (Poly3Ex poly in this)
            {
                poly.Transform(matrix);
            }
        }

        public void Translate(Vector3 delta)
        {
            foreach (Poly3Ex poly in this)
            {
                poly.Translate(delta);
            }
        }

        /// Rotation by angle (radians) about the axis through center.
        public void Rotate(Vector3 center, Vector3 axis, double angle)
        {
            Transform(Matrix4.Translation(center.x, center.y, center.z) * Matrix4.Rotation(axis, angle)
                      * Matrix4.Translation(-center.x, -center.y, -center.z));
        }
    }

    [Serializable]
    public partial class Triangle3List : List<Triangle3>
    {
    }

    [Serializable]
    public partial class Transform3DList : List<Transform3D>
    {
        public Transform3DList()
        {
        }

        public Transform3DList(int capacity) : base(capacity)
        {
        }

        /// Replaces the entries by copies of the source's entries.
        public void CopyValuesFrom(Transform3DList source)
        {
            if (source == this)
            {
                return;
            }
            Clear();
            if (source != null)
            {
                AddRange(source.Select(t => new Transform3D(t)));
            }
        }
    }
}
