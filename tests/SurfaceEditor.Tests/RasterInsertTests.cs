using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Cad.CyAEC.Elements.Surfaces;
using Xunit;
using Application = Cad.CyCore.Application;

namespace SurfaceEditor.Tests
{
    public class RasterInsertTests
    {
        private const string Surface = "tool Surface editor/3D areas/Rectangle|point 0 0 0|point 0 0 0|point 4 3 0|ok";

        // Each raster tool: cancel in the element's dialog inserts nothing; ok inserts the element, divided into
        // the 2 m × 3 m fields of the default grid settings (columns 2 m wide, rows of the story's height; a
        // remainder field where they do not fit), with its row and column elements.
        [Theory]
        [InlineData("", "Rectangle|point 0 0 0|point 0 0 0|point 4 3 0|point 2 1 0",
                    "area=12 bbox=(0 0 0)..(4 3 0) rows=1 columns=2 fields=2")]
        [InlineData("", "Polygon|point 0 0 5|point 0 0 5|point 0 2.5 5|point 4.5 2.5 5|point 4.5 0 5|key Return|point 1 1 5",
                    "area=11.25 bbox=(0 0 5)..(4.5 2.5 5) rows=1 columns=3 fields=3")]
        [InlineData(Surface, "Planes|point 1 1 0|point 2 1 0", "area=12 bbox=(0 0 0)..(4 3 0) rows=1 columns=2 fields=2")]
        [InlineData(Surface, "Front plane|point 1 1 0|point 2 1 0", "area=12 bbox=(0 0 0)..(4 3 0) rows=1 columns=2 fields=2")]
        public void RasterToolInsertsTheElementOnOk(string setup, string tool, string expected)
        {
            string[] insert = ("tool Surface editor/Raster/" + tool).Split('|');
            // Each tool runs twice, first ended with cancel, then with ok; "objects" then lists
            // what the document holds.
            string[] output = CadHostRun.Run(setup.Split('|').Concat(insert).Concat(new[] { "cancel" })
                                                  .Concat(insert).Concat(new[] { "ok", "objects" }).ToArray()).Split('\n');

            // Single also proves the cancelled run left no element behind.
            Assert.Contains(expected, Assert.Single(output, l => l.StartsWith("SurfaceGridElement ")));
            Match grid = Regex.Match(expected, @"rows=(\d+) columns=(\d+)");
            // The rows and columns in the element's line must match the row and column elements
            // listed.
            Assert.Equal(grid.Groups[1].Value, output.Count(l => l.Trim() == "SurfaceGridRowElement").ToString());
            Assert.Equal(grid.Groups[2].Value, output.Count(l => l.Trim() == "SurfaceGridColumnElement").ToString());
        }

        // Drawn on a point that two surfaces hold, the raster element (or 3D area) refers to the first of them.
        [Theory]
        [InlineData("Raster/Rectangle|point 11 1 0|point 10 0 0|point 12 2 0|point 11 1 0|ok")]
        [InlineData("3D areas/Rectangle|point 11 1 0|point 10 0 0|point 12 2 0|ok")]
        public void AnElementDrawnOnTwoSurfacesRefersToTheFirst(string tool)
        {
            var host = new HostInProcess();
            try
            {
                // Two 3D areas from (10, 0), one to (12, 2) and one to (13, 3); the point (11, 1)
                // lies on both.
                host.Run(Surface.Replace("0 0 0", "10 0 0").Replace("4 3 0", "12 2 0").Split('|'));
                host.Run(Surface.Replace("0 0 0", "10 0 0").Replace("4 3 0", "13 3 0").Split('|'));
                host.Run(("tool Surface editor/" + tool).Split('|'));

                Assert.True(host.OnWindow(RefersToTheFirstSurface));
            }
            finally
            {
                host.Quit();
            }
        }

        private static bool RefersToTheFirstSurface()
        {
            List<BaseSurfaceArea> areas = Application.ActiveDocument.Objects.OfType<BaseSurfaceArea>().ToList();
            // Three areas: the two surfaces, then the element drawn on them, which must name only
            // the first surface's guid.
            return areas.Count == 3 && areas[2].ReferencedGuids.Single() == areas[0].ObjectGuid;
        }
    }
}
