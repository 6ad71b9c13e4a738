/*
 * Tests the report behind the "Raster elements" menu. The menu opens a plants dialog whose tree
 * lists one plant per raster element, then a save dialog whose OK writes the parts list file. Some
 * tests run a separate host through CadHostRun and read its output and the file. Others keep a
 * HostInProcess, send commands with Run and read or change the window's state through OnWindow
 * callbacks. The static reportData field carries the dialog's data between callbacks, so
 * KeepTheDialogsReportData must run before PlantsToExport and PlantsToExportOfACopy. Each
 * HostInProcess is quit in a finally block.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cad.PlugIns.SurfaceEditor.Export;
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;
using Cad.PlugIns.SurfaceEditor.GridElements.PartsList;
using PartsListExport;
using Xunit;
using Application = Cad.CyCore.Application;
using Plugin = Cad.PlugIns.SurfaceEditor.SurfaceEditor;

namespace SurfaceEditor.Tests
{
    public class ReportTests
    {
        // The save dialog proposes Ausgabe.txt, which lands in the host's report folder.
        private static readonly string ReportFile = Path.Combine(CadHostRun.Dir, "Reports", "Ausgabe.txt");

        [Fact]
        public void TheMenuWritesTheCheckedPlantsPartsListToTheChosenFile()
        {
            // Deleting first means the read below sees only what this run wrote, not a file left
            // by an earlier test.
            File.Delete(ReportFile);
            // The first menu command comes before any raster element exists. The second comes
            // after one 4 x 3 element, and its two oks answer the plants dialog and then the save
            // dialog.
            string output = CadHostRun.Run(new[] { "menu Raster elements" }
                .Concat(HostInProcess.InsertRaster(0, 4, 3)).Concat(new[] { "menu Raster elements", "ok", "ok" }).ToArray());

            // without a raster element the menu does nothing; with one: the plants dialog, then the save dialog
            Assert.Contains("menu Raster elements\ntool Surface editor/Raster/Rectangle", output);
            // The two oks are echoed with the dialog each one closed, which shows both dialogs
            // opened in this order.
            Assert.Contains("menu Raster elements\nok: Parts list report\nok: Save Report", output);
            // Only the block from the plant's heading to the first empty line is compared, so the
            // rest of the report does not affect the check.
            Assert.Equal(FirstPlantLines,
                         File.ReadAllLines(ReportFile).SkipWhile(l => l != "Raster area 1").TakeWhile(l => l.Length > 0));
        }

        [Fact]
        public void APlantUncheckedInTheDialogIsLeftOut()
        {
            File.Delete(ReportFile);
            var host = new HostInProcess();
            try
            {
                // Two elements, 4 x 3 at x 0 and 4 x 2 at x 10, give two plants named in the order
                // they were inserted.
                host.Run(HostInProcess.InsertRaster(0, 4, 3).Concat(HostInProcess.InsertRaster(10, 4, 2)).ToArray());
                host.Run("menu Raster elements");
                // The uncheck runs on the window's thread while the plants dialog is open, before
                // the two oks close it and the save dialog.
                Assert.Equal(new[] { "Raster area 1", "Raster area 2" }, host.OnWindow(UncheckTheSecondPlant));
                host.Run("ok", "ok");
            }
            finally
            {
                host.Quit();
            }

            // The file is read only after the host has quit, once both dialogs have been
            // confirmed.
            string[] lines = File.ReadAllLines(ReportFile);
            Assert.Contains("Raster area 1", lines);
            Assert.DoesNotContain("Raster area 2", lines);
            // The checked first plant keeps its full list even though the second was dropped.
            Assert.Equal(FirstPlantLines, lines.SkipWhile(l => l != "Raster area 1").TakeWhile(l => l.Length > 0));
        }

        [Fact]
        public void TheMenuOpensThePlantsDialogUnderACultureWhoseNameHasNoCountry()
        {
            var host = new HostInProcess();
            try
            {
                host.Run(HostInProcess.InsertRaster(0, 4, 3));
                // the window's commands run under the host's default culture: English, a culture with no country
                host.OnWindow(() => CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en"));
                host.Run("menu Raster elements");
                // The tree is read while the dialog is still open; cancel then closes it.
                string[] plants = host.OnWindow(PlantsInTheDialog);
                host.Run("cancel");
                // A single 4 x 3 element yields exactly one plant node, with no failure from the
                // country-less culture.
                Assert.Equal(new[] { "Raster area 1" }, plants);
            }
            finally
            {
                host.Quit();
            }
        }

        private static string[] PlantsInTheDialog() =>
            HostInProcess.Find<TreeView>(HostInProcess.Dialog).Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();

        [Fact]
        public void TheSubPlantsCheckedInTheDialogGoWithTheirPlant()
        {
            var host = new HostInProcess();
            try
            {
                host.Run(HostInProcess.InsertRaster(0, 4, 3).Concat(HostInProcess.InsertRaster(10, 4, 2)).ToArray());
                // This runs before the menu opens, so the dialog starts from a plant list in which
                // the second element is a sub plant of the first.
                host.OnWindow(MakeTheSecondPlantASubPlantOfTheFirst);
                host.Run("menu Raster elements");
                host.OnWindow(KeepTheDialogsReportData);
                host.Run("ok");
                // the save dialog is open; the plants dialog has handed over the checked plants with their checked sub plants
                string[] exported = host.OnWindow(PlantsToExport), copied = host.OnWindow(PlantsToExportOfACopy);
                host.Run("cancel");
                // The first plant names the second as its sub plant, and the second, checked on
                // its own, has none.
                Assert.Equal(new[] { "Raster area 1: Raster area 2", "Raster area 2: " }, exported);
                // Describing a clone as well checks that cloning the report data keeps the plants
                // and their sub plants.
                Assert.Equal(exported, copied);
            }
            finally
            {
                host.Quit();
            }
        }

        /// <summary>
        /// KeepTheDialogsReportData sets this while the plants dialog is open, and the later
        /// callbacks read it. It is static because OnWindow takes callbacks without parameters.
        /// </summary>
        private static PartsListReportData reportData;

        private static bool MakeTheSecondPlantASubPlantOfTheFirst()
        {
            // Items 1 and 2 are the two raster areas, as the expected "Raster area 1: Raster area
            // 2" shows. Item 0 is passed over.
            List<PlantListItem> plants = Plugin.partsListControl.PartsListManager.PlantItems;
            plants[1].SubPlants.Add(plants[2].Guid);
            return true;
        }

        private static bool KeepTheDialogsReportData()
        {
            // The raster report page in the open dialog holds the data that OK hands on to the
            // export.
            reportData = (PartsListReportData)HostInProcess.Find<RasterReportDataPage>(HostInProcess.Dialog).Data;
            return true;
        }

        private static string[] PlantsToExport() => Describe(reportData);

        private static string[] PlantsToExportOfACopy() => Describe((PartsListReportData)reportData.Clone());

        // Each plant to export: its name, then the names of its sub plants.
        private static string[] Describe(PartsListReportData data) =>
            data.PlantsToExport.Select(p => p.Name + ": " + string.Join(", ", p.SubPlants.Select(
                g => ((SurfaceGridElement)Application.ActiveDocument.FindBaseObjectByGuid(g)).Name))).ToArray();

        // The 4 x 3 element's list: its two fields, then the profiles its rows and columns need.
        private static readonly string[] FirstPlantLines =
        {
            "Raster area 1", "1\tpcs\tDefault element\t2 x 3", "1\tpcs\tDefault element\t2 x 3",
            "3\tpcs\tHorizontal rail 40 (Horizontal profiles)\t3 x 0.04", "3\tpcs\tVertical rail 60 (Vertical profiles)\t3 x 0.06"
        };

        // A click on the second plant's check box in the dialog's tree; returns the plants the tree lists.
        private static string[] UncheckTheSecondPlant()
        {
            TreeView plants = HostInProcess.Find<TreeView>(HostInProcess.Dialog);
            // Setting Checked in code stands in for the user's click; the tree's node texts are
            // returned for the caller's assertion.
            plants.Nodes[1].Checked = false;
            return plants.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }
    }
}
