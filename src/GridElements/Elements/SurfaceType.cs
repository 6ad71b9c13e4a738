/*
 * Four surface kinds, numbered 0 to 3 in declared order.
 */
namespace Cad.PlugIns.SurfaceEditor.GridElements.Elements
{
	enum SurfaceType
	{
		Rectangle,
		Circle,
		Polygon,
		Plane
	}
}
