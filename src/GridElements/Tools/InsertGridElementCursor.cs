/*
 * Draws the insertion cursor in 3D views: the crosswire at the point plus the outline of the grid
 * element being inserted.
 */
using Cad.CyCore;
using Cad.CyCore.Tools;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;

namespace Cad.PlugIns.SurfaceEditor.GridElements.Tools
{
    /// <summary>
    /// Cursor of the raster element insertion: the crosswire and the outline of the element being inserted.
    /// </summary>
    internal class InsertGridElementCursor : Cad.CyCore.Cursors.Cursor
    {
        public InsertGridElementCursor(Tool tool) : base(tool)
        {
        }

        public override void Draw3D(IViewMapGeo viewMap, Vector3 point)
        {
            ViewMap3D cViewMap = viewMap as ViewMap3D;
            if (cViewMap == null || visuObject == null)
                return;
            // Only the lines are cleared on each call.
            visuObject.Lines3D.Clear();
            DrawCrosswire3D(point);
            SurfaceGridElement element = (Tool as ToolInsertGridElement)?.GridElement as SurfaceGridElement;
            // Only the first polygon of the first contour is drawn. The modulo closes it, so with
            // four points the last line runs from point 3 back to point 0.
            if (element != null && element.Contours.Count > 0)
            {
                Poly3 outline = element.Contours[0][0];
                for (int i = 0; i < outline.Points.Count; i++)
                {
                    visuObject.Lines3D.Add(new Line3(outline.Points[i], outline.Points[(i + 1) % outline.Points.Count]));
                }
            }
            cViewMap.AddVisuObject(visuObject);
        }
    }
}
