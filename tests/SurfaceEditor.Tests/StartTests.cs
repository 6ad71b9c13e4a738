/*
 * Loads the plug-in's assembly into a fresh PlugInHost and checks what its initialization
 * registers. These are the ten Surface editor tool paths in order, a single "Raster elements" menu
 * entry, and a single toolbox panel of that name that starts hidden.
 */
using System.Linq;
using Cad.CyCore;
using Cad.CyPlugIn;
using Xunit;

namespace SurfaceEditor.Tests
{
    public class StartTests
    {
        [Fact]
        public void InitializeRegistersTheToolsTheMenuAndTheHiddenPartsListPanel()
        {
            var host = new PlugInHost();
            // LoadPlugIns is given the file of the assembly that holds the SurfaceEditor class.
            host.LoadPlugIns(typeof(Cad.PlugIns.SurfaceEditor.SurfaceEditor).Assembly.Location);

            Assert.Equal(new[]
            {
                "Surface editor/3D areas", "Surface editor/3D areas/Rectangle", "Surface editor/3D areas/Polygon",
                "Surface editor/3D areas/Plane", "Surface editor/Raster", "Surface editor/Raster/Rectangle",
                "Surface editor/Raster/Polygon", "Surface editor/Raster/Planes", "Surface editor/Raster/Front plane",
                "Surface editor/Raster/Edit element"
            }, host.GetToolPaths());
            Assert.Equal("Raster elements", host.MenuEntries.Single().Text);
            ToolboxItemData panel = Application.MDIParent.ToolboxItems.Single();
            Assert.Equal("Raster elements", panel.Text);
            Assert.False(panel.Visible);
        }
    }
}
