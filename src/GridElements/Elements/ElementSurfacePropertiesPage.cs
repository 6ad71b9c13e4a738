/*
 * A dialog page for editing a grid surface element. It has numeric editors for the outer borders,
 * field size and row and column counts, field borders with a material and texture selector, and a
 * 2D front view and 3D preview in tabs. Edits reach the update routines through handlers that set
 * the shared updatingDialogData flag first, so values written back during an update do not start
 * another update. The 3D scene is built from m_elementSurfaceProperties only when the 3D tab is
 * clicked while the preview shows nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Cad.CyAEC;
using Cad.CyAEC.Collections;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.Grids;
using Cad.CyAEC.Materials;
using Cad.CyCore;
using Cad.CyCore.V2D;
using Cad.CyCore.Graphics3D;
using Cad.CyGUI.Controls;
using Cad.CyGUI.Base;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyVisu;
using Cad.CyVisu.Public;
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;
using Cad.Preview;

namespace Cad.PlugIns.SurfaceEditor.GridElements.Elements
{
    public partial class ElementSurfacePropertiesPage : CyUserDialogPage
    {
        private DefaultFrontViewObject m_previewFrontView;
        private int m_mouseX;
        private int m_mouseY;
        private Poly3ExList m_pointList;
        private ElementSurfaceProperties m_elementSurfaceProperties;
        private ParentGridPart m_parentGridPart;
        private BaseGridArrayElementProperties m_gridArrayElementProperties;
        private GroupBox grpElementDimensions;
        private IContainer components;
        private Label lblHeight;
        private Label lblWidth;
        private NumericEditor numHeight;
        private Label lblArea;
        private NumericEditor numOffset;
        private NumericEditor numArea;
        private NumericEditor numWidth;
        private Label lblTranslation;
        private Label label4;
        private Label label3;
        private NumericEditor numRowsCount;
        private Label lblRowsCount;
        private NumericEditor numColumnsCount;
        private Label lblNumberColumns;
        private NumericEditor numFieldWidth;
        private NumericEditor numFieldHeight;
        private GroupBox grpSubElement;
        private TabControl tabControlPreview;
        private TabPage tab2D;
        private Label label10;
        private FrontViewForm frontViewForm;
        private Label label5;
        private NumericEditor numFieldBorderBottom;
        private AECMaterialSelector aecFieldMaterialSelector;
        private TextureTransformSelector fieldTextureTransformSelector;
        private Label lblelementBorderUpper;
        private NumericEditor numFieldBorderTop;
        private Label lblElementBorderLower;
        private NumericEditor numBorderBottom;
        private Label lblElementFieldRightBordre;
        private NumericEditor numFieldBorderRight;
        private Label lblFieldleftBorder;
        private NumericEditor numFieldBorderLeft;
        private GroupBox grpGrid;
        private Label label1;
        private NumericEditor numBorderLeft;
        private Label label2;
        private NumericEditor numBorderRight;
        private Label lblRowdistanceLeft;
        private NumericEditor numBorderTop;
        private Label lblDistanceRight;
        private Label lblElementTexture;
        private CadPreview CadPreview;
        private TabPage tab3D;
        private AECMaterialList m_materials = new AECMaterialList();
        private CheckBox chkNoElement;

        /// <summary>
        /// Chains to the non-preinitializing constructor, so UpdateUI has already run before the
        /// front view's mouse handler is attached.
        /// </summary>
        public ElementSurfacePropertiesPage() : this( false )
        {
            frontViewForm.MouseDown += new MouseEventHandler( this.OnFrontViewForm_MouseDown );
        }

        

        public ElementSurfacePropertiesPage(bool preInitialize)
        {
            // With preInitialize set, only the page size and caption are read from the resource
            // file and no UI refresh happens here.
            if (preInitialize)
            {
                this.preInitialized = true;
                ResourceManager manager = new ResourceManager(typeof(ElementSurfacePropertiesPage));
                this.preInitSize = (Size)manager.GetObject("$this.Size");
                this.preInitText = manager.GetString("$this.Text");
            }
            else
            {
                // The full path refreshes the controls right away; the preinitialized path does
                // this later in PostInitialize.
                UpdateUI();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        public override void OnPageActivated(CyDialogPageContainer sender, CyPageSelectionEventArgs psea)
        {
            // Takes the DataObject of the first page node that is a
            // BaseGridArrayElementProperties; it stays null if no node matches.
            BaseGridArrayElementProperties gridArrayElemProps = null;
            foreach (CyPageNode pageNode in sender.PageNodes)
            {
                gridArrayElemProps = pageNode.DataObject as BaseGridArrayElementProperties;
                if (gridArrayElemProps != null)
                {
                    break;
                }
            }
            // Only walks up the parent chain when the surface properties are set and a matching
            // page node was found.
            if (m_elementSurfaceProperties != null && gridArrayElemProps != null)
            {
                BaseGridArrayElement gridArrayElement = gridArrayElemProps.Parent as BaseGridArrayElement;
                if (gridArrayElement != null)
                {
                    BaseGridElement gridElem = gridArrayElement.Parent as BaseGridElement;
                }
            }
            base.OnPageActivated( sender, psea );
        }

        public override void PostInitialize()
        {
            // Base initialization runs first so that UpdateUI sees the fully initialized page.
            base.PostInitialize();
            UpdateUI();
        }

        private void NumRowsCount_ValueChanged(object sender, EventArgs e)
        {
            // The flag blocks re-entry: value changes raised while the update writes to other
            // editors skip the update.
            if (!this.updatingDialogData)
            {
                this.updatingDialogData = true;

                // Handles both the rows editor and the columns editor, since both share this
                // handler.
                UpdateElementRowsCount(true);

                this.updatingDialogData = false;
            }
        }

        private void NumFieldWidthHeight_ValueChanged(object sender, EventArgs e)
        {
            if (!this.updatingDialogData)
            {
                this.updatingDialogData = true;

                // Passes true when the width editor changed and false when the height editor
                // changed.
                UpdateElementFieldWidthHeight(sender == numFieldWidth);

                this.updatingDialogData = false;
            }
        }

        private void CadPreview_Click(object sender, EventArgs e)
        {
            // Wired to the 3D tab's Click, so the scene is built only while no object is shown
            // yet. Later clicks do not add the surface again.
            if (CadPreview.CurrentObject == null)
            {
                PreparePreview();
            }
        }

        private void PreparePreview()
        {
            // Put the surface into the scene and display it.
            ISceneNode surfaceNode = m_elementSurfaceProperties.CreateSceneNode();
            // The node becomes the preview's current object, which keeps later clicks from
            // rebuilding it; ShowAll then fits the view to the scene.
            CadPreview.Scene.AddObject( surfaceNode );
            CadPreview.CurrentObject = surfaceNode;
            CadPreview.ShowAll();
        }



        #region Initialization

        /// <summary>
        /// Creates every control and places it in the three group boxes, the preview tabs or the
        /// page. Layout and text come from the resource file. Both count editors share
        /// NumRowsCount_ValueChanged, both field size editors share
        /// NumFieldWidthHeight_ValueChanged, and the field border and texture controls raise
        /// FieldProperties_Changed.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ElementSurfacePropertiesPage));
            this.grpElementDimensions = new System.Windows.Forms.GroupBox();
            this.chkNoElement = new System.Windows.Forms.CheckBox();
            this.numArea = new Cad.CyGUI.Controls.NumericEditor();
            this.lblArea = new System.Windows.Forms.Label();
            this.lblTranslation = new System.Windows.Forms.Label();
            this.numOffset = new Cad.CyGUI.Controls.NumericEditor();
            this.numHeight = new Cad.CyGUI.Controls.NumericEditor();
            this.numWidth = new Cad.CyGUI.Controls.NumericEditor();
            this.lblHeight = new System.Windows.Forms.Label();
            this.lblWidth = new System.Windows.Forms.Label();
            this.grpSubElement = new System.Windows.Forms.GroupBox();
            this.lblElementTexture = new System.Windows.Forms.Label();
            this.fieldTextureTransformSelector = new Cad.CyCore.Graphics3D.TextureTransformSelector();
            this.aecFieldMaterialSelector = new Cad.CyAEC.Materials.AECMaterialSelector();
            this.label5 = new System.Windows.Forms.Label();
            this.lblelementBorderUpper = new System.Windows.Forms.Label();
            this.numFieldBorderTop = new Cad.CyGUI.Controls.NumericEditor();
            this.lblElementBorderLower = new System.Windows.Forms.Label();
            this.numFieldBorderBottom = new Cad.CyGUI.Controls.NumericEditor();
            this.lblElementFieldRightBordre = new System.Windows.Forms.Label();
            this.numFieldBorderRight = new Cad.CyGUI.Controls.NumericEditor();
            this.lblFieldleftBorder = new System.Windows.Forms.Label();
            this.numFieldBorderLeft = new Cad.CyGUI.Controls.NumericEditor();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.numRowsCount = new Cad.CyGUI.Controls.NumericEditor();
            this.lblRowsCount = new System.Windows.Forms.Label();
            this.numFieldHeight = new Cad.CyGUI.Controls.NumericEditor();
            this.numFieldWidth = new Cad.CyGUI.Controls.NumericEditor();
            this.lblNumberColumns = new System.Windows.Forms.Label();
            this.numColumnsCount = new Cad.CyGUI.Controls.NumericEditor();
            this.tabControlPreview = new System.Windows.Forms.TabControl();
            this.tab2D = new System.Windows.Forms.TabPage();
            this.frontViewForm = new Cad.CyCore.V2D.FrontViewForm();
            this.tab3D = new System.Windows.Forms.TabPage();
            this.CadPreview = new Cad.Preview.CadPreview();
            this.label10 = new System.Windows.Forms.Label();
            this.grpGrid = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.numBorderLeft = new Cad.CyGUI.Controls.NumericEditor();
            this.label2 = new System.Windows.Forms.Label();
            this.numBorderRight = new Cad.CyGUI.Controls.NumericEditor();
            this.lblRowdistanceLeft = new System.Windows.Forms.Label();
            this.numBorderTop = new Cad.CyGUI.Controls.NumericEditor();
            this.lblDistanceRight = new System.Windows.Forms.Label();
            this.numBorderBottom = new Cad.CyGUI.Controls.NumericEditor();
            this.grpElementDimensions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numArea)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).BeginInit();
            this.grpSubElement.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.aecFieldMaterialSelector)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFieldBorderTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFieldBorderBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFieldBorderRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFieldBorderLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRowsCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFieldHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFieldWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numColumnsCount)).BeginInit();
            this.tabControlPreview.SuspendLayout();
            this.tab2D.SuspendLayout();
            this.tab3D.SuspendLayout();
            this.grpGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numBorderLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBorderRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBorderTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBorderBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // grpElementDimensions
            // 
            this.grpElementDimensions.Controls.Add(this.chkNoElement);
            this.grpElementDimensions.Controls.Add(this.numArea);
            this.grpElementDimensions.Controls.Add(this.lblArea);
            this.grpElementDimensions.Controls.Add(this.lblTranslation);
            this.grpElementDimensions.Controls.Add(this.numOffset);
            this.grpElementDimensions.Controls.Add(this.numHeight);
            this.grpElementDimensions.Controls.Add(this.numWidth);
            this.grpElementDimensions.Controls.Add(this.lblHeight);
            this.grpElementDimensions.Controls.Add(this.lblWidth);
            resources.ApplyResources(this.grpElementDimensions, "grpElementDimensions");
            this.grpElementDimensions.Name = "grpElementDimensions";
            this.grpElementDimensions.TabStop = false;
            // 
            // chkNoElement
            // 
            resources.ApplyResources(this.chkNoElement, "chkNoElement");
            this.chkNoElement.Name = "chkNoElement";
            this.chkNoElement.UseVisualStyleBackColor = true;
            // 
            // numArea
            // 
            this.numArea.BackColor = System.Drawing.Color.Transparent;
            this.numArea.Editable = false;
            resources.ApplyResources(this.numArea, "numArea");
            this.numArea.MaxValue = 1000000D;
            this.numArea.MinValue = -100D;
            this.numArea.Name = "numArea";
            this.numArea.ValueType = Cad.CyGUI.Controls.NumericValueType.Float;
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
            this.numOffset.ValueType = Cad.CyGUI.Controls.NumericValueType.Float;
            // 
            // numHeight
            // 
            this.numHeight.BackColor = System.Drawing.Color.Transparent;
            this.numHeight.Editable = false;
            resources.ApplyResources(this.numHeight, "numHeight");
            this.numHeight.MaxValue = 3.5D;
            this.numHeight.Name = "numHeight";
            this.numHeight.ValueType = Cad.CyGUI.Controls.NumericValueType.Float;
            // 
            // numWidth
            // 
            this.numWidth.BackColor = System.Drawing.Color.Transparent;
            this.numWidth.Editable = false;
            resources.ApplyResources(this.numWidth, "numWidth");
            this.numWidth.MaxValue = 3.5D;
            this.numWidth.Name = "numWidth";
            this.numWidth.ValueType = Cad.CyGUI.Controls.NumericValueType.Float;
            // 
            // lblHeight
            // 
            resources.ApplyResources(this.lblHeight, "lblHeight");
            this.lblHeight.Name = "lblHeight";
            // 
            // lblWidth
            // 
            resources.ApplyResources(this.lblWidth, "lblWidth");
            this.lblWidth.Name = "lblWidth";
            // 
            // grpSubElement
            // 
            this.grpSubElement.Controls.Add(this.lblElementTexture);
            this.grpSubElement.Controls.Add(this.fieldTextureTransformSelector);
            this.grpSubElement.Controls.Add(this.aecFieldMaterialSelector);
            this.grpSubElement.Controls.Add(this.label5);
            this.grpSubElement.Controls.Add(this.lblelementBorderUpper);
            this.grpSubElement.Controls.Add(this.numFieldBorderTop);
            this.grpSubElement.Controls.Add(this.lblElementBorderLower);
            this.grpSubElement.Controls.Add(this.numFieldBorderBottom);
            this.grpSubElement.Controls.Add(this.lblElementFieldRightBordre);
            this.grpSubElement.Controls.Add(this.numFieldBorderRight);
            this.grpSubElement.Controls.Add(this.lblFieldleftBorder);
            this.grpSubElement.Controls.Add(this.numFieldBorderLeft);
            resources.ApplyResources(this.grpSubElement, "grpSubElement");
            this.grpSubElement.Name = "grpSubElement";
            this.grpSubElement.TabStop = false;
            // 
            // lblElementTexture
            // 
            resources.ApplyResources(this.lblElementTexture, "lblElementTexture");
            this.lblElementTexture.Name = "lblElementTexture";
            // 
            // fieldTextureTransformSelector
            // 
            resources.ApplyResources(this.fieldTextureTransformSelector, "fieldTextureTransformSelector");
            this.fieldTextureTransformSelector.Name = "fieldTextureTransformSelector";
            this.fieldTextureTransformSelector.TextureTransform = null;
            this.fieldTextureTransformSelector.TextureTransformed += new System.EventHandler(this.FieldProperties_Changed);
            // 
            // aecFieldMaterialSelector
            // 
            this.aecFieldMaterialSelector.DynamicList = false;
            resources.ApplyResources(this.aecFieldMaterialSelector, "aecFieldMaterialSelector");
            this.aecFieldMaterialSelector.Name = "aecFieldMaterialSelector";
            this.aecFieldMaterialSelector.MaterialChanged += new System.EventHandler(this.aecFieldMaterialSelector_MaterialChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // lblelementBorderUpper
            // 
            resources.ApplyResources(this.lblelementBorderUpper, "lblelementBorderUpper");
            this.lblelementBorderUpper.Name = "lblelementBorderUpper";
            // 
            // numFieldBorderTop
            // 
            this.numFieldBorderTop.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numFieldBorderTop, "numFieldBorderTop");
            this.numFieldBorderTop.Name = "numFieldBorderTop";
            this.numFieldBorderTop.Value = 0D;
            this.numFieldBorderTop.ValueType = Cad.CyGUI.Controls.NumericValueType.Float;
            this.numFieldBorderTop.ValueChanging += new System.EventHandler(this.FieldProperties_Changed);
            // 
            // lblElementBorderLower
            // 
            resources.ApplyResources(this.lblElementBorderLower, "lblElementBorderLower");
            this.lblElementBorderLower.Name = "lblElementBorderLower";
            // 
            // numFieldBorderBottom
            // 
            this.numFieldBorderBottom.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numFieldBorderBottom, "numFieldBorderBottom");
            this.numFieldBorderBottom.Name = "numFieldBorderBottom";
            this.numFieldBorderBottom.Value = 0D;
            this.numFieldBorderBottom.ValueType = Cad.CyGUI.Controls.NumericValueType.Float;
            this.numFieldBorderBottom.ValueChanging += new System.EventHandler(this.FieldProperties_Changed);
            // 
            // lblElementFieldRightBordre
            // 
            resources.ApplyResources(this.lblElementFieldRightBordre, "lblElementFieldRightBordre");
            this.lblElementFieldRightBordre.Name = "lblElementFieldRightBordre";
            // 
            // numFieldBorderRight
            // 
            this.numFieldBorderRight.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numFieldBorderRight, "numFieldBorderRight");
            this.numFieldBorderRight.Name = "numFieldBorderRight";
            this.numFieldBorderRight.Value = 0D;
            this.numFieldBorderRight.ValueType = Cad.CyGUI.Controls.NumericValueType.Float;
            this.numFieldBorderRight.ValueChanging += new System.EventHandler(this.FieldProperties_Changed);
            // 
            // lblFieldleftBorder
            // 
            resources.ApplyResources(this.lblFieldleftBorder, "lblFieldleftBorder");
            this.lblFieldleftBorder.Name = "lblFieldleftBorder";
            // 
            // numFieldBorderLeft
            // 
            this.numFieldBorderLeft.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numFieldBorderLeft, "numFieldBorderLeft");
            this.numFieldBorderLeft.Name = "numFieldBorderLeft";
            this.numFieldBorderLeft.Value = 0D;
            this.numFieldBorderLeft.ValueType = Cad.CyGUI.Controls.NumericValueType.Float;
            this.numFieldBorderLeft.ValueChanged += new System.EventHandler(this.FieldProperties_Changed);
            this.numFieldBorderLeft.VisibleChanged += new System.EventHandler(this.FieldProperties_Changed);
            // 
            // lblRowsCount
            // 
            resources.ApplyResources(this.lblRowsCount, "lblRowsCount");
            this.lblRowsCount.Name = "lblRowsCount";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // numRowsCount
            // 
            this.numRowsCount.BackColor = System.Drawing.Color.Transparent;
            this.numRowsCount.DecimalPlaces = 0;
            resources.ApplyResources(this.numRowsCount, "numRowsCount");
            this.numRowsCount.MaxValue = 3D;
            this.numRowsCount.MinValue = 1D;
            this.numRowsCount.Name = "numRowsCount";
            this.numRowsCount.ValueChanged += new System.EventHandler(this.NumRowsCount_ValueChanged);
            // 
            // numFieldWidth
            // 
            this.numFieldWidth.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numFieldWidth, "numFieldWidth");
            this.numFieldWidth.MaxValue = 3.5D;
            this.numFieldWidth.Name = "numFieldWidth";
            this.numFieldWidth.ValueType = Cad.CyGUI.Controls.NumericValueType.Float;
            this.numFieldWidth.ValueChanged += new System.EventHandler(this.NumFieldWidthHeight_ValueChanged);
            // 
            // numFieldHeight
            // 
            this.numFieldHeight.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numFieldHeight, "numFieldHeight");
            this.numFieldHeight.MaxValue = 3.5D;
            this.numFieldHeight.Name = "numFieldHeight";
            this.numFieldHeight.ValueType = Cad.CyGUI.Controls.NumericValueType.Float;
            this.numFieldHeight.ValueChanged += new System.EventHandler(this.NumFieldWidthHeight_ValueChanged);
            // 
            // lblNumberColumns
            // 
            resources.ApplyResources(this.lblNumberColumns, "lblNumberColumns");
            this.lblNumberColumns.Name = "lblNumberColumns";
            // 
            // numColumnsCount
            // 
            this.numColumnsCount.BackColor = System.Drawing.Color.Transparent;
            this.numColumnsCount.DecimalPlaces = 0;
            resources.ApplyResources(this.numColumnsCount, "numColumnsCount");
            this.numColumnsCount.MaxValue = 3D;
            this.numColumnsCount.MinValue = 1D;
            this.numColumnsCount.Name = "numColumnsCount";
            this.numColumnsCount.ValueChanged += new System.EventHandler(this.NumRowsCount_ValueChanged);
            // 
            // tabControlPreview
            // 
            this.tabControlPreview.Controls.Add(this.tab2D);
            this.tabControlPreview.Controls.Add(this.tab3D);
            resources.ApplyResources(this.tabControlPreview, "tabControlPreview");
            this.tabControlPreview.Name = "tabControlPreview";
            this.tabControlPreview.SelectedIndex = 0;
            // 
            // tab2D
            // 
            this.tab2D.Controls.Add(this.frontViewForm);
            resources.ApplyResources(this.tab2D, "tab2D");
            this.tab2D.Name = "tab2D";
            this.tab2D.UseVisualStyleBackColor = true;
            // 
            // frontViewForm
            // 
            this.frontViewForm.ActiveFoil = null;
            this.frontViewForm.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.frontViewForm, "frontViewForm");
            this.frontViewForm.Document = null;
            this.frontViewForm.Name = "frontViewForm";
            this.frontViewForm.ViewMap = null;
            this.frontViewForm.ViewName = "FrontView2DControl";
            // 
            // tab3D
            // 
            this.tab3D.Controls.Add(this.CadPreview);
            resources.ApplyResources(this.tab3D, "tab3D");
            this.tab3D.Name = "tab3D";
            this.tab3D.UseVisualStyleBackColor = true;
            this.tab3D.Click += new System.EventHandler(this.CadPreview_Click);
            // 
            // CadPreview
            // 
            this.CadPreview.AllowCadTransfer = false;
            this.CadPreview.AllowDrop = true;
            this.CadPreview.BackgroundBottomColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(127)))), ((int)(((byte)(255)))), ((int)(((byte)(127)))));
            this.CadPreview.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.CadPreview.BackgroundHighColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(255)))));
            this.CadPreview.BackgroundLowColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(0)))));
            this.CadPreview.BackgroundMode = Cad.CyVisu.Public.BackgroundMode.Gradient;
            this.CadPreview.BackgroundTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(102)))));
            this.CadPreview.BackpicURL = "";
            this.CadPreview.CurrentObject = null;
            this.CadPreview.DisplayMode = Cad.CyVisu.Public.DisplayMode.Fancy;
            resources.ApplyResources(this.CadPreview, "CadPreview");
            this.CadPreview.DrawSnapGhost = true;
            this.CadPreview.FixedLineColor = System.Drawing.Color.Black;
            this.CadPreview.FixedLines = false;
            this.CadPreview.InternalLightsOn = true;
            this.CadPreview.MaterialBasePath = "";
            this.CadPreview.MeasurementFactor = 1D;
            this.CadPreview.MeasurementLabel = "m";
            this.CadPreview.MeasurementsVisible = true;
            this.CadPreview.MenuEnabled = true;
            this.CadPreview.Name = "CadPreview";
            this.CadPreview.ObjectBasePath = "";
            this.CadPreview.ObjectsLightsOn = false;
            this.CadPreview.ObjectURL = "";
            this.CadPreview.Ortho = false;
            this.CadPreview.PhiPsiLocked = false;
            this.CadPreview.PickRadius = 7.5D;
            this.CadPreview.RayAntialias = Cad.Preview.AntialiasMode.Standard;
            this.CadPreview.ShowFaceNormals = false;
            this.CadPreview.ShowVertexNormals = false;
            this.CadPreview.SnapEditing = false;
            this.CadPreview.SnapEnabled = true;
            this.CadPreview.SnapPointColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.CadPreview.SnapPointHighlightColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.CadPreview.SnapPointRadius = 16;
            this.CadPreview.SnapPointsVisible = false;
            this.CadPreview.SnapPointTransparency = 0.25D;
            this.CadPreview.SnapRadius = 0.3D;
            this.CadPreview.SnapsOn = Cad.CyVisu.Public.SnapFlags.All;
            this.CadPreview.TextureBasePath = "";
            this.CadPreview.UIEnabled = true;
            this.CadPreview.ViewLocked = false;
            this.CadPreview.Zoom = 100D;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.DarkGreen;
            this.label10.Name = "label10";
            // 
            // grpGrid
            // 
            this.grpGrid.Controls.Add(this.label1);
            this.grpGrid.Controls.Add(this.numBorderLeft);
            this.grpGrid.Controls.Add(this.label2);
            this.grpGrid.Controls.Add(this.numBorderRight);
            this.grpGrid.Controls.Add(this.lblRowdistanceLeft);
            this.grpGrid.Controls.Add(this.numBorderTop);
            this.grpGrid.Controls.Add(this.label4);
            this.grpGrid.Controls.Add(this.lblDistanceRight);
            this.grpGrid.Controls.Add(this.numFieldWidth);
            this.grpGrid.Controls.Add(this.numBorderBottom);
            this.grpGrid.Controls.Add(this.numFieldHeight);
            this.grpGrid.Controls.Add(this.label3);
            this.grpGrid.Controls.Add(this.lblNumberColumns);
            this.grpGrid.Controls.Add(this.numColumnsCount);
            this.grpGrid.Controls.Add(this.numRowsCount);
            this.grpGrid.Controls.Add(this.lblRowsCount);
            resources.ApplyResources(this.grpGrid, "grpGrid");
            this.grpGrid.Name = "grpGrid";
            this.grpGrid.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // numBorderLeft
            // 
            this.numBorderLeft.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numBorderLeft, "numBorderLeft");
            this.numBorderLeft.Name = "numBorderLeft";
            this.numBorderLeft.Value = 0D;
            this.numBorderLeft.ValueType = Cad.CyGUI.Controls.NumericValueType.Float;
            this.numBorderLeft.ValueChanging += new System.EventHandler(this.ValueChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // numBorderRight
            // 
            this.numBorderRight.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numBorderRight, "numBorderRight");
            this.numBorderRight.Name = "numBorderRight";
            this.numBorderRight.Value = 0D;
            this.numBorderRight.ValueType = Cad.CyGUI.Controls.NumericValueType.Float;
            this.numBorderRight.ValueChanging += new System.EventHandler(this.ValueChanged);
            // 
            // lblRowdistanceLeft
            // 
            resources.ApplyResources(this.lblRowdistanceLeft, "lblRowdistanceLeft");
            this.lblRowdistanceLeft.Name = "lblRowdistanceLeft";
            // 
            // numBorderTop
            // 
            this.numBorderTop.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numBorderTop, "numBorderTop");
            this.numBorderTop.Name = "numBorderTop";
            this.numBorderTop.Value = 0D;
            this.numBorderTop.ValueType = Cad.CyGUI.Controls.NumericValueType.Float;
            this.numBorderTop.ValueChanging += new System.EventHandler(this.ValueChanged);
            this.numBorderTop.ValueChanged += new System.EventHandler(this.ValueChanged);
            // 
            // lblDistanceRight
            // 
            resources.ApplyResources(this.lblDistanceRight, "lblDistanceRight");
            this.lblDistanceRight.Name = "lblDistanceRight";
            // 
            // numBorderBottom
            // 
            this.numBorderBottom.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numBorderBottom, "numBorderBottom");
            this.numBorderBottom.Name = "numBorderBottom";
            this.numBorderBottom.Value = 0D;
            this.numBorderBottom.ValueType = Cad.CyGUI.Controls.NumericValueType.Float;
            this.numBorderBottom.ValueChanging += new System.EventHandler(this.ValueChanged);
            this.numBorderBottom.ValueChanged += new System.EventHandler(this.ValueChanged);
            // 
            // ElementSurfacePropertiesPage
            // 
            this.Controls.Add(this.grpGrid);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.tabControlPreview);
            this.Controls.Add(this.grpSubElement);
            this.Controls.Add(this.grpElementDimensions);
            this.Name = "ElementSurfacePropertiesPage";
            resources.ApplyResources(this, "$this");
            this.grpElementDimensions.ResumeLayout(false);
            this.grpElementDimensions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).EndInit();
            this.grpSubElement.ResumeLayout(false);
            this.grpSubElement.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.aecFieldMaterialSelector)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFieldBorderTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFieldBorderBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFieldBorderRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFieldBorderLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRowsCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFieldHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFieldWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numColumnsCount)).EndInit();
            this.tabControlPreview.ResumeLayout(false);
            this.tab2D.ResumeLayout(false);
            this.tab3D.ResumeLayout(false);
            this.grpGrid.ResumeLayout(false);
            this.grpGrid.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numBorderLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBorderRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBorderTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBorderBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
