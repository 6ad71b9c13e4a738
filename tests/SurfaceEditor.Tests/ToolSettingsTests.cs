/*
 * Tests that changed defaults in the registered property objects reach the tools. One path writes
 * them to a settings file that a fresh host reads at start. Another types them into the settings
 * dialog, after which a new rectangle tool or raster element picks them up. Each test clones the
 * registered object first and copies the saved values back in finally, so the changes do not carry
 * into later tests. TypeIntoSettings drives the dialog through the static DialogOpened event and
 * removes its handler again afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Application = Cad.CyCore.Application;
using Cad.CyCore;
using Cad.CyGUI.Base;
using Cad.PlugIns.SurfaceEditor;
using Cad.PlugIns.SurfaceEditor.GridElements.Elements;
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;
using Cad.PlugIns.SurfaceEditor.Tools;
using Xunit;

namespace SurfaceEditor.Tests
{
    public class ToolSettingsTests
    {
        [Fact]
        public void SettingsWrittenOnOkAreReadAtTheNextStartAndTheRectangleTakesThem()
        {
            // A temporary file receives the settings, and the current settings file is kept so it
            // can be restored.
            string file = Path.GetTempFileName(), before = GlobalConfig.SettingsFile;
            var registered = InProcess.Registered<SurfaceProperties>();
            var saved = (SurfaceProperties)registered.Clone();
            try
            {
                GlobalConfig.SettingsFile = file;
                registered.Thickness = 0.2;
                // GlobalConfig.SettingsFile points at the temporary file just before this write.
                // The environment variable then passes the same file to the host that CadHostRun
                // starts.
                Application.BaseProps.WriteDefaults(registered);
                Environment.SetEnvironmentVariable("CADHOST_SETTINGS", file);

                string output = CadHostRun.Run("tool Surface editor/3D areas/Rectangle", "point 0 0 0", "point 0 0 0", "point 4 3 0", "ok", "objects");

                // The rectangle gets thickness 0.2 from the file instead of the default 0.1.
                Assert.EndsWith("width=4 height=3 thickness=0.2", output.Split('\n').Single(l => l.StartsWith("BaseSurface")).Trim());
            }
            finally
            {
                Environment.SetEnvironmentVariable("CADHOST_SETTINGS", null);
                GlobalConfig.SettingsFile = before;
                saved.CopyValuesTo(registered);
                File.Delete(file);
            }
        }

        [Fact]
        public void SurfaceSettingsTypedInTheDialogAreWhatTheNextRectangleStartsFrom()
        {
            var registered = InProcess.Registered<SurfaceProperties>();
            var saved = (SurfaceProperties)registered.Clone();
            try
            {
                Assert.Equal(DialogResult.OK, TypeIntoSettings(registered, ("numOffset", "0.25"), ("numThickness", "0.3")));

                // A newly constructed rectangle tool takes its first properties from the
                // registered defaults as typed.
                var used = (SurfaceProperties)new ToolSurfaceRectangle(InProcess.Document, InProcess.Document.ActiveFoil, string.Empty, null).Properties[0];
                Assert.Equal(0.25, used.Offset);
                Assert.Equal(0.3, used.Thickness);
            }
            finally
            {
                saved.CopyValuesTo(registered);
            }
        }

        [Fact]
        public void ElementSettingsTypedInTheDialogAreWhatTheNextRasterElementStartsFrom()
        {
            var registered = InProcess.Registered<ElementSurfaceProperties>();
            var saved = (ElementSurfaceProperties)registered.Clone();
            try
            {
                Assert.Equal(DialogResult.OK, TypeIntoSettings(registered, ("numRowsCount", "2"), ("numColumnsCount", "3"), ("numOffset", "0.05")));

                SurfaceGridElement element = InProcess.NewRasterElement();
                Assert.Equal(0.05, element.ElementSurfaceProps.Offset);
                // The field at (1.5, 0.5, 0) must carry a parts grid of 2 rows by 3 columns, the
                // typed counts.
                SurfaceGridElementField field = element.FindFieldAt(new Cad.CyMath.Vector3(1.5, 0.5, 0.0), out _, out _);
                Assert.Equal(2, field.ElementFacadeProps.PartsGrid.Rows.Count);
                Assert.Equal(3, field.ElementFacadeProps.PartsGrid.Rows[0].GridFields.Count);
            }
            finally
            {
                saved.CopyValuesTo(registered);
            }
        }

        // Opens the registered object's dialog as the host's `settings` does, types into its pages' editors, presses OK.
        private static DialogResult TypeIntoSettings(BaseProperties properties, params (string Editor, string Text)[] typed)
        {
            EventHandler type = (sender, e) =>
            {
                var dialog = (CyPageDialog)sender;
                foreach (var (editor, text) in typed)
                {
                    // Each editor name is searched across all pages, and the first match's child
                    // "textBox" gets the text, as typing would.
                    dialog.Pages.SelectMany(p => p.Controls.Find(editor, true)).First().Controls["textBox"].Text = text;
                }
                dialog.PressOk();
            };
            CyPageDialog.DialogOpened += type;
            try
            {
                return properties.ShowDialog(null);
            }
            finally
            {
                CyPageDialog.DialogOpened -= type;
            }
        }
    }
}
