using System;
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


namespace Cad.PlugIns.SurfaceEditor.GridElements.Enums
{
    [Flags]
    public enum MountingDirection
    {
		None = 0,
        Vertical = 1,
        Horizontal = 2
    }
}
