/*
 * Tests the parts list: its panel in the host, fed by inserted, opened and renamed raster
 * elements; the sums in the list of all plants; and the item, properties, profile-count,
 * mounting-system and article-file code behind it. Host tests read the panel on the window's
 * thread through static methods that capture nothing. They quit the host in finally, so a failing
 * assertion still ends it. Private members are reached by reflection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cad.CyCore;
using Cad.PlugIns.SurfaceEditor.GridElements.Enums;
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;
using Cad.PlugIns.SurfaceEditor.GridElements.PartsList;
using Cad.PlugIns.SurfaceEditor.GridElements.Plants;
using Xunit;
using Application = Cad.CyCore.Application;
using Plugin = Cad.PlugIns.SurfaceEditor.SurfaceEditor;

namespace SurfaceEditor.Tests
{
    public class PartsListTests
    {
        [Fact]
        public void TheInsertedElementShowsInThePanelWithItsModulesAndMountingProfiles()
        {
            var host = new HostInProcess();
            try
            {
                // The panel is still hidden before any element exists.
                Assert.False(host.OnWindow(PanelShown));
                host.Run(HostInProcess.InsertRaster(0, 4, 3));

                Assert.True(host.OnWindow(PanelShown));
                Assert.Equal(new[] { "All plants", "Raster area 1" }, host.OnWindow(PanelPlants));
                // the fields' modules with their row and field indexes, then the profiles the rows and columns need
                Assert.Equal(new[] { "1 pcs Default element 2 x 3 (0,0)", "1 pcs Default element 2 x 3 (0,1)",
                                     "3 pcs Horizontal rail 40 (Horizontal profiles) 3 x 0.04 (-1,-1)",
                                     "3 pcs Vertical rail 60 (Vertical profiles) 3 x 0.06 (-1,-1)" },
                             host.OnWindow(PanelRows));
            }
            finally
            {
                host.Quit();
            }
        }

        [Fact]
        public void AnOpenedElementRenamedInItsDialogShowsItsNewNameInThePanel()
        {
            // A unique temporary file keeps runs apart; it is deleted in finally once the host has
            // quit.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".cyd");
            var host = new HostInProcess();
            try
            {
                // A separate host run inserts and saves the element, so this host only opens it
                // and the panel is tested for a loaded element.
                CadHostRun.Run(HostInProcess.InsertRaster(0, 4, 3).Concat(new[] { "save " + file }).ToArray());
                host.Run("open " + file);
                host.OnWindow(RenameTheElementAsItsDialogWould);
                Assert.Equal(new[] { "All plants", "Facade A" }, host.OnWindow(PanelPlants));
            }
            finally
            {
                host.Quit();
                File.Delete(file);
            }
        }

        // A new name, then what the element's dialog does on OK: its properties are applied to it.
        private static bool RenameTheElementAsItsDialogWould()
        {
            // The opened file holds the one inserted element, which Single requires.
            SurfaceGridElement element = Application.ActiveDocument.Objects.OfType<SurfaceGridElement>().Single();
            element.ElementProps.ObjectName = "Facade A";
            // Applying the properties to the element, as the dialog's OK does, is the step the
            // panel is expected to follow.
            element.ElementProps.OnAppliedToObject(element);
            return true;
        }

        /// <summary>
        /// The panel is the toolbox item whose control is the plug-in's parts list control.
        /// </summary>
        private static bool PanelShown() => Application.MDIParent.ToolboxItems.Single(i => i.Control == Plugin.partsListControl).Visible;

        private static string[] PanelPlants() =>
            HostInProcess.Find<ComboBox>(Plugin.partsListControl).Items.Cast<PlantListItem>().Select(p => p.Name).ToArray();

        /// <summary>
        /// Each row gives its cell values joined by spaces and then the bound item's IndexX and
        /// IndexY, which are -1 for the profile rows.
        /// </summary>
        private static string[] PanelRows() =>
            HostInProcess.Find<DataGridView>(Plugin.partsListControl).Rows.Cast<DataGridViewRow>()
                .Select(r => string.Join(" ", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value)) + " ("
                             + ((FacadePartsListItem)r.DataBoundItem).IndexX + "," + ((FacadePartsListItem)r.DataBoundItem).IndexY + ")").ToArray();

        [Fact]
        public void AllPlantsSumsEqualPartsAndKeepsDifferentOnesApart()
        {
            var host = new HostInProcess();
            try
            {
                host.Run(HostInProcess.InsertRaster(0, 4, 3).Concat(HostInProcess.InsertRaster(10, 2, 3)).ToArray());
                // Amounts come from the list for Guid.Empty, the one checked as all plants. The 4
                // x 3 element needs 3 rails of each kind, so the 5 in the sum leaves 2 of each for
                // the 2 x 3 element.
                string[] sum = host.OnWindow(() => Plugin.partsListControl.PartsListManager.GetPartsListFor(Guid.Empty).ItemList
                    .Select(i => i.Amount + " " + i.ArticleName).ToArray());
                // the first field, which both elements have: 2; the 4 x 3 element's second field: 1
                Assert.Equal(new[] { "2 Default element", "1 Default element",
                                     "5 Horizontal rail 40 (Horizontal profiles)", "5 Vertical rail 60 (Vertical profiles)" }, sum);
                // the element's own list, which the report writes, keeps its amounts: 2 fields, 3 + 3 profiles
                Assert.Equal(8, host.OnWindow(FirstElementsAmounts));
            }
            finally
            {
                host.Quit();
            }
        }

        /// <summary>
        /// Sums the first element's own list: 2 modules plus 3 and 3 profiles give 8.
        /// </summary>
        private static int FirstElementsAmounts() =>
            Application.ActiveDocument.Objects.OfType<SurfaceGridElement>().First().PartsListProps.PartsList.ItemList.Sum(i => i.Amount);

        [Fact]
        public void AnItemAndItsCloneKeepTheirImagesApart()
        {
            // Clone must not share the bitmap: a pixel set or an image replaced on one side stays
            // off the other.
            var item = new FacadePartsListItem(new FacadeElementArticle(ArticleType.Module)) { Image = new Bitmap(4, 4) };
            var clone = (FacadePartsListItem)item.Clone();
            clone.Image.SetPixel(0, 0, Color.Red);
            Assert.Equal(0, item.Image.GetPixel(0, 0).ToArgb());
            clone.Image = new Bitmap(2, 2);
            Assert.Equal(4, item.Image.Width);
            // Setting the original's image to null leaves the clone's 2 x 2 image in place.
            item.Image = null;
            Assert.Equal(2, clone.Image.Width);
        }

        [Fact]
        public void PartsListPropertiesCopyTheirNameAndList()
        {
            var source = new FacadePartsListProperties(typeof(SurfaceGridElement), 0) { ObjectName = "Raster area 1" };
            source.PartsList.ItemList.Add(new FacadePartsListItem(new FacadeElementArticle(ArticleType.Module)) { Amount = 2 });
            var copy = new FacadePartsListProperties(typeof(SurfaceGridElement), 0);
            source.CopyValuesTo(copy);
            Assert.Equal("Raster area 1", copy.ObjectName);
            Assert.Equal(2, copy.PartsList.ItemList.Single().Amount);
        }

        [Fact]
        public void ProfilePiecesCoverTheLengthWithAPieceForTheRemainder()
        {
            // CountProfilePieces is private and static, so it is called by reflection with a
            // length and a piece length. 12 / 3 gives exactly 4, while 16 / 3 gives 5 whole pieces
            // plus 1 for the remainder, so 6.
            MethodInfo count = typeof(SurfaceGridElement).GetMethod("CountProfilePieces", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.Equal(4, count.Invoke(null, new object[] { 12.0, 3.0 }));
            Assert.Equal(6, count.Invoke(null, new object[] { 16.0, 3.0 }));
        }

        [Fact]
        public void MountingSystemsAreReadFromTheFacadeConfiguration()
        {
            GlobalConfig.DataPath = Path.Combine(CadHostRun.Dir, "Data");
            // Clearing the private static cache makes MountingSystems read the configuration again
            // from the data path set above.
            typeof(Plugin).GetField("mountingSystems", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

            BaseMountingSystem system = Plugin.MountingSystems.Single();
            Assert.Equal("Rail system 40/60", system.Name);
            Assert.Equal(("1001", "RailH40.profile", MountingDirection.Horizontal), system.ProfilesH.Select(p => (p.Identifier, p.ItemFile, p.MountingDirection)).Single());
            Assert.Equal(("1002", 0.06), system.ProfilesV.Select(p => (p.Identifier, p.Offset.z)).Single());
            Assert.Equal(new[] { "1001", "1002" }, system.SingleProfiles.Select(p => p.Identifier));
        }

        [Fact]
        public void ArticleRowsWithAnEmptyFirstCellAreSkipped()
        {
            var articles = new List<FacadeMountingArticle>();
            // The private static method appends the articles it reads from the file to the list
            // passed in.
            typeof(PartsListManager).GetMethod("AddNotDBArticlesFromFile", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { articles, Path.Combine(CadHostRun.Dir, "Data", "Articles.csv") });

            Assert.Equal(new[] { ("1001", "Horizontal rail 40", 3.0), ("1002", "Vertical rail 60", 3.0) },
                         articles.Select(a => (a.ArticleNumber, a.ArticleName, a.Length)));
        }
    }
}
