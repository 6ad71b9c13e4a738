/*
 * Contract for building a 3D polygon from a single given point.
 */
using Cad.CyMath;
using Cad.CyMath.Geo3D;

namespace Cad.PlugIns.SurfaceEditor
{
    public interface IPolyAreaTool
    {
        Poly3 CreatePolygon(Vector3 point);
    }
}
