/*
 * Creates a surface grid element from the tool's polygons, hosts, plane and properties, and lets
 * the user edit it in its dialog. The element is inserted into the active document only when the
 * dialog returns OK, and view managers are disabled meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Text;
using System.Drawing.Drawing2D;

using Cad.CyAEC;
using Cad.CyCore;
using Cad.CyCore.Tools;
using Cad.CyGUI;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyUtil;
using Cad.CyUtil.Collections;
using Cad.CyUtil.Attributes;

using Cad.PlugIns.SurfaceEditor;
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;
using Cad.PlugIns.SurfaceEditor.GridElements.Elements;
using Cad.PlugIns.SurfaceEditor.GridElements.Plants;
using ResourceHelper = Cad.PlugIns.SurfaceEditor.ResourceHelper;

namespace SurfaceInsertion
{
    internal class SurfaceGridInserter
    {
        internal static void InsertSurfaceGrid(Tool tool, Poly3ExList polygons, List<Guid> childHosts, Plane plane, SurfaceType type)
        {
            // Views are re-enabled in finally only if this call returned true.
            bool viewsDisabled = tool.Document.DisableAllViewMans(ViewManEnableToggleFlags.OnlyElementBorders);
            try
            {
                SurfaceGridElement gridElement = new SurfaceGridElement(tool.Document, polygons,
                                                                  tool.Properties, childHosts, plane, type, false, false);
                // The cross grid is built and the element is rebuilt before the dialog opens.
                gridElement.ElementProps.BuildCrossGrid();
                gridElement.Rebuild(true);
                if (gridElement.ShowDialog() == DialogResult.OK)
                {
                    Cad.CyCore.Application.ActiveDocument.Insert(gridElement, tool.Foil, ResourceHelper.GetString("strInsertSurface"));
                }
            }
            catch (Exception e)
            {
                // Any failure, including one in the dialog or during insertion, is logged and not
                // rethrown, so the caller sees no error.
                Logging.Log(null, e);
            }
            finally
            {
                if (viewsDisabled)
                {
                    tool.Document.EnableAllViewMans(true);
                }
            }
        }
    }
}
