/*
 * Tests the 3D area tools and the surface dialog. The tool tests run a host through CadHostRun and
 * compare its "objects" listing, or drive a HostInProcess. Other tests call the plug-in's static
 * geometry helpers on small rectangles and polygons. The remaining tests build BaseSurface objects
 * directly in the active document and drive their dialog through the static
 * CyPageDialog.DialogOpened event. That handler is added just before ShowDialog and removed in a
 * finally block, so it cannot drive another test's dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cad.CyCore;
using Cad.CyGUI.Base;
using Cad.CyGUI.Controls;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;
using Cad.PlugIns.SurfaceEditor;
using Xunit;
using Application = Cad.CyCore.Application;

namespace SurfaceEditor.Tests
{
    /// <summary>Issue 3: 3D areas by rectangle, polygon and picked planes, with the surface dialog.</summary>
    public class SurfaceAreasTests
    {
        /// <summary>
        /// The listing line for a 4 by 3 rectangle at the origin with no name and the default
        /// thickness of 0.1.
        /// </summary>
        private const string Surface4x3 = "BaseSurface name=\"\" area=12 bbox=(0 0 0)..(4 3 0) width=4 height=3 thickness=0.1";

        private static string[] Surfaces(string output)
        {
            // Lines are trimmed before the prefix test because the listing may indent object
            // lines.
            return output.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("BaseSurface")).ToArray();
        }

        [Fact]
        public void RectangleToolInsertsTheSurfaceOfItsDialog()
        {
            string output = CadHostRun.Run("tool Surface editor/3D areas/Rectangle", "point 0 0 0", "point 0 0 0",
                                           "point 4 3 0", "ok", "objects");
            // The output echoes which dialog the ok answered.
            Assert.Contains("ok: 3D area", output);
            Assert.Equal(new[] { Surface4x3 }, Surfaces(output));
        }

        [Fact]
        public void PolygonToolInsertsTheSurfaceOfTheClickedOutline()
        {
            string output = CadHostRun.Run("tool Surface editor/3D areas/Polygon", "point 0 0 0", "point 0 0 0",
                                           "point 4 0 0", "point 4 1 0", "point 1 1 0", "point 1 3 0", "point 0 3 0",
                                           "key Return", "ok", "objects");
            // The clicked outline is an L shape, a 4 x 3 box without its 3 x 2 upper right part:
            // 12 − 6 = 6. The bounding box stays 4 x 3.
            Assert.Equal(new[] { "BaseSurface name=\"\" area=6 bbox=(0 0 0)..(4 3 0) width=4 height=3 thickness=0.1" },
                         Surfaces(output));
        }

        [Fact]
        public void PlaneToolMakesTheClickedFaceANewSurface()
        {
            string output = CadHostRun.Run("tool Surface editor/3D areas/Rectangle", "point 0 0 0", "point 0 0 0",
                                           "point 4 3 0", "ok", "tool Surface editor/3D areas/Plane", "point 1 1 0",
                                           "ok", "objects");
            // Clicking at (1,1,0) inside the first surface copies its face, so the listing holds
            // two identical 4 x 3 surfaces.
            Assert.Equal(new[] { Surface4x3, Surface4x3 }, Surfaces(output));
        }

        [Fact]
        public void ReturnInThePlaneToolInsertsTheChosenFaceOnce()
        {
            var host = new HostInProcess();
            try
            {
                host.Run("tool Surface editor/3D areas/Rectangle", "point 0 0 0", "point 0 0 0", "point 4 3 0", "ok",
                         "tool Surface editor/3D areas/Plane");
                // Snap info is set directly so that the Return key finds a chosen face without a
                // real click.
                host.OnWindow(PointAtTheSurface);
                host.Run("key Return", "ok", "ok");
                // Exactly two surfaces: the original and one copy. Return must not insert the face
                // a second time.
                Assert.Equal(2, host.OnWindow(() => Application.ActiveDocument.Objects.OfType<BaseSurface>().Count()));
            }
            finally
            {
                host.Quit();
            }
        }

        // What the host's click gives the plane tool over the surface, without the click.
        private static bool PointAtTheSurface()
        {
            BaseSurface surface = Application.ActiveDocument.Objects.OfType<BaseSurface>().Single();
            // The snap item holds the surface's visualization object, the plane of its first
            // contour's outer polygon and that polygon's triangulation.
            Application.ActiveDocument.ToolStack.ActiveTool.SnapInfo = new SnapInfo
            {
                new SnapInfoItem(surface.GetVisualizationObject(), surface.Contours[0][0].GetPolygonPlane(), surface.Contours[0].Triangulate(), 0)
            };
            return true;
        }

        [Fact]
        public void CancelInTheDialogInsertsNothing()
        {
            string output = CadHostRun.Run("tool Surface editor/3D areas/Rectangle", "point 0 0 0", "point 0 0 0",
                                           "point 4 3 0", "cancel", "objects");
            Assert.Contains("cancel: 3D area", output);
            // Cancel leaves the document without any surface.
            Assert.Empty(Surfaces(output));
        }

        private static Poly2 Rect2(double x0, double y0, double x1, double y1)
        {
            var poly = new Poly2 { Closed = true };
            // For (0,0,4,3) the corners run (0,0), (0,3), (4,3), (4,0): up the left edge, then
            // clockwise.
            poly.Points.AddRange(new[] { new Vector2(x0, y0), new Vector2(x0, y1), new Vector2(x1, y1), new Vector2(x1, y0) });
            return poly;
        }

        // A clockwise outline from its lower left corner: left edge up, upper edge right, right edge down, lower edge left.
        [Theory]
        [InlineData(false, false, "0.1 0.4 3.8 2.7")]
        [InlineData(true, false, "0.2 0.3 3.9 2.6")]
        [InlineData(false, true, "-0.1 -0.4 4.2 3.3")]
        public void ApplyContourBordersMovesEachEdgeByTheBorderOfItsSide(bool inverted, bool inner, string box)
        {
            Poly2 poly = Rect2(0, 0, 4, 3);
            var contour = new SurfaceContour(Guid.Empty)
            {
                LeftBorder = 0.1, RightBorder = 0.2, UpperBorder = 0.3, LowerBorder = 0.4, Inverted = inverted, InnerContour = inner
            };
            // Not inverted and not inner: left x 0 → 0.1, lower y 0 → 0.4, right x 4 → 3.8 and
            // upper y 3 → 2.7. Inverted swaps the sides, giving 0.2, 0.3, 3.9 and 2.6. Inner moves
            // each edge outward instead, giving −0.1, −0.4, 4.2 and 3.3.
            Cad.PlugIns.SurfaceEditor.SurfaceEditor.ApplyContourBorders(poly, contour);
            BBox2 bbox = poly.GetBBox();
            // Rounding to 6 places keeps floating point residue out of the compared string.
            Assert.Equal(box, string.Join(" ", new[] { bbox.min.x, bbox.min.y, bbox.max.x, bbox.max.y }.Select(v => Math.Round(v, 6))));
        }

        [Fact]
        public void StartPolygonAtLowestPointStartsAtTheLowestOfTheLeftmostPoints()
        {
            var poly = new Poly2 { Closed = true };
            poly.Points.AddRange(new[] { new Vector2(4, 0), new Vector2(4, 3), new Vector2(0, 3), new Vector2(0, 1), new Vector2(1, 0) });
            Poly2 started = Cad.PlugIns.SurfaceEditor.SurfaceEditor.StartPolygonAtLowestPoint(poly);
            // The leftmost points are (0,3) and (0,1). The lower one, (0,1), comes first, and the
            // rest keep their cyclic order.
            Assert.Equal("0 1|1 0|4 0|4 3|0 3", string.Join("|", started.Points.Select(p => p.x + " " + p.y)));

            var millimetres = new Poly2 { Closed = true };
            millimetres.Points.AddRange(new[] { new Vector2(14000, 10000), new Vector2(10000, 13000), new Vector2(10000, 11000) });
            started = Cad.PlugIns.SurfaceEditor.SurfaceEditor.StartPolygonAtLowestPoint(millimetres);
            // At x 10000 the lower point, (10000,11000), is third in the input. It is rotated to
            // the front, which shows large coordinates are handled the same way.
            Assert.Equal("10000 11000|14000 10000|10000 13000", string.Join("|", started.Points.Select(p => p.x + " " + p.y)));
        }

        private static Poly3 Rect3(double x0, double y0, double x1, double y1)
        {
            var poly = new Poly3 { Closed = true };
            // Unlike Rect2, these corners run counter-clockwise from (x0,y0) in the xy plane at z
            // 0.
            poly.Points.AddRange(new[] { new Vector3(x0, y0, 0), new Vector3(x1, y0, 0), new Vector3(x1, y1, 0), new Vector3(x0, y1, 0) });
            return poly;
        }

        [Fact]
        public void DialogAreaLeavesOutTheOpeningAndFollowsTheBordersWhichOkTakesOver()
        {
            if (Application.ActiveDocument == null)
            {
                // These tests build objects without a host run, so they need an open document to
                // insert into or to refer to.
                Application.DocManager.NewDocument();
            }
            var outline = new Poly3Ex(Rect3(0, 0, 4, 3));
            // A 1 x 1 opening inside the 4 x 3 outline.
            outline.Contours.Add(Rect3(1, 1, 2, 2));
            var surface = new BaseSurface(Application.ActiveDocument, new Poly3ExList { outline }, new SurfaceProperties(),
                                          new List<Guid>(), null);
            var areas = new List<double>();
            Transform3D texture = surface.Props.TextureTransformList[0];
            EventHandler opened = (sender, e) =>
            {
                var dialog = (CyPageDialog)sender;
                Func<string, NumericEditor> editor = name => (NumericEditor)dialog.Controls.Find(name, true).Single();
                // First reading: 12 − 1 = 11. After a left border of 0.5 the outline is 3.5 × 3 =
                // 10.5, and 10.5 − 1 = 9.5.
                areas.Add(editor("numArea").Value);
                editor("numLeftBorder").Value = 0.5;
                areas.Add(editor("numArea").Value);
                editor("numOffset").Value = 0.2;
                // The texture is moved before the adjust button, so the check below shows the
                // adjustment replaces the move.
                texture.Move(0.3, 0.1);
                ((System.Windows.Forms.Button)dialog.Controls.Find("btnAdjustBase", true).Single()).PerformClick();
                dialog.PressOk();
            };
            CyPageDialog.DialogOpened += opened;
            try
            {
                // ShowDialog returns only after the handler has pressed OK inside it.
                Assert.Equal(System.Windows.Forms.DialogResult.OK, surface.ShowDialog());
            }
            finally
            {
                CyPageDialog.DialogOpened -= opened;
            }
            Assert.Equal(new[] { 11.0, 9.5 }, areas);
            Assert.Equal(0.5, surface.Props.Contours[0].LeftBorder);
            // OK has written the typed border and offset back into the surface's properties.
            Assert.Equal(0.2, surface.Props.Offset);
            // The fitted texture transform scales by 1/4 and 1/3, one texture unit per side of the
            // 4 x 3 outline, with the earlier move gone. It is compared to 9 decimals.
            Matrix4 fitted = Matrix4.Scaling(0.25, 1 / 3.0, 1);
            Assert.All(Enumerable.Range(0, 16), i => Assert.Equal(fitted[i / 4, i % 4], texture.Matrix[i / 4, i % 4], 9));
        }

        [Fact]
        public void TheDialogsTextureTileKeepsTheTexturesProportionsOnATallSurface()
        {
            if (Application.ActiveDocument == null)
            {
                Application.DocManager.NewDocument();
            }
            var surface = new BaseSurface(Application.ActiveDocument, new Poly3ExList { new Poly3Ex(Rect3(0, 0, 1, 3)) },
                                          new SurfaceProperties(), new List<Guid>(), null);
            surface.Props.Material.VisuMaterial.BaseTexture = new Cad.CyVisu.Public.BaseTexture { Name = "tile" };
            // Scaling by 2 in y makes the dialog's tile half as high as it is wide.
            surface.Props.TextureTransformList[0].Scale(1, 2);
            var tile = System.Drawing.Size.Empty;
            EventHandler opened = (sender, e) =>
            {
                var dialog = (CyPageDialog)sender;
                var sketch = HostInProcess.Find<Cad.CyGUI.Sketches.SketchDynamic>(dialog);
                // The second sketch item is the polygon whose filling image is the texture tile.
                tile = ((Cad.CyGUI.Sketches.SketchPolygon)sketch.ItemList[1].Element).Filling.Image.Size;
                dialog.PressOk();
            };
            CyPageDialog.DialogOpened += opened;
            try
            {
                surface.ShowDialog();
            }
            finally
            {
                CyPageDialog.DialogOpened -= opened;
            }
            // half as high as wide, as the texture is scaled twice as much in y
            Assert.NotEqual(0, tile.Height);
            Assert.Equal(2 * tile.Height, tile.Width);
        }

        [Fact]
        public void ASurfaceIsUpdatedWhenAnObjectItWasMadeOnReportsAChangedAttachedObject()
        {
            if (Application.ActiveDocument == null)
            {
                Application.DocManager.NewDocument();
            }
            Document document = Application.ActiveDocument;
            var wall = new BaseSurface(document, new Poly3ExList { new Poly3Ex(Rect3(0, 0, 4, 3)) }, new SurfaceProperties(),
                                       new List<Guid>(), null);
            document.Insert(wall, document.ActiveFoil);
            var surface = new BaseSurface(document, new Poly3ExList { new Poly3Ex(Rect3(1, 1, 2, 2)) }, new SurfaceProperties(),
                                          new List<Guid> { wall.ObjectGuid }, null);
            document.Insert(surface, document.ActiveFoil);
            var modified = new List<BaseObject>();
            DocumentBaseObjectModifiedEventHandler listener = (d, e) =>
            {
                if (e.Description == BaseObjectEventDescription.Modified)
                {
                    modified.Add(e.Sender);
                }
            };
            document.DocumentBaseObjectModified += listener;
            try
            {
                // Only the wall is reported, and only as having a changed attached object. The
                // listener must then see the surface, not the wall, reported as Modified.
                document.OnBaseObjectModified(new BaseObjectEventArgs(wall, BaseObjectEventDescription.AttachedObjectModified));
            }
            finally
            {
                document.DocumentBaseObjectModified -= listener;
                // Both objects are removed so that the shared active document is left as it was.
                document.Remove(surface);
                document.Remove(wall);
            }
            Assert.Equal(new BaseObject[] { surface }, modified);
        }
    }
}
