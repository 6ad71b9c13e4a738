/*
 * Draws the raster element's rectangle cursor in 3D views: the crosswire until the tool has a
 * first point, then the rectangle on the tool's reference plane.
 */
using Cad.CyCore;
using Cad.CyCore.Tools;
using Cad.CyMath;

namespace Cad.PlugIns.SurfaceEditor.GridElements.Tools
{
    /// <summary>
    /// Cursor of the raster element's rectangle: the crosswire, then the rectangle on the chosen plane.
    /// </summary>
    internal class FacadeRectangleCursor : Cad.CyCore.Cursors.CursorRectangle
    {
        public FacadeRectangleCursor(Tool tool) : base(tool, true)
        {
        }

        public override void Draw3D(IViewMapGeo viewMap, Vector3 point)
        {
            ViewMap3D cViewMap = viewMap as ViewMap3D;
            ToolFacadeRectangle tool = Tool as ToolFacadeRectangle;
            if (cViewMap == null || tool == null || visuObject == null)
                return;
            // Lines and faces from the previous position are cleared on every call. With no
            // reference plane yet nothing is drawn, but the empty object is still added.
            visuObject.Lines3D.Clear();
            visuFaces.ClearGeometry();
            if (tool.Count == 0)
                DrawCrosswire3D(point);
            else if (tool.ReferencePlane != null)
                DrawRectangle3D(point, tool.ReferencePlane.Normal);
            cViewMap.AddVisuObject(visuObject);
        }
    }
}
