// Stand-in for the CAD system (not the real SDK): the host's main window: the status bar, the toolbox items that
// plug-ins add (shown while visible) and the active tool's options control.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cad.CyCore;
using Application = Cad.CyCore.Application;

namespace Cad.Host
{
    public class MainWindow : MDIParentWindow
    {
        private readonly ToolStripStatusLabel statusLabel = new ToolStripStatusLabel();
        private readonly FlowLayoutPanel toolbox = new FlowLayoutPanel { Dock = DockStyle.Left, Width = 320, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
        private readonly Panel toolOptions = new Panel { Dock = DockStyle.Right, Width = 480, AutoScroll = true };
        private Document document;

        public MainWindow()
        {
            Text = "CadHost";
            Size = new Size(1280, 800);
            var statusStrip = new StatusStrip();
            statusStrip.Items.Add(statusLabel);
            Controls.Add(toolOptions);
            Controls.Add(toolbox);
            Controls.Add(statusStrip);
            Application.StatusbarTextChanged += (sender, e) => statusLabel.Text = Application.StatusbarText;
            ToolboxItemsChanged += (sender, e) => ShowToolbox();
            Application.DocManager.ActiveDocumentChanged += e => Watch(e.Document);
            Application.DocManager.DocumentCreated += e => Watch(e.Document);
            Application.DocManager.DocumentLoaded += e => Watch(e.Document);
        }

        private void ShowToolbox()
        {
            toolbox.Controls.Clear();
            foreach (ToolboxItemData item in ToolboxItems.Where(i => i.Visible))
            {
                toolbox.Controls.Add(new Label { Text = item.Text, AutoSize = true, Font = new Font(Font, FontStyle.Bold) });
                toolbox.Controls.Add(item.Control);
            }
        }

        private void Watch(Document newDocument)
        {
            if (document != null)
            {
                document.ToolStack.ActiveToolChanged -= ShowToolOptions;
            }
            document = newDocument;
            if (document != null)
            {
                document.ToolStack.ActiveToolChanged += ShowToolOptions;
            }
        }

        private void ShowToolOptions(object sender, EventArgs e)
        {
            Control options = document.ToolStack.ActiveTool?.OptionsControl;
            if (toolOptions.Controls.Count == 1 && toolOptions.Controls[0] == options)
            {
                return;
            }
            toolOptions.Controls.Clear();
            if (options != null)
            {
                toolOptions.Controls.Add(options);
            }
        }
    }
}
