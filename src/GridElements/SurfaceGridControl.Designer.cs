namespace Cad.PlugIns.SurfaceEditor.GridElements
{
    partial class SurfaceGridControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            base.Dispose(disposing);
        }

        # region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SurfaceGridControl));
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
            this.grpColumnSettings = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.optFieldLayout = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.lblElementWidth = new System.Windows.Forms.Label();
            this.optAlignmentX = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.label1 = new System.Windows.Forms.Label();
            this.grpRowSettings = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.lblElementHeight = new System.Windows.Forms.Label();
            this.lblDistanceX = new System.Windows.Forms.Label();
            this.lblBorderLeft = new System.Windows.Forms.Label();
            this.grpMountingSystem = new System.Windows.Forms.GroupBox();
            this.chkRebuildGrid = new System.Windows.Forms.CheckBox();
            this.chkIgnoreOpenings = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.chkUseHorizontalProfiles = new System.Windows.Forms.CheckBox();
            this.chkUseVerticalProfiles = new System.Windows.Forms.CheckBox();
            this.lblPlantName = new System.Windows.Forms.Label();
            this.txtPlantName = new System.Windows.Forms.TextBox();
            this.lblDistance = new System.Windows.Forms.Label();
            this.grpPosition = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblElementThickness = new System.Windows.Forms.Label();
            this.numDistanceBottom = new Cad.CyGUI.Controls.NumericEditor();
            this.numDistanceTop = new Cad.CyGUI.Controls.NumericEditor();
            this.numDistanceRight = new Cad.CyGUI.Controls.NumericEditor();
            this.numDistanceLeft = new Cad.CyGUI.Controls.NumericEditor();
            this.numElementThickness = new Cad.CyGUI.Controls.NumericEditor();
            this.numDistanceWall = new Cad.CyGUI.Controls.NumericEditor();
            this.pickTexture = new Cad.CyGUI.Controls.FilePicker();
            this.catalogFileSelectorProfileH = new Cad.CyGUI.Controls.CatalogFileSelector();
            this.catalogFileSelectorProfileV = new Cad.CyGUI.Controls.CatalogFileSelector();
            this.numWidthTotal = new Cad.CyGUI.Controls.NumericEditor();
            this.numElementWidth = new Cad.CyGUI.Controls.NumericEditor();
            this.numElementDistanceX = new Cad.CyGUI.Controls.NumericEditor();
            this.numHeightTotal = new Cad.CyGUI.Controls.NumericEditor();
            this.numElementHeight = new Cad.CyGUI.Controls.NumericEditor();
            this.numElementDistanceY = new Cad.CyGUI.Controls.NumericEditor();
            this.grpColumnSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.optFieldLayout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.optAlignmentX)).BeginInit();
            this.grpRowSettings.SuspendLayout();
            this.grpMountingSystem.SuspendLayout();
            this.grpPosition.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDistanceBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDistanceTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDistanceRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDistanceLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numElementThickness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDistanceWall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWidthTotal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numElementWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numElementDistanceX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeightTotal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numElementHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numElementDistanceY)).BeginInit();
            this.SuspendLayout();
            // 
            // grpColumnSettings
            // 
            this.grpColumnSettings.Controls.Add(this.label6);
            this.grpColumnSettings.Controls.Add(this.numWidthTotal);
            this.grpColumnSettings.Controls.Add(this.optFieldLayout);
            this.grpColumnSettings.Controls.Add(this.lblElementWidth);
            this.grpColumnSettings.Controls.Add(this.numElementWidth);
            this.grpColumnSettings.Controls.Add(this.optAlignmentX);
            this.grpColumnSettings.Controls.Add(this.label1);
            this.grpColumnSettings.Controls.Add(this.numElementDistanceX);
            resources.ApplyResources(this.grpColumnSettings, "grpColumnSettings");
            this.grpColumnSettings.Name = "grpColumnSettings";
            this.grpColumnSettings.TabStop = false;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // optFieldLayout
            // 
            this.optFieldLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            valueListItem1.DataValue = "ValueListItem1";
            resources.ApplyResources(valueListItem1, "valueListItem3");
            valueListItem1.ForceApplyResources = "";
            valueListItem5.DataValue = "Default Item";
            resources.ApplyResources(valueListItem5, "valueListItem13");
            valueListItem5.ForceApplyResources = "";
            this.optFieldLayout.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem5});
            this.optFieldLayout.ItemSpacingHorizontal = 40;
            resources.ApplyResources(this.optFieldLayout, "optFieldLayout");
            this.optFieldLayout.Name = "optFieldLayout";
            this.optFieldLayout.ValueChanged += new System.EventHandler(this.PropsValueChanged);
            // 
            // lblElementWidth
            // 
            resources.ApplyResources(this.lblElementWidth, "lblElementWidth");
            this.lblElementWidth.Name = "lblElementWidth";
            // 
            // optAlignmentX
            // 
            this.optAlignmentX.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            valueListItem2.DataValue = "Default Item";
            resources.ApplyResources(valueListItem2, "valueListItem14");
            valueListItem2.ForceApplyResources = "";
            valueListItem3.DataValue = "ValueListItem1";
            resources.ApplyResources(valueListItem3, "valueListItem15");
            valueListItem3.ForceApplyResources = "";
            valueListItem4.DataValue = "ValueListItem2";
            resources.ApplyResources(valueListItem4, "valueListItem16");
            valueListItem4.ForceApplyResources = "";
            this.optAlignmentX.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem2,
            valueListItem3,
            valueListItem4});
            resources.ApplyResources(this.optAlignmentX, "optAlignmentX");
            this.optAlignmentX.Name = "optAlignmentX";
            this.optAlignmentX.ValueChanged += new System.EventHandler(this.PropsValueChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // grpRowSettings
            // 
            this.grpRowSettings.Controls.Add(this.label7);
            this.grpRowSettings.Controls.Add(this.numHeightTotal);
            this.grpRowSettings.Controls.Add(this.lblElementHeight);
            this.grpRowSettings.Controls.Add(this.numElementHeight);
            this.grpRowSettings.Controls.Add(this.lblDistanceX);
            this.grpRowSettings.Controls.Add(this.numElementDistanceY);
            resources.ApplyResources(this.grpRowSettings, "grpRowSettings");
            this.grpRowSettings.Name = "grpRowSettings";
            this.grpRowSettings.TabStop = false;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // lblElementHeight
            // 
            resources.ApplyResources(this.lblElementHeight, "lblElementHeight");
            this.lblElementHeight.Name = "lblElementHeight";
            // 
            // lblDistanceX
            // 
            resources.ApplyResources(this.lblDistanceX, "lblDistanceX");
            this.lblDistanceX.Name = "lblDistanceX";
            // 
            // lblBorderLeft
            // 
            resources.ApplyResources(this.lblBorderLeft, "lblBorderLeft");
            this.lblBorderLeft.Name = "lblBorderLeft";
            // 
            // grpMountingSystem
            // 
            this.grpMountingSystem.Controls.Add(this.chkRebuildGrid);
            this.grpMountingSystem.Controls.Add(this.chkIgnoreOpenings);
            this.grpMountingSystem.Controls.Add(this.label3);
            this.grpMountingSystem.Controls.Add(this.pickTexture);
            this.grpMountingSystem.Controls.Add(this.chkUseHorizontalProfiles);
            this.grpMountingSystem.Controls.Add(this.chkUseVerticalProfiles);
            this.grpMountingSystem.Controls.Add(this.lblPlantName);
            this.grpMountingSystem.Controls.Add(this.txtPlantName);
            this.grpMountingSystem.Controls.Add(this.catalogFileSelectorProfileH);
            this.grpMountingSystem.Controls.Add(this.catalogFileSelectorProfileV);
            resources.ApplyResources(this.grpMountingSystem, "grpMountingSystem");
            this.grpMountingSystem.Name = "grpMountingSystem";
            this.grpMountingSystem.TabStop = false;
            // 
            // chkRebuildGrid
            // 
            resources.ApplyResources(this.chkRebuildGrid, "chkRebuildGrid");
            this.chkRebuildGrid.Name = "chkRebuildGrid";
            this.chkRebuildGrid.UseVisualStyleBackColor = true;
            this.chkRebuildGrid.CheckedChanged += new System.EventHandler(this.PropsValueChanged);
            // 
            // chkIgnoreOpenings
            // 
            resources.ApplyResources(this.chkIgnoreOpenings, "chkIgnoreOpenings");
            this.chkIgnoreOpenings.Name = "chkIgnoreOpenings";
            this.chkIgnoreOpenings.UseVisualStyleBackColor = true;
            this.chkIgnoreOpenings.CheckedChanged += new System.EventHandler(this.PropsValueChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // chkUseHorizontalProfiles
            // 
            resources.ApplyResources(this.chkUseHorizontalProfiles, "chkUseHorizontalProfiles");
            this.chkUseHorizontalProfiles.Name = "chkUseHorizontalProfiles";
            this.chkUseHorizontalProfiles.UseVisualStyleBackColor = true;
            this.chkUseHorizontalProfiles.CheckedChanged += new System.EventHandler(this.PropsValueChanged);
            // 
            // chkUseVerticalProfiles
            // 
            resources.ApplyResources(this.chkUseVerticalProfiles, "chkUseVerticalProfiles");
            this.chkUseVerticalProfiles.Name = "chkUseVerticalProfiles";
            this.chkUseVerticalProfiles.UseVisualStyleBackColor = true;
            this.chkUseVerticalProfiles.CheckedChanged += new System.EventHandler(this.PropsValueChanged);
            // 
            // lblPlantName
            // 
            resources.ApplyResources(this.lblPlantName, "lblPlantName");
            this.lblPlantName.Name = "lblPlantName";
            // 
            // txtPlantName
            // 
            resources.ApplyResources(this.txtPlantName, "txtPlantName");
            this.txtPlantName.Name = "txtPlantName";
            // 
            // lblDistance
            // 
            resources.ApplyResources(this.lblDistance, "lblDistance");
            this.lblDistance.Name = "lblDistance";
            // 
            // grpPosition
            // 
            this.grpPosition.Controls.Add(this.label2);
            this.grpPosition.Controls.Add(this.label4);
            this.grpPosition.Controls.Add(this.numDistanceBottom);
            this.grpPosition.Controls.Add(this.numDistanceTop);
            this.grpPosition.Controls.Add(this.label5);
            this.grpPosition.Controls.Add(this.lblBorderLeft);
            this.grpPosition.Controls.Add(this.numDistanceRight);
            this.grpPosition.Controls.Add(this.numDistanceLeft);
            this.grpPosition.Controls.Add(this.numElementThickness);
            this.grpPosition.Controls.Add(this.lblElementThickness);
            this.grpPosition.Controls.Add(this.lblDistance);
            this.grpPosition.Controls.Add(this.numDistanceWall);
            resources.ApplyResources(this.grpPosition, "grpPosition");
            this.grpPosition.Name = "grpPosition";
            this.grpPosition.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // lblElementThickness
            // 
            resources.ApplyResources(this.lblElementThickness, "lblElementThickness");
            this.lblElementThickness.Name = "lblElementThickness";
            // 
            // numDistanceBottom
            // 
            this.numDistanceBottom.BackColor = System.Drawing.Color.Transparent;
            this.numDistanceBottom.LabelWidth = 24;
            resources.ApplyResources(this.numDistanceBottom, "numDistanceBottom");
            this.numDistanceBottom.MaxValue = 1000D;
            this.numDistanceBottom.Name = "numDistanceBottom";
            this.numDistanceBottom.Value = 0D;
            this.numDistanceBottom.ValueType = Cad.CyGUI.Controls.NumericValueType.PositiveDouble;
            this.numDistanceBottom.ValueChanged += new System.EventHandler(this.PropsValueChanged);
            // 
            // numDistanceTop
            // 
            this.numDistanceTop.BackColor = System.Drawing.Color.Transparent;
            this.numDistanceTop.LabelWidth = 24;
            resources.ApplyResources(this.numDistanceTop, "numDistanceTop");
            this.numDistanceTop.MaxValue = 1000D;
            this.numDistanceTop.Name = "numDistanceTop";
            this.numDistanceTop.Value = 0D;
            this.numDistanceTop.ValueType = Cad.CyGUI.Controls.NumericValueType.PositiveDouble;
            this.numDistanceTop.ValueChanged += new System.EventHandler(this.PropsValueChanged);
            // 
            // numDistanceRight
            // 
            this.numDistanceRight.BackColor = System.Drawing.Color.Transparent;
            this.numDistanceRight.LabelWidth = 24;
            resources.ApplyResources(this.numDistanceRight, "numDistanceRight");
            this.numDistanceRight.MaxValue = 1000D;
            this.numDistanceRight.Name = "numDistanceRight";
            this.numDistanceRight.Value = 0D;
            this.numDistanceRight.ValueType = Cad.CyGUI.Controls.NumericValueType.PositiveDouble;
            this.numDistanceRight.ValueChanged += new System.EventHandler(this.PropsValueChanged);
            // 
            // numDistanceLeft
            // 
            this.numDistanceLeft.BackColor = System.Drawing.Color.Transparent;
            this.numDistanceLeft.LabelWidth = 24;
            resources.ApplyResources(this.numDistanceLeft, "numDistanceLeft");
            this.numDistanceLeft.MaxValue = 1000D;
            this.numDistanceLeft.Name = "numDistanceLeft";
            this.numDistanceLeft.Value = 0D;
            this.numDistanceLeft.ValueType = Cad.CyGUI.Controls.NumericValueType.PositiveDouble;
            this.numDistanceLeft.ValueChanged += new System.EventHandler(this.PropsValueChanged);
            // 
            // numElementThickness
            // 
            this.numElementThickness.BackColor = System.Drawing.Color.Transparent;
            this.numElementThickness.LabelWidth = 24;
            resources.ApplyResources(this.numElementThickness, "numElementThickness");
            this.numElementThickness.Name = "numElementThickness";
            this.numElementThickness.Value = 0D;
            this.numElementThickness.ValueType = Cad.CyGUI.Controls.NumericValueType.PositiveDouble;
            this.numElementThickness.ValueChanged += new System.EventHandler(this.PropsValueChanged);
            // 
            // numDistanceWall
            // 
            this.numDistanceWall.BackColor = System.Drawing.Color.Transparent;
            this.numDistanceWall.LabelWidth = 24;
            resources.ApplyResources(this.numDistanceWall, "numDistanceWall");
            this.numDistanceWall.MinValue = -100D;
            this.numDistanceWall.Name = "numDistanceWall";
            this.numDistanceWall.Value = 0D;
            this.numDistanceWall.ValueType = Cad.CyGUI.Controls.NumericValueType.PositiveDouble;
            this.numDistanceWall.ValueChanged += new System.EventHandler(this.PropsValueChanged);
            // 
            // pickTexture
            // 
            this.pickTexture.FileType = Cad.CyUtil.IO.CyFileType.BITMAP;
            resources.ApplyResources(this.pickTexture, "pickTexture");
            this.pickTexture.Name = "pickTexture";
            this.pickTexture.Path = "*\\*\\*\\*\\*\\*";
            this.pickTexture.TextChanged += new System.EventHandler(this.PropsValueChanged);
            this.pickTexture.Click += new System.EventHandler(this.RelativeTexturePathChanged);
            // 
            // catalogFileSelectorProfileH
            // 
            this.catalogFileSelectorProfileH.DisplayFilter = null;
            resources.ApplyResources(this.catalogFileSelectorProfileH, "catalogFileSelectorProfileH");
            this.catalogFileSelectorProfileH.Name = "catalogFileSelectorProfileH";
            this.catalogFileSelectorProfileH.SplitButton = false;
            this.catalogFileSelectorProfileH.UseVisualStyleBackColor = true;
            this.catalogFileSelectorProfileH.FileChanged += new Cad.CyGUI.Controls.FileChangedEventHandler(this.FileChanged);
            // 
            // catalogFileSelectorProfileV
            // 
            this.catalogFileSelectorProfileV.DisplayFilter = null;
            resources.ApplyResources(this.catalogFileSelectorProfileV, "catalogFileSelectorProfileV");
            this.catalogFileSelectorProfileV.Name = "catalogFileSelectorProfileV";
            this.catalogFileSelectorProfileV.SplitButton = false;
            this.catalogFileSelectorProfileV.UseVisualStyleBackColor = true;
            this.catalogFileSelectorProfileV.FileChanged += new Cad.CyGUI.Controls.FileChangedEventHandler(this.FileChanged);
            // 
            // numWidthTotal
            // 
            this.numWidthTotal.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numWidthTotal, "numWidthTotal");
            this.numWidthTotal.LabelWidth = 24;
            this.numWidthTotal.MaxValue = 1000D;
            this.numWidthTotal.Name = "numWidthTotal";
            this.numWidthTotal.ValueType = Cad.CyGUI.Controls.NumericValueType.PositiveDouble;
            // 
            // numElementWidth
            // 
            this.numElementWidth.BackColor = System.Drawing.Color.Transparent;
            this.numElementWidth.LabelWidth = 24;
            resources.ApplyResources(this.numElementWidth, "numElementWidth");
            this.numElementWidth.Name = "numElementWidth";
            this.numElementWidth.ValueType = Cad.CyGUI.Controls.NumericValueType.PositiveDouble;
            this.numElementWidth.ValueChanged += new System.EventHandler(this.PropsValueChanged);
            // 
            // numElementDistanceX
            // 
            this.numElementDistanceX.BackColor = System.Drawing.Color.Transparent;
            this.numElementDistanceX.LabelWidth = 24;
            resources.ApplyResources(this.numElementDistanceX, "numElementDistanceX");
            this.numElementDistanceX.MaxValue = 1000D;
            this.numElementDistanceX.Name = "numElementDistanceX";
            this.numElementDistanceX.ValueType = Cad.CyGUI.Controls.NumericValueType.PositiveDouble;
            this.numElementDistanceX.ValueChanged += new System.EventHandler(this.PropsValueChanged);
            // 
            // numHeightTotal
            // 
            this.numHeightTotal.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numHeightTotal, "numHeightTotal");
            this.numHeightTotal.LabelWidth = 24;
            this.numHeightTotal.MaxValue = 1000D;
            this.numHeightTotal.Name = "numHeightTotal";
            this.numHeightTotal.ValueType = Cad.CyGUI.Controls.NumericValueType.PositiveDouble;
            // 
            // numElementHeight
            // 
            this.numElementHeight.BackColor = System.Drawing.Color.Transparent;
            this.numElementHeight.LabelWidth = 24;
            resources.ApplyResources(this.numElementHeight, "numElementHeight");
            this.numElementHeight.Name = "numElementHeight";
            this.numElementHeight.ValueType = Cad.CyGUI.Controls.NumericValueType.PositiveDouble;
            this.numElementHeight.ValueChanged += new System.EventHandler(this.PropsValueChanged);
            // 
            // numElementDistanceY
            // 
            this.numElementDistanceY.BackColor = System.Drawing.Color.Transparent;
            this.numElementDistanceY.LabelWidth = 24;
            resources.ApplyResources(this.numElementDistanceY, "numElementDistanceY");
            this.numElementDistanceY.MaxValue = 1000D;
            this.numElementDistanceY.Name = "numElementDistanceY";
            this.numElementDistanceY.ValueType = Cad.CyGUI.Controls.NumericValueType.PositiveDouble;
            this.numElementDistanceY.ValueChanged += new System.EventHandler(this.PropsValueChanged);
            // 
            // SurfaceGridControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpPosition);
            this.Controls.Add(this.grpMountingSystem);
            this.Controls.Add(this.grpColumnSettings);
            this.Controls.Add(this.grpRowSettings);
            this.Name = "SurfaceGridControl";
            this.grpColumnSettings.ResumeLayout(false);
            this.grpColumnSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.optFieldLayout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.optAlignmentX)).EndInit();
            this.grpRowSettings.ResumeLayout(false);
            this.grpRowSettings.PerformLayout();
            this.grpMountingSystem.ResumeLayout(false);
            this.grpMountingSystem.PerformLayout();
            this.grpPosition.ResumeLayout(false);
            this.grpPosition.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDistanceBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDistanceTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDistanceRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDistanceLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numElementThickness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDistanceWall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWidthTotal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numElementWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numElementDistanceX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeightTotal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numElementHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numElementDistanceY)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox grpColumnSettings;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet optFieldLayout;
        private System.Windows.Forms.Label lblElementWidth;
        private CyGUI.Controls.NumericEditor numElementWidth;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet optAlignmentX;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox grpRowSettings;
        private System.Windows.Forms.Label lblDistanceX;
        private System.Windows.Forms.Label lblElementHeight;
        private CyGUI.Controls.NumericEditor numHeightTotal;
        private System.Windows.Forms.Label label6;
        private CyGUI.Controls.NumericEditor numWidthTotal;
        private CyGUI.Controls.NumericEditor numElementDistanceX;
        private CyGUI.Controls.NumericEditor numElementHeight;
        private CyGUI.Controls.NumericEditor numElementDistanceY;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblBorderLeft;
        private System.Windows.Forms.Label label5;
        private CyGUI.Controls.NumericEditor numDistanceLeft;
        private System.Windows.Forms.GroupBox grpMountingSystem;
        private CyGUI.Controls.CatalogFileSelector catalogFileSelectorProfileH;
        private CyGUI.Controls.CatalogFileSelector catalogFileSelectorProfileV;
        private System.Windows.Forms.Label lblPlantName;
        private System.Windows.Forms.TextBox txtPlantName;
        private System.Windows.Forms.CheckBox chkUseHorizontalProfiles;
        private System.Windows.Forms.CheckBox chkUseVerticalProfiles;
        private System.Windows.Forms.Label label3;
        private CyGUI.Controls.FilePicker pickTexture;
        private System.Windows.Forms.Label lblDistance;
        private CyGUI.Controls.NumericEditor numDistanceWall;
        private System.Windows.Forms.GroupBox grpPosition;
        private CyGUI.Controls.NumericEditor numDistanceBottom;
        private CyGUI.Controls.NumericEditor numDistanceTop;
        private CyGUI.Controls.NumericEditor numDistanceRight;
        private CyGUI.Controls.NumericEditor numElementThickness;
        private System.Windows.Forms.CheckBox chkIgnoreOpenings;
        private System.Windows.Forms.CheckBox chkRebuildGrid;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblElementThickness;
        private System.Windows.Forms.Label label2;
    }
}
