namespace Cad.PlugIns.SurfaceEditor.Export
{
	partial class RasterReportDataPage
	{
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RasterReportDataPage));
            this.grpPlants = new System.Windows.Forms.GroupBox();
            this.treePlants = new System.Windows.Forms.TreeView();
            this.reportDataControl = new Cad.CyCore.Export.ReportDataControl();
            this.grpPlants.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // grpPlants
            // 
            this.grpPlants.Controls.Add(this.treePlants);
            this.grpPlants.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.grpPlants, "grpPlants");
            this.grpPlants.Name = "grpPlants";
            this.grpPlants.TabStop = false;
            // 
            // treePlants
            // 
            this.treePlants.CheckBoxes = true;
            resources.ApplyResources(this.treePlants, "treePlants");
            this.treePlants.Name = "treePlants";
            // 
            // reportDataControl
            // 
            resources.ApplyResources(this.reportDataControl, "reportDataControl");
            this.reportDataControl.Name = "reportDataControl";
            // 
            // RasterReportDataPage
            // 
            this.Controls.Add(this.reportDataControl);
            this.Controls.Add(this.grpPlants);
            this.Name = "RasterReportDataPage";
            resources.ApplyResources(this, "$this");
            this.grpPlants.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

		}
		private System.Windows.Forms.TreeView treePlants;
		private System.Windows.Forms.GroupBox grpPlants;
		private Cad.CyCore.Export.ReportDataControl reportDataControl;
	}
}
