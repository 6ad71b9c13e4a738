/*
 * Two 3D cursors for surface tools. SnapPlaneCursor shades the triangles of the plane under the
 * snap point and, for a ToolChooseMultiPlane, the triangles of every plane the tool has collected,
 * all in one reused face object attached to the cursor's visual object. SurfaceRectangleCursor
 * shows a crosswire until the tool has its first point, then a rectangle on the tool's reference
 * plane.
 */
using Cad.CyCore;
using Cad.CyCore.Collections;
using Cad.CyCore.Tools;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo3D;
using Cad.CyVisu;
using Cad.PlugIns.SurfaceEditor.Tools;
using System.Collections.Generic;
using Cad.CyCore.Cursors;
using PlaneSelection;

namespace ToolCursors
{
    class SnapPlaneCursor : Cad.CyCore.Cursors.CursorChoosePlane
    {
		public SnapPlaneCursor(Tool tool) : base(tool)
		{
		}
        public override void Draw3D(IViewMapGeo viewMap, Vector3 point)
        {
            ViewMap3D cViewMap = viewMap as ViewMap3D;
            if (cViewMap == null) return;
            if (visuObject == null)
                return;

            // Lines and faces are rebuilt on every draw, so nothing from the previous mouse
            // position remains.
            visuObject.Lines3D.Clear();

            DrawCrosswire3D(point);
            DrawSnapObjectPlane3D();
            cViewMap.AddVisuObject(visuObject);

			ToolChooseMultiPlane multiPlaneTool = tool as ToolChooseMultiPlane;
			// This discards the faces just drawn; the loop below redraws them only when there is
			// no multi-plane tool, it has no current plane, or that plane matches the snap plane.
			visuObject.RemoveChildren();
            visuFaces.ClearGeometry();

            SnapInfo snapInfo = tool?.SnapInfo;
            if (snapInfo != null && snapInfo.Count > 0)
            {
                for (int i = 0; i < snapInfo.Count; i++)
                {
                    if (snapInfo[i].SnapObject3D != null && snapInfo[i].SnapObject3DTriangleID >= 0)
                    {
                        if (multiPlaneTool == null || multiPlaneTool.CurrentPlane == null || multiPlaneTool.CurrentPlane == snapInfo[i].SnapPlane)
                            DrawSnapObjectPlane3D();
                    }
                }
            }

            if (multiPlaneTool != null)
			{
				foreach (KeyValuePair<Plane, Triangle3List> pair in multiPlaneTool.PlaneTriangles.Values)
				{
					foreach (var tri in pair.Value)
					{
						// Texture coordinates are the vertex x and y. These faces are added after
						// the snap plane faces, since visuFaces is not cleared inside this loop.
						visuFaces.AddVertex(tri.p1, new Vector2(tri.p1.x, tri.p1.y));
						visuFaces.AddVertex(tri.p2, new Vector2(tri.p2.x, tri.p2.y));
						visuFaces.AddVertex(tri.p3, new Vector2(tri.p3.x, tri.p3.y));
						visuFaces.AddFace();
					}
					visuObject.AddChild(visuFaces);
				}
            }
        }

		protected override void DrawSnapObjectPlane3D()
		{
            // Each call starts from empty geometry, so calling it several times leaves the same
            // result as calling it once.
            visuObject.RemoveChildren();
            visuFaces.ClearGeometry();
			SnapInfo snapInfo = tool?.SnapInfo;
			if (snapInfo != null && snapInfo.Count > 0)
			{
				for (int i = 0; i < snapInfo.Count; i++)
				{
					if (snapInfo[i].SnapObject3D != null && snapInfo[i].SnapObject3DTriangleID >= 0)
					{
						Triangle3List triangles = snapInfo[i].GetSnapTriangles3D();
						if (triangles == null) continue;
						foreach (Triangle3 tri in triangles)
						{
							visuFaces.AddVertex(tri.p1, new Vector2(tri.p1.x, tri.p1.y));
							visuFaces.AddVertex(tri.p2, new Vector2(tri.p2.x, tri.p2.y));
							visuFaces.AddVertex(tri.p3, new Vector2(tri.p3.x, tri.p3.y));
							visuFaces.AddFace();
						}
						visuObject.AddChild(visuFaces);
						// Only the first snap entry with a 3D object and a valid triangle ID is
						// shaded; entries whose triangle list is null are passed over.
						break;
					}
				}
			}

		}
		public void Refresh(Vector3 point)
        {
            DrawRectangle3D(point);
        }

    }

	class SurfaceRectangleCursor : Cad.CyCore.Cursors.CursorRectangle
	{

		public SurfaceRectangleCursor(Tool tool) : base(tool, true)
		{
		}

		public override void Draw3D(Cad.CyCore.IViewMapGeo viewMap, Vector3 point)
		{
			ViewMap3D cViewMap = viewMap as ViewMap3D;
			if (cViewMap == null)
				return;
			ToolSurfaceRectangle tool = Tool as ToolSurfaceRectangle;
			if (tool == null)
				return;
			if (visuObject == null)
				return;

			visuObject.Lines3D.Clear();
			visuFaces.ClearGeometry();

			// Before the first point a crosswire is shown; after it the rectangle is drawn along
			// the reference plane normal, and nothing is drawn while that plane is null.
			if (tool.Count == 0)
				DrawCrosswire3D(point);
			else if (tool.ReferencePlane != null)
				DrawRectangle3D(point, tool.ReferencePlane.Normal);

			cViewMap.AddVisuObject(visuObject);
		}
	}
}
