// Stand-in for the CAD system (not the real SDK): the page dialog of Cad.CyGUI.Base: page nodes, the page container (tree + page area) and the dialog form (OK / Cancel).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Cad.CyGUI.Base
{
    public partial class CyPageNode
    {
        private string text;

        public CyPageNode(CyUserDialogPage dialogPage)
        {
            DialogPage = dialogPage;
            PageNodes = new CyPageNodeCollection(this);
            if (dialogPage != null)
            {
                dialogPage.PageNode = this;
            }
        }

        public CyUserDialogPage DialogPage { get; }

        // The data object the page edits.
        public object DataObject
        {
            get { return DialogPage?.Data; }
        }

        public string Text
        {
            get
            {
                if (text != null)
                {
                    return text;
                }

                return string.IsNullOrEmpty(DialogPage?.Text) ? DialogPage?.GetType().Name ?? string.Empty : DialogPage.Text;
            }
            set
            {
                text = value;
                if (TreeNode != null)
                {
                    TreeNode.Text = Text;
                }
            }
        }

        public CyPageNodeCollection PageNodes { get; }

        public CyPageNode ParentNode { get; internal set; }

        public CyDialogPageContainer DialogPageContainer
        {
            get { return ParentNode != null ? ParentNode.DialogPageContainer : ContainerOfRoot; }
        }

        internal CyDialogPageContainer ContainerOfRoot { get; set; }

        internal TreeNode TreeNode { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }

    public partial class CyPageNodeCollection : IEnumerable<CyPageNode>
    {
        private readonly List<CyPageNode> nodes = new List<CyPageNode>();
        private readonly CyPageNode ownerNode;
        private readonly CyDialogPageContainer ownerContainer;

        internal CyPageNodeCollection(CyPageNode ownerNode)
        {
            this.ownerNode = ownerNode;
        }

        internal CyPageNodeCollection(CyDialogPageContainer ownerContainer)
        {
            this.ownerContainer = ownerContainer;
        }

        public int Count
        {
            get { return nodes.Count; }
        }

        public CyPageNode this[int index]
        {
            get { return nodes[index]; }
        }

        public CyPageNode Add(CyUserDialogPage page)
        {
            if (page == null)
            {
                throw new Cad.CyUtil.BaseArgumentNullException(nameof(page));
            }

            return Add(new CyPageNode(page));
        }

        public CyPageNode Add(CyPageNode node)
        {
            if (node == null)
            {
                throw new Cad.CyUtil.BaseArgumentNullException(nameof(node));
            }

            node.ParentNode = ownerNode;
            node.ContainerOfRoot = ownerContainer;
            nodes.Add(node);
            return node;
        }

        public bool Remove(CyPageNode node)
        {
            return nodes.Remove(node);
        }

        public IEnumerator<CyPageNode> GetEnumerator()
        {
            return nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    // The pages of a dialog: a tree of page nodes on the left, the selected page on the right.
    public partial class CyDialogPageContainer : UserControl
    {
        private readonly TreeView tree;
        private readonly Panel pageArea;
        private CyPageNode selectedNode;

        public CyDialogPageContainer()
            : this(null)
        {
        }

        public CyDialogPageContainer(CyPageDialog pageDialog)
        {
            PageDialog = pageDialog;
            PageNodes = new CyPageNodeCollection(this);

            tree = new TreeView { Dock = DockStyle.Left, Width = 180, HideSelection = false, Name = "treePages" };
            pageArea = new Panel { Dock = DockStyle.Fill, AutoScroll = true, Name = "pageArea" };
            Controls.Add(pageArea);
            Controls.Add(tree);
            tree.AfterSelect += (sender, e) => SelectNode(e.Node?.Tag as CyPageNode);
        }

        public CyPageDialog PageDialog { get; }

        public CyPageNodeCollection PageNodes { get; }

        public CyPageNode SelectedNode
        {
            get { return selectedNode; }
        }

        // All nodes, depth first in the order they were added.
        private List<CyPageNode> GetAllNodes()
        {
            var result = new List<CyPageNode>();
            CollectNodes(PageNodes, result);
            return result;
        }

        public IList GetPages()
        {
            return GetAllNodes().Select(node => node.DialogPage).Where(page => page != null).ToList();
        }

        // Fills the tree; returns the size the control needs for the largest page.
        public Size BuildView()
        {
            tree.BeginUpdate();
            tree.Nodes.Clear();
            AddTreeNodes(tree.Nodes, PageNodes);
            tree.ExpandAll();
            tree.EndUpdate();

            List<CyPageNode> nodes = GetAllNodes();
            tree.Visible = nodes.Count > 1;
            int width = 200;
            int height = 100;
            foreach (CyPageNode node in nodes)
            {
                if (node.DialogPage == null)
                {
                    continue;
                }

                Size size = node.DialogPage.Size;
                if (size.Width <= 0 || size.Height <= 0)
                {
                    size = new Size(400, 300);
                    node.DialogPage.Size = size;
                }

                width = System.Math.Max(width, size.Width);
                height = System.Math.Max(height, size.Height);
            }

            var needed = new Size(width + (tree.Visible ? tree.Width : 0) + 8, height + 8);
            Size = needed;
            if (nodes.Count > 0 && selectedNode == null)
            {
                SelectNode(nodes[0]);
            }

            return needed;
        }

        private void SelectNode(CyPageNode node)
        {
            if (node == null || node == selectedNode)
            {
                return;
            }

            var args = new CyPageSelectionEventArgs(selectedNode, node);

            pageArea.Controls.Clear();
            selectedNode = node;
            if (node.DialogPage != null)
            {
                node.DialogPage.Location = new Point(4, 4);
                pageArea.Controls.Add(node.DialogPage);
            }

            if (node.TreeNode != null && tree.SelectedNode != node.TreeNode)
            {
                tree.SelectedNode = node.TreeNode;
            }

            node.DialogPage?.OnPageActivated(this, args);
        }

        private static void CollectNodes(CyPageNodeCollection nodes, List<CyPageNode> result)
        {
            foreach (CyPageNode node in nodes)
            {
                result.Add(node);
                CollectNodes(node.PageNodes, result);
            }
        }

        private static void AddTreeNodes(TreeNodeCollection treeNodes, CyPageNodeCollection nodes)
        {
            foreach (CyPageNode node in nodes)
            {
                var treeNode = new TreeNode(node.Text) { Tag = node };
                node.TreeNode = treeNode;
                treeNodes.Add(treeNode);
                AddTreeNodes(treeNode.Nodes, node.PageNodes);
            }
        }
    }

    // What PreparePageDialog / AddDialogPages get: the dialog, its page container and the node new pages go under.
    public partial class CyDialogPageArgs
    {
        public CyDialogPageArgs()
            : this(null)
        {
        }

        public CyDialogPageArgs(CyPageDialog pageDialog)
        {
            PageDialog = pageDialog;
            PageContainer = pageDialog != null ? pageDialog.PageContainer : new CyDialogPageContainer();
        }

        public CyPageDialog PageDialog { get; }

        public CyDialogPageContainer PageContainer { get; }

        public CyPageNode ParentPageNode { get; set; }

        // Lets a data object add its pages (ICyDialogPageProvider first, else CyDialogData.AddDialogPages).
        public bool AddPages(object data)
        {
            var provider = data as ICyDialogPageProvider;
            if (provider != null)
            {
                return provider.AddDialogPages(this);
            }

            var dialogData = data as CyDialogData;
            return dialogData != null && dialogData.AddDialogPages(this);
        }
    }

    // The page dialog. Run it with ShowDialog (or PressOk / PressCancel without showing it):
    // the pages are initialized when it loads; OK has every page take over its data (UpdateDialogData(true)).
    public partial class CyPageDialog : Form
    {
        private static readonly List<CyPageDialog> openDialogs = new List<CyPageDialog>();

        private readonly Button okButton;
        private readonly Button cancelButton;
        private bool finished;

        public CyPageDialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "CyPageDialog";

            PageContainer = new CyDialogPageContainer(this) { Dock = DockStyle.Fill, Name = "pageContainer" };
            var buttonBar = new Panel { Dock = DockStyle.Bottom, Height = 40, Name = "buttonBar" };
            okButton = new Button { Text = "OK", Name = "btnOk", Size = new Size(80, 26), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            cancelButton = new Button { Text = "Cancel", Name = "btnCancel", Size = new Size(80, 26), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            buttonBar.Controls.Add(okButton);
            buttonBar.Controls.Add(cancelButton);
            buttonBar.Resize += (sender, e) =>
            {
                cancelButton.Location = new Point(buttonBar.Width - cancelButton.Width - 8, 7);
                okButton.Location = new Point(cancelButton.Left - okButton.Width - 8, 7);
            };
            Controls.Add(PageContainer);
            Controls.Add(buttonBar);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            okButton.Click += (sender, e) => PressOk();
            cancelButton.Click += (sender, e) => PressCancel();
        }

        // Raised when a page dialog has been shown / has closed (sender = the dialog).
        public static event EventHandler DialogOpened;

        public static event EventHandler DialogClosed;

        // The innermost page dialog that is open (shown), or null.
        public static CyPageDialog Current
        {
            get { return openDialogs.Count > 0 ? openDialogs[openDialogs.Count - 1] : null; }
        }

        public CyDialogPageContainer PageContainer { get; }

        public PageEventHandlingType DataEventHandling { get; set; }

        private bool PagesInitialized { get; set; }

        public List<CyUserDialogPage> Pages
        {
            get { return PageContainer.GetPages().Cast<CyUserDialogPage>().ToList(); }
        }

        // Runs OnInitDialogPage of every page (once) and lays the dialog out.
        public void InitializePages()
        {
            if (PagesInitialized)
            {
                return;
            }

            PagesInitialized = true;
            foreach (CyUserDialogPage page in Pages)
            {
                page.RunInitDialogPage(this);
                page.DialogPageChanged -= OnDialogPageChanged;
                page.DialogPageChanged += OnDialogPageChanged;
                if (page.Data != null)
                {
                    page.Data.UpdateDialogRequested -= OnUpdateDialogRequested;
                    page.Data.UpdateDialogRequested += OnUpdateDialogRequested;
                }
            }

            Size needed = PageContainer.BuildView();
            ClientSize = new Size(System.Math.Max(needed.Width, 300), needed.Height + 40);
            if (string.IsNullOrEmpty(Text) && PageContainer.PageNodes.Count > 0)
            {
                Text = PageContainer.PageNodes[0].Text;
            }
        }

        // What the OK button does: every page takes over its data, then the dialog closes with OK.
        // Returns false (dialog stays open) if a page cancels in its finishing hook.
        public bool PressOk()
        {
            InitializePages();
            if (!Finish(DialogResult.OK))
            {
                return false;
            }

            CloseWith(DialogResult.OK);
            return true;
        }

        // What the Cancel button does: the dialog closes with Cancel, no data is taken over.
        public void PressCancel()
        {
            InitializePages();
            Finish(DialogResult.Cancel);
            CloseWith(DialogResult.Cancel);
        }

        // Builds a dialog with the pages of one data object, shows it modally and returns the result.
        public static DialogResult ShowDataDialog(CyDialogData data, string title, IWin32Window owner)
        {
            using (var dialog = new CyPageDialog())
            {
                if (title != null)
                {
                    dialog.Text = title;
                }

                new CyDialogPageArgs(dialog).AddPages(data);
                if (dialog.PageContainer.PageNodes.Count == 0)
                {
                    return DialogResult.Cancel;
                }

                return dialog.ShowDialog(owner);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            InitializePages();
            base.OnLoad(e);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            openDialogs.Add(this);
            DialogOpened?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!finished)
            {
                // Closed by the window's close box: as Cancel.
                Finish(DialogResult.Cancel);
                DialogResult = DialogResult.Cancel;
            }

            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            openDialogs.Remove(this);
            base.OnFormClosed(e);
            DialogClosed?.Invoke(this, EventArgs.Empty);
        }

        private bool Finish(DialogResult result)
        {
            if (finished)
            {
                return true;
            }

            List<CyUserDialogPage> pages = Pages;
            if (result == DialogResult.OK)
            {
                foreach (CyUserDialogPage page in pages)
                {
                    page.RunUpdateDialogData(true);
                }
            }

            var args = new CyFinishDialogEventArgs(result);
            foreach (CyUserDialogPage page in pages)
            {
                page.RunFinishing(this, args);
                if (args.Cancel && result == DialogResult.OK)
                {
                    return false;
                }
            }

            finished = true;
            foreach (CyUserDialogPage page in pages)
            {
                page.RunFinished(this, args);
                if (page.Data != null)
                {
                    page.Data.UpdateDialogRequested -= OnUpdateDialogRequested;
                }
            }

            return true;
        }

        private void CloseWith(DialogResult result)
        {
            DialogResult = result;
            if (Visible && !Modal)
            {
                Close();
            }
        }

        // With CommandChangedProperty a page's change is taken over at once (the page then shows what follows from it).
        private void OnDialogPageChanged(object sender, EventArgs e)
        {
            if (DataEventHandling == PageEventHandlingType.CommandChangedProperty && !finished)
            {
                ((CyUserDialogPage)sender).RunUpdateDialogData(true);
            }
        }

        private void OnUpdateDialogRequested(object sender, EventArgs e)
        {
            foreach (CyUserDialogPage page in Pages)
            {
                if (ReferenceEquals(page.Data, sender))
                {
                    page.RunUpdateDialogData(false);
                }
            }
        }
    }
}
