/*
 * Tests the raster element's surface properties: the dialog's element page, which on OK turns
 * typed rows, columns and a field border into the parts grid, and CreateParts and
 * BuildDisplayItems called directly. Part layouts are compared as strings of rounded 2D bounding
 * boxes, one string per row with its fields joined by " | ". That way a whole grid is checked in
 * one assertion.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Cad.CyCore;
using Cad.CyCore.Collections;
using Cad.CyCore.Grids;
using Cad.CyCore.V2D;
using Cad.CyGUI.Base;
using Cad.CyGUI.Controls;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;
using Cad.PlugIns.SurfaceEditor.GridElements.Elements;
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;
using Xunit;
using Application = Cad.CyCore.Application;

namespace SurfaceEditor.Tests
{
    /// <summary>Issue 5: the raster element's dialog pages and the element's parts.</summary>
    public class ElementDialogTests
    {
        /// <summary>
        /// Gives min x, min y, max x, max y rounded to 6 decimals, so divisions such as 5 / 3
        /// compare as fixed text.
        /// </summary>
        private static string Box(Poly2Ex surface)
        {
            BBox2 box = surface.GetBBox();
            return string.Join(" ", new[] { box.min.x, box.min.y, box.max.x, box.max.y }.Select(v => Math.Round(v, 6)));
        }

        private static string[] PartBoxes(ElementSurfaceProperties properties)
        {
            return properties.PartsGrid.Rows
                             .Select(row => string.Join(" | ", row.GridFields.Cast<ElementPartField>().Select(f => Box(f.MainSurface))))
                             .ToArray();
        }

        /// <summary>
        /// MaxWidth 2 caps a part's width; the layout is built once here, and a test calls
        /// CreateParts again after changing borders.
        /// </summary>
        private static ElementSurfaceProperties Element(double width, double height, int rows, int columns)
        {
            var properties = new ElementSurfaceProperties
            {
                Width = width, Height = height, RowsCount = rows, ColumnsCount = columns, MaxWidth = 2
            };
            properties.CreateParts(false, null);
            return properties;
        }

        [Fact]
        public void RowsColumnsAndFieldBorderTypedIntoTheElementPageMakeThePartsGridOnOk()
        {
            // The element needs an active document; a new one is made only when none exists yet.
            if (Application.ActiveDocument == null)
            {
                Application.DocManager.NewDocument();
            }
            var outline = new Poly3 { Closed = true };
            outline.Points.AddRange(new[] { new Vector3(0, 0, 0), new Vector3(4, 0, 0), new Vector3(4, 3, 0), new Vector3(0, 3, 0) });
            var props = new BasePropertiesCollList
            {
                new SurfaceGridElementProperties(), new GridElementProperties(new ElementSurfaceProperties { Width = 1.2, Height = 0.9 })
            };
            var element = new SurfaceGridElement(Application.ActiveDocument, new Poly3ExList { new Poly3Ex(outline) }, props,
                                                 new List<Guid>(), outline.GetPolygonPlane(), SurfaceType.Plane);
            // The cross grid is built and the element rebuilt before ShowDialog, so the dialog
            // opens on an element that already has fields.
            element.ElementProps.BuildCrossGrid();
            element.Rebuild(true);
            string shown = null;
            // Runs when the dialog opens, before ShowDialog returns: it records the width, height
            // and area shown, types new values and presses OK.
            EventHandler opened = (sender, e) =>
            {
                var dialog = (CyPageDialog)sender;
                ElementSurfacePropertiesPage page = dialog.Pages.OfType<ElementSurfacePropertiesPage>().Single();
                Func<string, NumericEditor> editor = name => (NumericEditor)page.Controls.Find(name, true).Single();
                // The area editor shows the product of the other two: 1.2 x 0.9 = 1.08.
                shown = editor("numWidth").Value + " x " + editor("numHeight").Value + " = " + editor("numArea").Value;
                editor("numFieldBorderLeft").Value = 0.02;
                editor("numRowsCount").Value = 2;
                editor("numColumnsCount").Value = 3;
                dialog.PressOk();
            };
            // The event is static, so the handler is removed in finally; otherwise it would answer
            // dialogs opened by later tests.
            CyPageDialog.DialogOpened += opened;
            try
            {
                Assert.Equal(System.Windows.Forms.DialogResult.OK, element.ShowDialog());
            }
            finally
            {
                CyPageDialog.DialogOpened -= opened;
            }
            Assert.Equal("1.2 x 0.9 = 1.08", shown);
            // Three columns over width 1.2 give 0.4 each, and two rows over 0.9 give 0.45 each.
            // The left border of 0.02 moves each part's left edge in, so 0..0.4 becomes 0.02..0.4.
            Assert.Equal(new[]
            {
                "0.02 0 0.4 0.45 | 0.42 0 0.8 0.45 | 0.82 0 1.2 0.45",
                "0.02 0.45 0.4 0.9 | 0.42 0.45 0.8 0.9 | 0.82 0.45 1.2 0.9"
            }, PartBoxes(element.ElementSurfaceProps));
        }

        [Fact]
        public void CreatePartsSplitsColumnsWiderThanTheMaxWidth()
        {
            // Two columns over width 5 would each be 2.5, over MaxWidth 2, so the parts come out
            // as three columns of 5 / 3 = 1.666667. The two rows of height 1 are unchanged.
            ElementSurfaceProperties properties = Element(5, 2, 2, 2);
            Assert.Equal(new[]
            {
                "0 0 1.666667 1 | 1.666667 0 3.333333 1 | 3.333333 0 5 1",
                "0 1 1.666667 2 | 1.666667 1 3.333333 2 | 3.333333 1 5 2"
            }, PartBoxes(properties));
        }

        [Fact]
        public void CreatePartsShrinksEachPartByItsBorders()
        {
            // This gives two 1 x 1 parts, and only the second gets borders. Its box 1..2 x 0..1
            // becomes left 1 + 0.1, right 2 − 0.2, bottom 0 + 0.05 and top 1 − 0.3, so BorderX
            // acts on the left and BorderY on the top.
            ElementSurfaceProperties properties = Element(2, 1, 1, 2);
            var part = (ElementPartField)properties.PartsGrid.Rows[0].GridFields[1];
            part.PartFieldProperties.BorderX = 0.1;
            part.PartFieldProperties.BorderRight = 0.2;
            part.PartFieldProperties.BorderY = 0.3;
            part.PartFieldProperties.BorderBottom = 0.05;
            // The parts are laid out again so the changed borders take effect, while the first
            // part keeps its 0 0 1 1 box.
            properties.CreateParts(true, null);
            Assert.Equal(new[] { "0 0 1 1 | 1.1 0.05 1.8 0.7" }, PartBoxes(properties));
        }

        [Fact]
        public void BuildDisplayItemsDrawsTheActivePartsMovedByTheTranslation()
        {
            ElementSurfaceProperties properties = Element(2, 1, 1, 2);
            // Marking the first part as a guideline leaves only the second, 1..2 x 0..1, to be
            // drawn; moved by (10, 5), it becomes 11..12 x 5..6.
            properties.PartsGrid.Rows[0].GridFields[0].State = FieldState.Guideline;
            List<FrontViewDisplayItem> items = properties.BuildDisplayItems(new Vector2(10, 5), null, null, Color.SteelBlue, false);
            Assert.Equal(new[] { "11 5 12 6" }, items.Select(i => Box(((V2DPolygon)i.Item).Polygon)).ToArray());
        }
    }
}
