using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cad.CyCore;
using Cad.CyCore.Export;
using Cad.CyGUI.Controls;
using Cad.PlugIns.SurfaceEditor.GridElements.Plants;
using Cad.PlugIns.SurfaceEditor.Resources;
using Application = Cad.CyCore.Application;

namespace Cad.PlugIns.SurfaceEditor.GridElements.PartsList
{
    /// <summary>
    /// Represents a <see cref="PartsListHandlingControl" /> control, which manages all object related to the partslist.
    /// </summary>
    public class PartsListHandlingControl : UserControl
    {
        /// <summary>
        /// The shopping caart binding list.
        /// </summary>
        private BindingSource bindingSource;
        /// <summary>
        /// Indicates if the design is already initialized, or if events could be triggerd.
        /// </summary>
        private bool isInitialized;
        /// <summary>
        /// Reference to the objects which holds all information.
        /// </summary>
        private readonly PartsListManager partsLists;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private Button showRapport;
        private ComboBox plantList;
        private DataGridView dataGridPartsList;
        private Panel pnlDataGrid;
        private TabPage tabShoppingCard;
        private TabControl tabPlants;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the PartsListHandlingControl class.
        /// </summary>
        internal PartsListHandlingControl()
        {
            InitializeComponent();

            showRapport.Visible = true;

            // Start with not initialized.
            isInitialized = false;

            // Build the dropdown list of colums visibility.
            // Collect all columns.
            dataGridPartsList.AutoGenerateColumns = false;
            // With AutoGenerateColumns off, the grid only ever has the columns set up here;
            // binding a list adds none.
            ColumnInfo.InitDataGrid(PartsListManager.PrepareDataGridViewColumns(), dataGridPartsList);

            // Attack events, which refreshes the list, which shows which document is actual visible.
            Application.DocManager.ActiveDocumentChanged += docManager_DocumentChanged;
            // One handler serves all four document events; Dispose removes each one, so any new
            // subscription needs a matching removal there.
            Application.DocManager.DocumentClosed += docManager_DocumentChanged;
            Application.DocManager.DocumentCreated += docManager_DocumentChanged;
            Application.DocManager.DocumentLoaded += docManager_DocumentChanged;

            partsLists = new PartsListManager();
            partsLists.OrderChanged += PartsListsOrderChanged;
            partsLists.PartsListRebuilded += PartsListsPartsListRebuilded;
            
            // Set last, so selection changes raised during setup are ignored.
            isInitialized = true;
        }

        #endregion Constructor

        #region Properties
        
        /// <summary>
        /// Gets the parts list holding instance.
        /// </summary>
        internal PartsListManager PartsListManager
        {
            get { return partsLists; }
        }

        #endregion Properties

        #region Methods

        #region Private

        /// <summary>
        /// Refreshes the connected parts lists.
        /// </summary>
        private void RefreshPartsLists()
        {
            this.RefreshTabPageCompleteShoppingCard();
        }

        /// <summary>
        /// Refreshes the plant list with the plants of the parts lists.
        /// </summary>
        private void RefreshPlantList()
        {
            // Turned off so that plantList_SelectedIndexChanged does not start a refresh while
            // DataSource and SelectedIndex are reset. The finally block turns it back on even if
            // rebinding throws.
            isInitialized = false;

            try
            {
                // Count and index are saved before the list is cleared, to restore the selection
                // below.
                int oldCount = plantList.Items.Count;
                int oldIndex = plantList.SelectedIndex;
                
                // The selection is cleared before the data source is dropped.
                plantList.SelectedIndex = -1;
                plantList.DataSource = null;
                plantList.FormattingEnabled = false;
                plantList.DataSource = partsLists.PlantItems;
                plantList.ResetBindings();

                // Select the first item as default selected item.
                if (plantList.Items.Count > 0)
                {
                    // If it only comes with 2 list, than select the second item automatically
                    if (partsLists.PlantItems.Count == 2)
                    {
                        // With exactly two entries, the second one is chosen rather than entry 0,
                        // which the grid code below treats as the complete shopping card.
                        plantList.SelectedIndex = 1;
                        plantList.Enabled = partsLists.PlantItems.Count > 1;
                    }
                    else
                    {
                        // The old index is kept only if the list did not shrink. For example, 3
                        // items with index 2 rebound to 5 items stays at 2, but 5 items with index
                        // 4 rebound to 4 items falls back to 0. An old index of -1 leaves nothing
                        // selected.
                        plantList.SelectedIndex = (oldCount <= plantList.Items.Count) ? oldIndex : 0;
                    }

                    plantList.DisplayMember = "Name";
                }

                // Refresh/Show/Hide the partslist
                if (plantList.Items.Count > 1)
                {
                    // The toolbox is shown only when there is more than one entry to pick from.
                    Application.MDIParent.ShowToolboxItem(SurfaceEditor.ToolBoxKey);
                }
                else
                {
                    Application.MDIParent.HideToolboxItem(SurfaceEditor.ToolBoxKey);
                }
            }
            finally
            {
                isInitialized = true;
            }
        }

