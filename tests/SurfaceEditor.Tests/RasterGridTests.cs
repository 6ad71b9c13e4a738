using System;
using System.Linq;
using Cad.CyAEC.Elements.Surfaces;
using Cad.CyCore;
using Cad.CyCore.Collections;
using Cad.CyCore.PlugIn;
using Cad.CyGUI.Base;
using Cad.CyGUI.Controls;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo3D;
using Cad.CyPlugIn;
using Cad.PlugIns.SurfaceEditor.GridElements.Elements;
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;
using Cad.PlugIns.SurfaceEditor.GridElements.PartsList;
using Cad.PlugIns.SurfaceEditor.GridElements.Tools;
using Xunit;
using Application = Cad.CyCore.Application;

namespace SurfaceEditor.Tests
{
    /// <summary>Issue 4: the grid division of a raster element and its grid options while inserting.</summary>
    public class RasterGridTests
    {
        // A raster element over the polygon (x y pairs at z = 0), with 1 m fields, in a document.
        internal static SurfaceGridElement InsertRaster(params double[] xy)
        {
            // xy must hold an even count of values; each pair is one corner, taken in the order
            // given, so that order decides the winding.
            GlobalConfig.DataPath = System.IO.Path.Combine(CadHostRun.Dir, "Data"); // as the host sets it
            var document = new Document(); // not made the active one: the plug-in loaded by other tests keeps off it
            var contour = new Poly3 { Closed = true };
            for (int i = 0; i < xy.Length; i += 2)
                contour.Points.Add(new Vector3(xy[i], xy[i + 1], 0));
            var props = new BasePropertiesCollList
            {
                new SurfaceGridElementProperties { Width = 1, Height = 1 },
                new GridElementProperties(new ElementSurfaceProperties(typeof(SurfaceGridElement), 0, ElementSurfaceProperties.ElementUsage.OnElement)),
                new FacadePartsListProperties(typeof(SurfaceGridElement), 0)
            };
            var element = new SurfaceGridElement(document, new Poly3ExList { new Poly3Ex(contour) }, props, null,
                                                 contour.GetPolygonPlane(), SurfaceType.Plane);
            // The cross grid is built before the insert; the tests below read its rows and fields.
            element.ElementProps.BuildCrossGrid();
            document.Insert(element, null);
            return element;
        }

        // start:length of each element along the axis
        [Theory]
        [InlineData(4.5, 0, 0, 0, GridAlignment.LeftToRight, false, "0:1 1:1 2:1 3:1 4:0.5")]
        [InlineData(4.5, 0, 0, 0, GridAlignment.RightToLeft, false, "0:0.5 0.5:1 1.5:1 2.5:1 3.5:1")]
        [InlineData(4.5, 0, 0, 0, GridAlignment.Center, true, "0.25:1 1.25:1 2.25:1 3.25:1")]
        [InlineData(4, 0.2, 0.3, 0.1, GridAlignment.LeftToRight, false, "0.2:1 1.3:1 2.4:1 3.5:0.2")]
        [InlineData(4, 0.2, 0.3, 0.1, GridAlignment.TopToBottom, true, "0.5:1 1.6:1 2.7:1")]
        public void LengthIsDividedInsideTheBordersAsAligned(double length, double borderStart, double borderEnd, double distance,
                                                           GridAlignment alignment, bool wholeOnly, string expected)
        {
            // First row: 4.5 m in 1 m fields from the start gives four whole fields and a 0.5 m
            // rest at the end. Centred and whole only, the 0.5 m left over is split, 0.25 m on
            // each side. With borders 0.2 and 0.3 and gaps of 0.1, fields start 1.1 m apart inside
            // 0.2..3.7. Whole only and aligned to the end, three fields and two gaps take 3.2 m,
            // so the first starts at 0.5.
            var parts = SurfaceGridElementProperties.DivideLength(length, borderStart, borderEnd, 1.0, distance, alignment, wholeOnly);
            // Rounded to six places so sums such as 0.2 + 1.1 compare as text without floating
            // point tails.
            Assert.Equal(expected, string.Join(" ", parts.Select(p => Math.Round(p[0], 6) + ":" + Math.Round(p[1], 6))));
        }

