// Stand-in for the CAD system (not the real SDK): the cursors of the tools (Cad.CyCore.Cursors): they draw crosswire, rectangle, polygon and the snapped surface as plain lines and faces into the 3D view map.
using Cad.CyCore.Tools;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo3D;

namespace Cad.CyCore.Cursors
{
    public partial class Cursor
    {
        // Half the size of the crosswire, metres.
        public const double CrosswireSize = 0.25;

        protected Tool tool;

        // The cursor's lines; visuFaces: its faces (a child of visuObject where drawn).
        protected VisuObject3D visuObject = new VisuObject3D();
        protected VisuFaces3D visuFaces = new VisuFaces3D();

        public Cursor(Tool tool)
        {
            this.tool = tool;
        }

        public Tool Tool
        {
            get { return tool; }
        }

        public VisuObject3D VisuObject
        {
            get { return visuObject; }
        }

        public VisuFaces3D VisuFaces
        {
            get { return visuFaces; }
        }

        // Draws the cursor at the point into a 3D view map.
        public virtual void Draw3D(IViewMapGeo viewMap, Vector3 point)
        {
            var viewMap3D = viewMap as ViewMap3D;
            if (viewMap3D == null)
            {
                return;
            }

            visuObject.Lines3D.Clear();
            DrawCrosswire3D(point);
            viewMap3D.AddVisuObject(visuObject);
        }

        protected void DrawCrosswire3D(Vector3 point)
        {
            if (point == null)
            {
                return;
            }

            double s = CrosswireSize;
            visuObject.Lines3D.Add(new Line3(new Vector3(point.x - s, point.y, point.z), new Vector3(point.x + s, point.y, point.z)));
            visuObject.Lines3D.Add(new Line3(new Vector3(point.x, point.y - s, point.z), new Vector3(point.x, point.y + s, point.z)));
            visuObject.Lines3D.Add(new Line3(new Vector3(point.x, point.y, point.z - s), new Vector3(point.x, point.y, point.z + s)));
        }

        // The rectangle from the tool's first point to the point, in the plane of the tool's constraint (else normal +Z).
        protected void DrawRectangle3D(Vector3 point)
        {
            DrawRectangle3D(point, tool?.PlaneNormal);
        }

        protected void DrawRectangle3D(Vector3 point, Vector3 normal)
        {
            var pointTool = tool as ToolNPoints;
            if (point == null || pointTool == null || pointTool.Points.Count == 0)
            {
                DrawCrosswire3D(point);
                return;
            }

            Poly3 rectangle = Poly3.CreateShapeRectangular(pointTool.Points[0], point, normal);
            DrawPolyline3D(rectangle, true);
        }

        protected void DrawPolyline3D(Poly3 poly, bool closed)
        {
            if (poly == null)
            {
                return;
            }

            int count = poly.Points.Count;
            int edges = closed ? count : count - 1;
            for (int i = 0; i < edges && count > 1; i++)
            {
                visuObject.Lines3D.Add(new Line3(new Vector3(poly.Points[i]), new Vector3(poly.Points[(i + 1) % count])));
            }
        }

        // Faces of the surface that the tool's last click snapped to.
        protected virtual void DrawSnapObjectPlane3D()
        {
            visuObject.RemoveChildren();
            visuFaces.ClearGeometry();
            SnapInfo snapInfo = tool?.SnapInfo;
            if (snapInfo == null)
            {
                return;
            }

            foreach (SnapInfoItem item in snapInfo)
            {
                Triangle3List triangles = item.GetSnapTriangles3D();
                if (item.SnapObject3D == null || triangles == null)
                {
                    continue;
                }

                foreach (Triangle3 triangle in triangles)
                {
                    visuFaces.AddVertex(triangle.p1, new Vector2(triangle.p1.x, triangle.p1.y));
                    visuFaces.AddVertex(triangle.p2, new Vector2(triangle.p2.x, triangle.p2.y));
                    visuFaces.AddVertex(triangle.p3, new Vector2(triangle.p3.x, triangle.p3.y));
                    visuFaces.AddFace();
                }

                visuObject.AddChild(visuFaces);
                break;
            }
        }
    }

    // Cursor of the plane choosing tools: the crosswire and the surface snapped to.
    public partial class CursorChoosePlane : Cursor
    {
        public CursorChoosePlane(Tool tool)
            : base(tool)
        {
        }

        public override void Draw3D(IViewMapGeo viewMap, Vector3 point)
        {
            var viewMap3D = viewMap as ViewMap3D;
            if (viewMap3D == null)
            {
                return;
            }

            visuObject.Lines3D.Clear();
            DrawCrosswire3D(point);
            DrawSnapObjectPlane3D();
            viewMap3D.AddVisuObject(visuObject);
        }
    }

    // Cursor of the rectangle tools: the crosswire, then the rectangle from the first corner.
    public partial class CursorRectangle : Cursor
    {
        public CursorRectangle(Tool tool, bool withFaces)
            : base(tool)
        {
            WithFaces = withFaces;
        }

        public bool WithFaces { get; }

        public override void Draw3D(IViewMapGeo viewMap, Vector3 point)
        {
            var viewMap3D = viewMap as ViewMap3D;
            if (viewMap3D == null)
            {
                return;
            }

            visuObject.Lines3D.Clear();
            var pointTool = tool as ToolNPoints;
            if (pointTool == null || pointTool.Count == 0)
            {
                DrawCrosswire3D(point);
            }
            else
            {
                DrawRectangle3D(point);
            }

            viewMap3D.AddVisuObject(visuObject);
        }
    }

    // Cursor of the polygon tools: the polygon so far and the line to the cursor.
    public partial class CursorPolygon : Cursor
    {
        public CursorPolygon(Tool tool)
            : base(tool)
        {
        }

        public override void Draw3D(IViewMapGeo viewMap, Vector3 point)
        {
            var viewMap3D = viewMap as ViewMap3D;
            if (viewMap3D == null)
            {
                return;
            }

            visuObject.Lines3D.Clear();
            DrawCrosswire3D(point);
            var polygonTool = tool as ToolPolygon;
            if (polygonTool != null && polygonTool.Poly.Points.Count > 0)
            {
                DrawPolyline3D(polygonTool.Poly, false);
                if (point != null)
                {
                    Vector3 last = polygonTool.Poly.Points[polygonTool.Poly.Points.Count - 1];
                    visuObject.Lines3D.Add(new Line3(new Vector3(last), new Vector3(point)));
                }
            }

            viewMap3D.AddVisuObject(visuObject);
        }
    }
}