        /// <summary>
        /// Changes the connected layer to another one.
        /// </summary>
        private void RefreshTabPageCompleteShoppingCard()
        {
            // RefreshPlantList leaves isInitialized true, so the value saved below is true
            // whenever it returns normally.
            this.RefreshPlantList();

            // due to updating the datagrid the combobox will be changed. To avoid initialzing a new list, event far be fired.
            bool canProcessEvents = this.isInitialized;
            // Rebinding the grid can raise combo box events, which would otherwise trigger this
            // refresh again.
            this.isInitialized = false;
            // -------------------- CHANGING THE DATAGRID -------------------------
            if(this.plantList.SelectedIndex > -1)
            {
                // If the selected item is not a PlantListItem, the grid keeps its previous
                // binding.
                PlantListItem listItem = this.plantList.SelectedItem as PlantListItem;
                if (listItem != null)
                {
                    BasePartsList selectedPartsList = this.partsLists.GetPartsListFor(listItem.Guid);
                    this.BindPartsList(selectedPartsList);
                }
            }

            if (!this.tabShoppingCard.Visible)
                this.tabShoppingCard.Visible = true;
            // END ------------ CHANGING THE DATAGRID -------------------------
            // clear current active cell
            dataGridPartsList.CurrentCell = null;
            // Lock the columns if it is the complete shopping card
            if (dataGridPartsList.Columns.Count > 0)
            {
                // Index 0 is the complete shopping card: every column but the first becomes
                // read-only. Other lists only unlock column 0, so columns 1 and up keep the flag
                // they had.
                if (this.plantList.SelectedIndex == 0)
                {
                    // First column is the item column, lock all others
                    for (int index = 1; index < dataGridPartsList.Columns.Count; index++)
                    {
                        dataGridPartsList.Columns[index].ReadOnly = true;
                    }
                }
                else
                {
                    this.dataGridPartsList.Columns[0].ReadOnly = false;
                }
            }

            // Event handling is restored to its state before the grid update.
            this.isInitialized = canProcessEvents;
        }

        /// <summary>
        /// Updates the display of the data grid view from the PartsLists
        /// </summary>
        /// <param name="list"></param>
        internal void BindPartsList(BasePartsList list)
        {
            // A new BindingSource is used for every call, and the grid's old source is dropped
            // before the new one is attached.
            this.bindingSource = new BindingSource();
            this.dataGridPartsList.DataSource = null;
            // The guard covers only the manager; list itself must be non-null.
            if (this.partsLists == null) return;
            // Listen nur mit Elementen holen
            this.bindingSource.DataSource = list.ItemList.OfType<FacadePartsListItem>().ToList<FacadePartsListItem>();
            // Only FacadePartsListItem entries are shown, as a snapshot; later changes to the
            // parts list appear only after the next bind.
            this.dataGridPartsList.DataSource = this.bindingSource;
        }

       
        #region Event Dispatch

        /// <summary>
        /// Event sink invoked by the <see cref="T:Cad.CyCore.DocMgmt.DocumentManager"/> service
        /// whenever an a new or an existing document gets activated.
        /// </summary>
        /// <param name="e">An argument object, detailing the event.</param>
        /// <seealso cref="E:Cad.CyCore.Application.DocumentCreated">Creation of new documents</seealso>
        /// <seealso cref="E:Cad.CyCore.Application.DocumentLoaded">Loading of existing documents</seealso>
        private void docManager_DocumentChanged(DocumentEventArgs e)
        {
            // no document is visible, hide the contents of the panel
            if (e.Document.IsDisposed)
                return;
            // The tab is visible only while a document is active. Grid and combo box stay empty
            // until the next rebuild or order change refreshes them.
            tabShoppingCard.Visible = Application.ActiveDocument != null;
            dataGridPartsList.DataSource = null;
            plantList.DataSource = null;
        }

        private void PartsListsOrderChanged(object sender, EventArgs e)
        {
            // this will update the data automatic.
            this.RefreshTabPageCompleteShoppingCard();
        }

        private void PartsListsPartsListRebuilded(object sender, EventArgs e)
        {
            RefreshPartsLists();
        }

