using System.Drawing;
using Cad.CyCore;
using Cad.CyCore.Grids;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;
using Cad.CyUtil;
using Cad.CyUtil.Collections;
using Cad.CyUtil.IO;
using Cad.CyVisu;
using Cad.PlugIns.SurfaceEditor.Resources;
using HW = System.Drawing.Drawing2D.HatchStyle;
using Cad.PlugIns.SurfaceEditor.Tools;
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;
using Cad.PlugIns.SurfaceEditor.GridElements;
using CutTriangle = Cad.CyUtil.Pair<Cad.CyMath.Collections.Triangle3List, Cad.CyMath.Collections.Triangle3List>;
using Cad.PlugIns.SurfaceEditor.GridElements.Enums;
using Cad.PlugIns.SurfaceEditor.GridElements.PartsList;
using Cad.PlugIns.SurfaceEditor.GridElements.Plants;
using Cad.PlugIns.SurfaceEditor.Export;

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
