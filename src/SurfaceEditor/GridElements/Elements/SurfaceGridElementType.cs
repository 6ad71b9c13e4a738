using System.Drawing;
using Cad.CyCore;
using Cad.CyCore.V3D.Extrusion;
using Cad.CyCore.V3D;
using Cad.CyCore.Enum;
using Cad.CyCore.Grids;
using Cad.CyCore.Geometry;
using Cad.CyCore.Gui;
using Cad.CyCore.IO.Quanerix;
using Cad.CyCore.IO;
using Cad.CyCore.IO.Check;
using Cad.CyCore.IO.Clipboard;
using Cad.CyCore.IO.Gwl250;
using Cad.CyCore.Labeling;
using Cad.CyCore.Report.RTF;
using Cad.CyCore.Utils;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;
using Cad.CyUtil;
using Cad.CyUtil.Collections;
using Cad.CyUtil.IO;
using Cad.CyUtil.Utils;
using Cad.CyVisu;
using Cad.PlugIns.SurfaceEditor.Forms;
using Cad.PlugIns.SurfaceEditor.Resources;
using Cad.PlugIns.SurfaceEditor.Utils;
using Cad.PlugIns.SurfaceEditor.Settings;
using HW = System.Drawing.Drawing2D.HatchStyle;
using Cad.PlugIns.SurfaceEditor.Tools;
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;
using static Cad.PlugIns.SurfaceEditor.UserInterface.Objects;
using Cad.PlugIns.SurfaceEditor.GridElements;
using CutTriangle = Cad.CyUtil.Pair<Cad.CyMath.Collections.Triangle3List, Cad.CyMath.Collections.Triangle3List>;
using Cad.CyMath.Xml;
using static Cad.PlugIns.SurfaceEditor.GridElements.Profile;
using Project = Cad.CyCore.Projects.Project;
using Cad.PlugIns.SurfaceEditor.Utils.Math;
using Cad.PlugIns.SurfaceEditor.Utils.Math.TangencyPolygon.TangencyPolygonFormAnalysis;
using Cad.Xml;
using Cad.CyAEC.Export;
using Cad.PlugIns.SurfaceEditor.Resources.Localization;
using Cad.PlugIns.SurfaceEditor.GridElements.Constraints.Extensions;
using Cad.PlugIns.SurfaceEditor.GridElements.Enums;
using Cad.PlugIns.SurfaceEditor.GridElements.PartsList;
using Cad.PlugIns.SurfaceEditor.GridElements.Plants;
using Cad.PlugIns.SurfaceEditor.GridElements.Movements;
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
