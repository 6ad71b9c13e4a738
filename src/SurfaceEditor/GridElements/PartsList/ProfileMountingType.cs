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
using Cad.PlugIns.SurfaceEditor.GridElements.Enums;
using ClipboardDataKeys = Cad.CyCore.IO.GALMERIA.GalmeriaFormat.GalmeriaClipboardDataKeys;


namespace Cad.PlugIns.SurfaceEditor.GridElements.Enums
{
    public enum ProfileMountingType
    {
        Horizontal,
        Vertical
    }
}
