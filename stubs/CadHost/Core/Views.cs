// Stand-in for the CAD system (not the real SDK): views of a document, their view maps (view ray) and view managers (the objects shown), snap information and the plain visual objects that cursors draw into.
using System;
using System.Collections.Generic;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo3D;
using Cad.CyVisu.Public;

namespace Cad.CyCore
{
    public partial interface IView
    {
        Document Document { get; }

        BFoil ActiveFoil { get; }

        bool IsGraphicView { get; }

        IViewMapGeo ViewMap { get; }
    }

    // A graphic (3D) view of a document.
    public partial class View : IView
    {
        public View(Document document)
        {
            Document = document;
            ViewMap = new ViewMap3D(this, new ViewMan3D(document));
        }

        public Document Document { get; }

        public BFoil ActiveFoil
        {
            get { return Document?.ActiveFoil; }
        }

        public bool IsGraphicView
        {
            get { return true; }
        }

        public IViewMapGeo ViewMap { get; set; }
    }

    public partial interface IViewMapGeo
    {
        IView View { get; }

        ViewMan ViewMan { get; }
    }

    // Maps the view's screen to the world: the view looks along ViewDirection.
    public partial class ViewMapGeo : IViewMapGeo
    {
        public ViewMapGeo(IView view, ViewMan viewMan)
        {
            View = view;
            ViewMan = viewMan;
        }

        public IView View { get; }

        public ViewMan ViewMan { get; }

        // Direction the view looks in (world); from above by default.
        public Vector3 ViewDirection { get; set; } = new Vector3(0, 0, -1);

        // The ray of the view through the world point: along ViewDirection, starting far before the point.
        public Ray GetViewRay(Vector3 point)
        {
            if (point == null)
            {
                return null;
            }

            Vector3 direction = new Vector3(ViewDirection);
            return new Ray(point - direction * 1000.0, direction);
        }
    }

    public partial class ViewMap3D : ViewMapGeo
    {
        private readonly List<VisuObject3D> visuObjects = new List<VisuObject3D>();

        public ViewMap3D(IView view, ViewMan viewMan)
            : base(view, viewMan)
        {
        }

        // What cursors drew since the last ClearVisuObjects.
        public IList<VisuObject3D> VisuObjects
        {
            get { return visuObjects.AsReadOnly(); }
        }

        public void AddVisuObject(VisuObject3D visuObject)
        {
            if (visuObject != null && !visuObjects.Contains(visuObject))
            {
                visuObjects.Add(visuObject);
            }
        }

        public void ClearVisuObjects()
        {
            visuObjects.Clear();
        }
    }

    public partial class ViewMap2D : ViewMapGeo
    {
        public ViewMap2D(IView view, ViewMan viewMan)
            : base(view, viewMan)
        {
        }
    }

    // Holds the representation of a document's objects in a view.
    public partial class ViewMan
    {
        public ViewMan(Document document)
        {
            Document = document;
        }

        public Document Document { get; }
    }

    public partial class ViewMan3D : ViewMan
    {
        private readonly List<BaseObject> objects = new List<BaseObject>();

        public ViewMan3D(Document document)
            : base(document)
        {
        }

        // The objects inserted into the 3D view.
        public IList<BaseObject> Objects
        {
            get { return objects.AsReadOnly(); }
        }

        public ViewVisibilities ViewVisibilities { get; } = new ViewVisibilities();

        public void AddObject(BaseObject baseObject)
        {
            if (!objects.Contains(baseObject))
            {
                objects.Add(baseObject);
            }
        }

        public void RemoveObject(BaseObject baseObject)
        {
            objects.Remove(baseObject);
        }
    }

    // Which object sub types a view shows (all, unless hidden).
    public partial class ViewVisibilities
    {
        private readonly HashSet<KeyValuePair<Type, int>> hidden = new HashSet<KeyValuePair<Type, int>>();

        public bool IsObjectSubTypeVisible(BaseObject baseObject, int subType)
        {
            return baseObject == null || !hidden.Contains(new KeyValuePair<Type, int>(baseObject.GetType(), subType));
        }

        public void SetObjectSubTypeVisible(Type objectType, int subType, bool visible)
        {
            var key = new KeyValuePair<Type, int>(objectType, subType);
            if (visible)
            {
                hidden.Remove(key);
            }
            else
            {
                hidden.Add(key);
            }
        }
    }

    // What a click hit: one entry per object surface that holds the point. The host fills it.
    public partial class SnapInfo : List<SnapInfoItem>
    {
    }

    public partial class SnapInfoItem
    {
        public SnapInfoItem(ISceneNode snapObject3D, Plane snapPlane, Triangle3List triangles, int triangleId)
        {
            SnapObject3D = snapObject3D;
            SnapPlane = snapPlane;
            Triangles = triangles ?? new Triangle3List();
            SnapObject3DTriangleID = triangleId;
        }

        // The scene node hit (its GUID, or a parent's, is the document object's).
        public ISceneNode SnapObject3D { get; }

        // The plane of the surface hit.
        public Plane SnapPlane { get; }

        // The index of the triangle hit; -1 where none.
        public int SnapObject3DTriangleID { get; }

        // The triangles of the node's surface in SnapPlane (world coordinates).
        public Triangle3List Triangles { get; }

        public Triangle3List GetSnapTriangles3D()
        {
            return Triangles;
        }
    }

    // Lines and faces that a cursor draws into a 3D view.
    public partial class VisuObject3D
    {
        private readonly List<VisuObject3D> children = new List<VisuObject3D>();

        public List<Line3> Lines3D { get; } = new List<Line3>();

        public IList<VisuObject3D> Children
        {
            get { return children.AsReadOnly(); }
        }

        public void AddChild(VisuObject3D child)
        {
            if (child != null && !children.Contains(child))
            {
                children.Add(child);
            }
        }

        public void RemoveChildren()
        {
            children.Clear();
        }
    }

    // Faces (triangles) of a cursor: vertices with texture coordinates, three a face.
    public partial class VisuFaces3D : VisuObject3D
    {
        private readonly List<Vector3> pending = new List<Vector3>();

        public List<Vector3> Vertices { get; } = new List<Vector3>();

        public List<Vector2> TexCoords { get; } = new List<Vector2>();

        public Triangle3List Faces { get; } = new Triangle3List();

        public void AddVertex(Vector3 vertex, Vector2 texCoord)
        {
            Vertices.Add(vertex);
            TexCoords.Add(texCoord);
            pending.Add(vertex);
        }

        // Closes the face of the vertices added since the last face (a fan of triangles).
        public void AddFace()
        {
            for (int i = 1; i + 1 < pending.Count; i++)
            {
                Faces.Add(new Triangle3(pending[0], pending[i], pending[i + 1]));
            }

            pending.Clear();
        }

        public void ClearGeometry()
        {
            Vertices.Clear();
            TexCoords.Clear();
            Faces.Clear();
            pending.Clear();
            Lines3D.Clear();
        }
    }
}