        /// <summary>
        /// Event triggered when the plantList selected item changes. This will reload the parts list.
        /// </summary>
        private void plantList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores selection changes made by code while isInitialized is false.
            if (isInitialized)
                this.RefreshTabPageCompleteShoppingCard();
        }
        #endregion Event Dispatch

        #endregion Private

        #region Protected

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // Without these removals, DocManager and the manager keep references to this
                // control and call it after disposal.
                Application.DocManager.ActiveDocumentChanged -= docManager_DocumentChanged;
                Application.DocManager.DocumentClosed -= docManager_DocumentChanged;
                Application.DocManager.DocumentCreated -= docManager_DocumentChanged;
                Application.DocManager.DocumentLoaded -= docManager_DocumentChanged;
                partsLists.OrderChanged -= PartsListsOrderChanged;
                partsLists.PartsListRebuilded -= PartsListsPartsListRebuilded;
            }
            base.Dispose(disposing);
        }
        #endregion Protected

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PartsListHandlingControl));
            this.tabPlants = new System.Windows.Forms.TabControl();
            this.tabShoppingCard = new System.Windows.Forms.TabPage();
            this.pnlDataGrid = new System.Windows.Forms.Panel();
            this.dataGridPartsList = new System.Windows.Forms.DataGridView();
            this.plantList = new System.Windows.Forms.ComboBox();
            this.showRapport = new System.Windows.Forms.Button();
            this.tabPlants.SuspendLayout();
            this.tabShoppingCard.SuspendLayout();
            this.pnlDataGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridPartsList)).BeginInit();
            this.SuspendLayout();
            // 
            // tabPlants
            // 
            this.tabPlants.Controls.Add(this.tabShoppingCard);
            resources.ApplyResources(this.tabPlants, "tabPlants");
            this.tabPlants.Name = "tabPlants";
            this.tabPlants.SelectedIndex = 0;
            // 
            // tabShoppingCard
            // 
            this.tabShoppingCard.AllowDrop = true;
            resources.ApplyResources(this.tabShoppingCard, "tabShoppingCard");
            this.tabShoppingCard.BackColor = System.Drawing.SystemColors.Control;
            this.tabShoppingCard.Controls.Add(this.pnlDataGrid);
            this.tabShoppingCard.Controls.Add(this.plantList);
            this.tabShoppingCard.Controls.Add(this.showRapport);
            this.tabShoppingCard.Name = "tabShoppingCard";
            // 
            // pnlDataGrid
            // 
            resources.ApplyResources(this.pnlDataGrid, "pnlDataGrid");
            this.pnlDataGrid.Controls.Add(this.dataGridPartsList);
            this.pnlDataGrid.Name = "pnlDataGrid";
            // 
            // dataGridPartsList
            // 
            this.dataGridPartsList.AllowDrop = true;
            this.dataGridPartsList.AllowUserToAddRows = false;
            this.dataGridPartsList.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridPartsList.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dataGridPartsList.BackgroundColor = System.Drawing.Color.White;
            this.dataGridPartsList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridPartsList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            resources.ApplyResources(this.dataGridPartsList, "dataGridPartsList");
            this.dataGridPartsList.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(247)))), ((int)(((byte)(254)))));
            this.dataGridPartsList.Name = "dataGridPartsList";
            this.dataGridPartsList.RowHeadersVisible = false;
            // 
            // plantList
            // 
            resources.ApplyResources(this.plantList, "cboPlantList");
            this.plantList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.plantList.FormattingEnabled = true;
            this.plantList.Name = "cboPlantList";
            this.plantList.SelectedIndexChanged += new System.EventHandler(this.plantList_SelectedIndexChanged);
            // 
            // showRapport
            // 
            resources.ApplyResources(this.showRapport, "btnStartReport");
            this.showRapport.Name = "btnStartReport";
            this.showRapport.UseVisualStyleBackColor = true;
            this.showRapport.Click += new System.EventHandler(this.showRapport_Click);
            // 
            // PartsListHandlingControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(220)))), ((int)(((byte)(240)))));
            this.Controls.Add(this.tabPlants);
            this.Name = "PartsListHandlingControl";
            this.tabPlants.ResumeLayout(false);
            this.tabShoppingCard.ResumeLayout(false);
            this.pnlDataGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridPartsList)).EndInit();
            this.ResumeLayout(false);

        }

        private void showRapport_Click(object sender, EventArgs e)
        {
            SurfaceEditor.PrintRasterElementsReport();
        }

        #endregion

        #endregion Methods
        
    }
}
