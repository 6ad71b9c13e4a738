// Stand-in for the CAD system (not the real SDK): solids (prisms between two polygons), the solid cursor provider and the solid module's host strings.
using System;
using System.Collections.Generic;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.CyVisu.Collections;
using Cad.CyVisu.Public;

namespace Cad.CySolid
{
    public partial interface ISolidCursorProvider
    {
        Solid CreateSolid();
    }

    /// <summary>A solid as its boundary faces (the host's boundary representation, without the modelling kernel).</summary>
    [Serializable]
    public partial class Solid : IDisposable
    {
        public enum PolyBoxAutoFaceOrientation
        {
            None,
            Outside,
            Inside
        }

        private readonly List<Poly3> faces = new List<Poly3>();

        public IList<Poly3> Faces => faces;

        /// <summary>Builds the prism between a bottom and a top polygon with the same number of points.</summary>
        public void PolyBox(Poly3 bottom, Poly3 top)
        {
            PolyBox(bottom, top, PolyBoxAutoFaceOrientation.Outside, 0, 0, 0);
        }

        public void PolyBox(Poly3 bottom, Poly3 top, PolyBoxAutoFaceOrientation orientation, int bottomMaterial, int topMaterial, int sideMaterial)
        {
            if (bottom == null || top == null)
            {
                throw new ArgumentNullException(bottom == null ? nameof(bottom) : nameof(top));
            }
            if (bottom.Points.Count != top.Points.Count)
            {
                throw new ArgumentException("Bottom and top polygon must have the same number of points.");
            }
            faces.Clear();
            faces.Add(new Poly3(bottom));
            faces.Add(new Poly3(top));
            int count = bottom.Points.Count;
            for (int i = 0; i < count; i++)
            {
                int next = (i + 1) % count;
                Poly3 side = new Poly3();
                side.Points.Add(new Vector3(bottom.Points[i].x, bottom.Points[i].y, bottom.Points[i].z));
                side.Points.Add(new Vector3(bottom.Points[next].x, bottom.Points[next].y, bottom.Points[next].z));
                side.Points.Add(new Vector3(top.Points[next].x, top.Points[next].y, top.Points[next].z));
                side.Points.Add(new Vector3(top.Points[i].x, top.Points[i].y, top.Points[i].z));
                side.Closed = true;
                faces.Add(side);
            }
        }

        public BBox3 GetBounds()
        {
            double minX = double.MaxValue, minY = double.MaxValue, minZ = double.MaxValue;
            double maxX = double.MinValue, maxY = double.MinValue, maxZ = double.MinValue;
            foreach (Poly3 face in faces)
            {
                foreach (Vector3 p in face.Points)
                {
                    minX = Math.Min(minX, p.x);
                    minY = Math.Min(minY, p.y);
                    minZ = Math.Min(minZ, p.z);
                    maxX = Math.Max(maxX, p.x);
                    maxY = Math.Max(maxY, p.y);
                    maxZ = Math.Max(maxZ, p.z);
                }
            }
            if (faces.Count == 0)
            {
                return new BBox3(new Vector3(0.0, 0.0, 0.0), new Vector3(0.0, 0.0, 0.0));
            }
            return new BBox3(new Vector3(minX, minY, minZ), new Vector3(maxX, maxY, maxZ));
        }

        /// <summary>A scene node holding the faces, with the first material of the list.</summary>
        public ISceneNode VisualizationObject(MaterialList materials)
        {
            IGeometryNode node = SceneManager.CreateGeometryNode();
            node.Name = "Solid";
            if (materials != null && materials.Count > 0)
            {
                node.Material = materials[0];
            }
            foreach (Poly3 face in faces)
            {
                node.AddPolygon(new Poly3Ex(face));
            }
            return node;
        }

        public void Dispose()
        {
            faces.Clear();
        }
    }

    /// <summary>Host strings of the solid module.</summary>
    public static partial class ResourceHelper
    {
        private static readonly Dictionary<string, string> strings = new Dictionary<string, string>
        {
            { "strStatusToolChooseGridField", "Choose a field of a raster element" },
        };

        public static string GetString(string name)
        {
            return strings.TryGetValue(name, out string text) ? text : name;
        }
    }
}
