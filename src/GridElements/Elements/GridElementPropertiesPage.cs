/*
 * Properties dialog page that lays out numeric editors, labels, a colour selector and a JPEG
 * texture picker in two group boxes. With preInitialize true, the constructor only reads the page
 * size and title from the resources, and the controls are built later when PostInitialize runs;
 * otherwise they are built at once. InitializePage builds the controls only while the page has
 * none, so calling it again does no harm.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cad.CyCore;
using Cad.CyGUI.Base;
using Cad.CyGUI.Controls;
using Cad.CyGUI.Controls.ColorSelection;
using Cad.CyMath;
using Cad.CyUtil.IO;
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;


namespace Cad.PlugIns.SurfaceEditor.GridElements.Elements
{
    /// <summary>
    /// Implements the surface properties dialog page.
    /// </summary>
    public partial class GridElementPropertiesPage : CyUserDialogPage
    {
        private GroupBox grpName;
        private IContainer components;
        private Label lblTranslation;
        private Label lblThickness;
        private Label lblHeight;
        private NumericEditor numArea;
        private NumericEditor numThickness;
        private Label lblArea;
        private NumericEditor numOffset;
        private NumericEditor numHeight;
        private GroupBox grpSettings;
        private GroupBox grpGlassSettings;
        private ColorSelector colSelectionColor;
        private FilePicker pickTexture;
        private Label lblGlassColor;
        private Label lblTexture;
        private Label lblWidth;

        private NumericEditor numWidth;

        public GridElementPropertiesPage() :
            this(false)
        {
        }

        public GridElementPropertiesPage(bool preInitialize)
        {
            // Deferred mode reads only "$this.Size" and "$this.Text" from the resources, so the
            // page can report its size and title before any control exists.
            if (preInitialize)
            {
                this.preInitialized = true;
                System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof (GridElementPropertiesPage));
                this.preInitSize = (Size) resources.GetObject("$this.Size");
                this.preInitText = resources.GetString("$this.Text");
            }
            else
            {
                this.InitializePage();
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // components is null when InitializeComponent has never run, for example on a
            // pre-initialized page that was never posted.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <inheritdoc />
        private void InitializePage()
        {
            // An empty Controls collection shows the layout has not been built yet; this stops a
            // second build from the constructor and PostInitialize.
            if (this.Controls.Count == 0)
            {
                this.InitializeComponent();
            }
        }

        public override void PostInitialize()
        {
            base.PostInitialize();
            // The base PostInitialize runs before the controls are built.
            this.InitializePage();
        }
  
        /// <summary>
        /// Sets the value limits of the numeric editors here; positions, sizes and texts come from
        /// the resource file through ApplyResources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridElementPropertiesPage));
            this.grpName = new System.Windows.Forms.GroupBox();
            this.numArea = new Cad.CyGUI.Controls.NumericEditor();
            this.lblArea = new System.Windows.Forms.Label();
            this.lblTranslation = new System.Windows.Forms.Label();
            this.numOffset = new Cad.CyGUI.Controls.NumericEditor();
            this.numHeight = new Cad.CyGUI.Controls.NumericEditor();
            this.numWidth = new Cad.CyGUI.Controls.NumericEditor();
            this.numThickness = new Cad.CyGUI.Controls.NumericEditor();
            this.lblHeight = new System.Windows.Forms.Label();
            this.lblThickness = new System.Windows.Forms.Label();
            this.lblWidth = new System.Windows.Forms.Label();
            this.grpSettings = new System.Windows.Forms.GroupBox();
            this.grpGlassSettings = new System.Windows.Forms.GroupBox();
            this.lblGlassColor = new System.Windows.Forms.Label();
            this.pickTexture = new Cad.CyGUI.Controls.FilePicker();
            this.lblTexture = new System.Windows.Forms.Label();
            this.colSelectionColor = new Cad.CyGUI.Controls.ColorSelection.ColorSelector();
            this.grpName.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numArea)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numThickness)).BeginInit();
            this.grpSettings.SuspendLayout();
            this.grpGlassSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // grpName
            // 
            this.grpName.Controls.Add(this.numArea);
            this.grpName.Controls.Add(this.lblArea);
            this.grpName.Controls.Add(this.lblTranslation);
            this.grpName.Controls.Add(this.numOffset);
            this.grpName.Controls.Add(this.numHeight);
            this.grpName.Controls.Add(this.numWidth);
            this.grpName.Controls.Add(this.numThickness);
            this.grpName.Controls.Add(this.lblHeight);
            this.grpName.Controls.Add(this.lblThickness);
            this.grpName.Controls.Add(this.lblWidth);
            resources.ApplyResources(this.grpName, "grpName");
            this.grpName.Name = "grpName";
            this.grpName.TabStop = false;
            // 
            // numArea
            // 
            this.numArea.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numArea, "numArea");
            this.numArea.MaxValue = 1000000D;
            this.numArea.MinValue = -100D;
            this.numArea.Name = "numArea";
            this.numArea.ValueType = Cad.CyGUI.Controls.NumericValueType.CyDecimal;
            // 
            // lblArea
            // 
            resources.ApplyResources(this.lblArea, "lblArea");
            this.lblArea.Name = "lblArea";
            // 
            // lblTranslation
            // 
            resources.ApplyResources(this.lblTranslation, "lblTranslation");
            this.lblTranslation.Name = "lblTranslation";
            // 
            // numOffset
            // 
            this.numOffset.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numOffset, "numOffset");
            this.numOffset.MinValue = -100D;
            this.numOffset.Name = "numOffset";
            this.numOffset.ValueType = Cad.CyGUI.Controls.NumericValueType.CyDecimal;
            // 
            // numHeight
            // 
            this.numHeight.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numHeight, "numHeight");
            this.numHeight.MaxValue = 3.5D;
            this.numHeight.Name = "numHeight";
            this.numHeight.ValueType = Cad.CyGUI.Controls.NumericValueType.CyDecimal;
            // 
            // numWidth
            // 
            this.numWidth.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numWidth, "numWidth");
            this.numWidth.MaxValue = 3.5D;
            this.numWidth.Name = "numWidth";
            this.numWidth.ValueType = Cad.CyGUI.Controls.NumericValueType.CyDecimal;
            // 
            // numThickness
            // 
            this.numThickness.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numThickness, "numThickness");
            this.numThickness.MaxValue = 6.283185D;
            this.numThickness.Name = "numThickness";
            this.numThickness.ValueType = Cad.CyGUI.Controls.NumericValueType.CyDecimal;
            // 
            // lblHeight
            // 
            resources.ApplyResources(this.lblHeight, "lblHeight");
            this.lblHeight.Name = "lblHeight";
            // 
            // lblThickness
            // 
            resources.ApplyResources(this.lblThickness, "lblThickness");
            this.lblThickness.Name = "lblThickness";
            // 
            // lblWidth
            // 
            resources.ApplyResources(this.lblWidth, "lblWidth");
            this.lblWidth.Name = "lblWidth";
            // 
            // grpSettings
            // 
            this.grpSettings.Controls.Add(this.grpGlassSettings);
            this.grpSettings.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.grpSettings, "grpSettings");
            this.grpSettings.Name = "grpSettings";
            this.grpSettings.TabStop = false;
            this.grpSettings.UseCompatibleTextRendering = true;
            // 
            // grpGlassSettings
            // 
            this.grpGlassSettings.Controls.Add(this.lblGlassColor);
            this.grpGlassSettings.Controls.Add(this.pickTexture);
            this.grpGlassSettings.Controls.Add(this.lblTexture);
            this.grpGlassSettings.Controls.Add(this.colSelectionColor);
            resources.ApplyResources(this.grpGlassSettings, "grpGlassSettings");
            this.grpGlassSettings.Name = "grpGlassSettings";
            this.grpGlassSettings.TabStop = false;
            // 
            // lblGlassColor
            // 
            resources.ApplyResources(this.lblGlassColor, "lblGlassColor");
            this.lblGlassColor.Name = "lblGlassColor";
            // 
            // pickTexture
            // 
            this.pickTexture.FileType = Cad.CyUtil.IO.CyFileType.CyJpeg;
            resources.ApplyResources(this.pickTexture, "pickTexture");
            this.pickTexture.Name = "pickTexture";
            // 
            // lblTexture
            // 
            resources.ApplyResources(this.lblTexture, "lblTexture");
            this.lblTexture.Name = "lblTexture";
            // 
            // colSelectionColor
            // 
            this.colSelectionColor.Color = System.Drawing.Color.White;
            resources.ApplyResources(this.colSelectionColor, "colSelectionColor");
            this.colSelectionColor.Name = "colSelectionColor";
            // 
            // GridElementPropertiesPage
            // 
            this.Controls.Add(this.grpSettings);
            this.Controls.Add(this.grpName);
            this.Name = "GridElementPropertiesPage";
            resources.ApplyResources(this, "$this");
            this.grpName.ResumeLayout(false);
            this.grpName.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numThickness)).EndInit();
            this.grpSettings.ResumeLayout(false);
            this.grpGlassSettings.ResumeLayout(false);
            this.grpGlassSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
