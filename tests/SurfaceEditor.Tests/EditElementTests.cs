/*
 * Checks the tool that picks a field of a raster element. Pushed onto a document's tool stack, it
 * highlights the field under a mouse move, clears the highlight off the element, and ends on a
 * click. Through the in-process host, it starts no tool when there is no active view. The 4 x 3
 * element comes from RasterGridTests.InsertRaster with 1 m fields.
 */
using System.Linq;
using Cad.CyCore;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.PlugIns.SurfaceEditor.GridElements.Tools;
using Xunit;

namespace SurfaceEditor.Tests
{
    /// <summary>Issue 6: "Edit element" highlights the raster field under the cursor.</summary>
    public class EditElementTests
    {
        [Fact]
        public void MovingOverTheSecondFieldHighlightsItAndMovingOffHighlightsNothing()
        {
            // The tool is pushed directly onto the element's own document stack rather than
            // started through the plug-in's menu.
            Document document = RasterGridTests.InsertRaster(0, 0, 4, 0, 4, 3, 0, 3).Document;
            var tool = new ToolEditGridField(document, null, false);
            document.ToolStack.Push(tool, true);
            Assert.Equal("Choose a field of a raster element", Application.StatusbarText);

            document.ToolStack.MouseMove(new Vector3(1.5, 0.5, 0));
            // The point (1.5, 0.5) lies in the bottom-row field from x 1 to 2, and the highlight
            // solid reaches 0.15 below the plane.
            Assert.Equal("(1 0 0)..(2 1 0)", Format(BBox3.FromPoints(tool.SelectedPoly.Points)));
            Assert.Equal("(1 0 -0.15)..(2 1 0)", Format(tool.GridSolid.GetBounds()));
            var view = (ViewMap3D)document.ActiveView.ViewMap;
            // The line count with the highlight drawn is kept, so the count after clearing can be
            // compared with it.
            int drawn = view.VisuObjects.Single().Lines3D.Count;

            // (10, 10) is outside the 4 x 3 outline, so no field is found and both highlight
            // objects are dropped.
            document.ToolStack.MouseMove(new Vector3(10, 10, 0));
            Assert.Null(tool.SelectedPoly);
            Assert.Null(tool.GridSolid);
            Assert.Equal(drawn - 8, view.VisuObjects.Single().Lines3D.Count); // the cursor drew the field's two outlines

            // A click on a field ends the tool, leaving the stack with no active tool.
            document.ToolStack.Click(new Vector3(3, 1, 0), new SnapInfo());
            Assert.Null(document.ToolStack.ActiveTool);
        }

        [Fact]
        public void EditElementWithoutAnActiveViewStartsNoTool()
        {
            var host = new HostInProcess();
            // The delegate runs on the host window's thread in the host's domain, so it captures
            // nothing from the test.
            host.OnWindow(() => Application.ActiveDocument.ActiveView = null);
            host.Run("tool Surface editor/Raster/Edit element");
            string output = host.Quit();
            Assert.DoesNotContain("error:", output);
            Assert.Contains("active tool: none", output);
        }

        /// <summary>
        /// Both overloads round to 4 decimals and use the invariant culture, so the expected
        /// strings hold under any locale.
        /// </summary>
        private static string Format(BBox3 box)
        {
            return Format(box.min) + ".." + Format(box.max);
        }

        private static string Format(Vector3 v)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0} {1} {2})",
                                 System.Math.Round(v.x, 4), System.Math.Round(v.y, 4), System.Math.Round(v.z, 4));
        }
    }
}