        // Drawn clockwise, the element is turned (its transformation flips it): the fields still lie under the
        // world points they cover, from the element's own lower left corner.
        [Fact]
        public void FieldsOfATurnedElementLieUnderTheirWorldPoints()
        {
            // Clockwise from (0, 0): up to (0, 3), across to (4.5, 3), down to (4.5, 0).
            SurfaceGridElement element = InsertRaster(0, 0, 0, 3, 4.5, 3, 4.5, 0);

            // From the element's own lower left corner at world x 4.5, the 1 m fields run towards
            // x 0. x 0.2 lies in the fifth field, the 0.5 m rest between x 0.5 and 0, and y 1.5
            // lies in the second row.
            Cad.CyCore.Grids.GridField field = element.GetFieldAtPosition(new Vector3(0.2, 1.5, 0));
            Cad.CyMath.Geo2D.BBox2 box = field.MainSurface.GetBBox();
            Assert.Equal("0.5 x 1", Math.Round(box.max.x - box.min.x, 6) + " x " + Math.Round(box.max.y - box.min.y, 6));
            // Both lookups must return the same field object.
            Assert.Same(field, element.Rows[1].Fields.GridFields[4]);
        }

        // A second contour inside the outline becomes its opening when the geometry is built.
        [Fact]
        public void AContourInsideTheOutlineBecomesItsOpening()
        {
            SurfaceGridElement element = InsertRaster(0, 0, 4, 0, 4, 3, 0, 3);
            element.Contours.Add(new Poly3Ex(Poly3.CreateShapeRectangular(new Vector3(1, 1, 0), new Vector3(2, 2, 0), Vector3.unitZ)));

            element.ConstructSolidGeometry();

            // One outline is left, holding two contours: its border and the opening.
            Assert.Equal(2, Assert.Single(element.Contours).Contours.Count);
            // 4 × 3 = 12, less the 1 × 1 opening.
            Assert.Equal(11, Math.Round(element.Contours.Area, 6));
        }

        // A value changed in the tool options rebuilds the preview grid, and the element inserted has it.
        [Fact]
        public void ElementWidthChangedInTheToolOptionsRebuildsThePreviewAndIsInserted()
        {
            // A domain of its own, based in the host's folder, so the plug-in is loaded from its
            // file as the host loads it, apart from the one the other tests load.
            AppDomain domain = AppDomain.CreateDomain("host", null, new AppDomainSetup { ApplicationBase = CadHostRun.Dir });
            try
            {
                domain.DoCallBack(HostSide.InsertWithElementWidth1);
                // Only data set with SetData comes back from the domain, so the result travels as
                // one string.
                Assert.Equal("preview 1 x 4, inserted 1 x 4", domain.GetData("result"));
            }
            finally
            {
                // Unloaded in finally so the domain and all it loaded go, even when the callback
                // throws.
                AppDomain.Unload(domain);
            }
        }

        // Runs in a domain of its own, loaded as the host loads the plug-in, and drives the tools as the host does.
        private static class HostSide
        {
            public static void InsertWithElementWidth1()
            {
                GlobalConfig.DataPath = System.IO.Path.Combine(CadHostRun.Dir, "Data");
                var host = new PlugInHost();
                host.LoadPlugIns(System.IO.Path.Combine(CadHostRun.Dir, "Cad.PlugIns.SurfaceEditor.dll"));
                Document document = Application.DocManager.NewDocument();
                host.FindTool("Surface editor/Raster/Rectangle", out ToolsData topLevel).PerformClick(Application.ActiveView, topLevel.Guid);
                foreach (Vector3 point in new[] { new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(4, 3, 0) })
                    document.ToolStack.Click(point, new SnapInfo());
                var tool = (ToolInsertGridElement)document.ToolStack.ActiveTool;
                var options = (GridOptionsControl)tool.OptionsControl;
                ((NumericEditor)options.GridControl.Controls.Find("numElementWidth", true).Single()).Value = 1;
                var preview = (SurfaceGridElement)tool.GridElement;
                // Read from the preview before the click that inserts.
                string result = "preview " + preview.Rows.Count + " x " + preview.Columns.Count;

                // Confirms the element's dialog that the inserting click opens, which would
                // otherwise wait for a user.
                CyPageDialog.DialogOpened += (sender, e) => ((CyPageDialog)sender).PressOk();
                document.ToolStack.Click(new Vector3(2, 1, 0), new SnapInfo());
                SurfaceGridElement inserted = document.Objects.OfType<SurfaceGridElement>().Single();
                AppDomain.CurrentDomain.SetData("result", result + ", inserted " + inserted.Rows.Count + " x " + inserted.Columns.Count);
            }
        }
    }
}
