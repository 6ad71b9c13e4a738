// Stand-in for the CAD system (not the real SDK): the tool that picks the face of a wall (or of another object) and hands on its polygon.
using System;
using System.Collections.Generic;
using Cad.CyCore;
using Cad.CyCore.Tools;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;
using Cad.CyVisu.Public;

namespace Cad.CyAEC.Elements.Wall
{
    /// <summary>
    /// Picks the face under the clicked point: the face's polygon (the union of the object's triangles in the
    /// snapped plane, with its holes) and the object it belongs to are handed on as ResultingWallData to the
    /// tool below.
    /// </summary>
    public partial class MultiWallPlaneTool : ToolChoosePlane
    {
        /// <summary>The data that the tool hands on: the face polygons and the objects (walls) they belong to.</summary>
        public partial class ResultingWallData
        {
            public ResultingWallData(Poly3ExList polys, List<Guid> wallGuids, bool withOpenings)
            {
                Polys = polys ?? new Poly3ExList();
                WallGuids = wallGuids ?? new List<Guid>();
                WithOpenings = withOpenings;
            }

            public Poly3ExList Polys { get; }

            public List<Guid> WallGuids { get; }

            /// <summary>The openings of the walls are kept in the polygons.</summary>
            public bool WithOpenings { get; }
        }

        public MultiWallPlaneTool(Document document, BFoil foil, string undoText)
            : base(document, foil, undoText)
        {
        }

        /// <summary>The openings of the picked faces are handed on with them.</summary>
        public bool WithOpenings { get; set; }

        protected override Tool.Result TransferPoint(Vector3 point)
        {
            base.TransferPoint(point);
            SnapInfo snapInfo = SnapInfo;
            if (snapInfo == null)
            {
                return Tool.Result.Updated;
            }
            for (int i = 0; i < snapInfo.Count; i++)
            {
                Plane plane = snapInfo[i].SnapPlane;
                if (plane == null)
                {
                    continue;
                }
                Poly3Ex face = CreateFacePolygon(plane, snapInfo[i].GetSnapTriangles3D());
                if (face == null)
                {
                    continue;
                }
                List<Guid> wallGuids = new List<Guid>();
                BaseObject wall = FindObject(snapInfo[i].SnapObject3D);
                if (wall != null)
                {
                    wallGuids.Add(wall.ObjectGuid);
                }
                ResultingObject = new ResultingWallData(new Poly3ExList { face }, wallGuids, WithOpenings);
                return Tool.Result.FinishedAndDataPending;
            }
            return Tool.Result.Updated;
        }

        /// <summary>The document object of a scene node (or of the nearest of its parents).</summary>
        private BaseObject FindObject(ISceneNode node)
        {
            for (ISceneNode current = node; current != null; current = current.Parent)
            {
                BaseObject found = document.FindBaseObjectByGuid(current.GUID) as BaseObject;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>The union of the triangles in the plane: the outline and its holes, in world coordinates.</summary>
        private static Poly3Ex CreateFacePolygon(Plane plane, Triangle3List triangles)
        {
            if (triangles == null || triangles.Count == 0)
            {
                return null;
            }
            Matrix4 toPlane = plane.CreateInverseMatrix();
            Matrix4 toWorld = toPlane.Inverse();
            Poly2Ex union = new Poly2Ex();
            foreach (Triangle3 triangle in triangles)
            {
                Triangle3 local = new Triangle3(new Vector3(triangle.p1), new Vector3(triangle.p2), new Vector3(triangle.p3));
                local.Transform(toPlane);
                union = Poly2Clipper.Clip(Poly2Clipper.OperationType.Or, new Poly2Ex(new Poly2(local)), union);
            }
            Poly3Ex face = new Poly3Ex();
            foreach (Poly2 contour in union.Contours)
            {
                if (contour.Points.Count < 3)
                {
                    continue;
                }
                Poly3 poly = new Poly3(contour);
                poly.RemoveUnnecessaryPoints();
                poly.Closed = true;
                poly.Transform(toWorld);
                face.Contours.Add(poly);
            }
            return face.Contours.Count > 0 ? face : null;
        }
    }
}
