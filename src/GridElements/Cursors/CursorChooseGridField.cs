/*
 * Draws the cursor of the field-editing tool in 3D views. Each Draw3D call empties the shared
 * visual object's line list, draws the crosswire, and then adds outlines based on the tool's
 * current state. Those outlines are the selected field and, when a grid solid exists, a copy of it
 * moved to the solid's base point. The filled visual object is then handed to the view map.
 */
using Cad.CyCore;
using Cad.CyCore.Tools;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.PlugIns.SurfaceEditor.GridElements.Tools;

namespace Cad.PlugIns.SurfaceEditor.GridElements.Cursors
{
    /// <summary>
    /// Cursor of the "Edit element" tool: the crosswire, and the outline of the raster field under the
    /// cursor with the thin solid around it.
    /// </summary>
    internal class CursorChooseGridField : Cad.CyCore.Cursors.Cursor
    {
        public CursorChooseGridField(Tool tool) : base(tool)
        {
        }

        public override void Draw3D(IViewMapGeo viewMap, Vector3 point)
        {
            ViewMap3D cViewMap = viewMap as ViewMap3D;
            if (cViewMap == null || visuObject == null)
                return;
            // The same visuObject is refilled on every call, so it is cleared first; otherwise
            // lines from earlier cursor positions would stay on screen.
            visuObject.Lines3D.Clear();
            DrawCrosswire3D(point);
            ToolEditGridField tool = Tool as ToolEditGridField;
            if (tool != null && tool.SelectedPoly != null)
            {
                DrawPolygon3D(tool.SelectedPoly);
                if (tool.GridSolid != null)
                {
                    Poly3 top = new Poly3(tool.SelectedPoly);
                    // The copy's centre is moved onto SolidBasePoint. For example, a centre at
                    // (1,1,0) and a base point at (1,1,0.05) shift the outline by (0,0,0.05).
                    top.Translate(tool.SolidBasePoint - tool.SelectedPoly.GetCenter());
                    DrawPolygon3D(top);
                }
            }
            cViewMap.AddVisuObject(visuObject);
        }

        private void DrawPolygon3D(Poly3 poly)
        {
            for (int i = 0; i < poly.Points.Count; i++)
            {
                // The modulo links the last point back to the first, so n points give n segments
                // and a closed outline.
                visuObject.Lines3D.Add(new Line3(poly.Points[i], poly.Points[(i + 1) % poly.Points.Count]));
            }
        }
    }
}
