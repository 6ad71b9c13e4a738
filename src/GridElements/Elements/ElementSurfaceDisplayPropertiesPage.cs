/*
 * Dialog page that shows the line, fill and text settings of an ElementSurfaceProperties object in
 * preview controls. With preInitialize set, only the page size and title are read up front and the
 * controls are built later in PostInitialize. OnInitDialogPage hands the data's values to the
 * previews, and UpdateDialogData only reports a result, guarded against reentry by
 * updatingDialogData.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cad.CyCore;
using Cad.CyCore.Graphics2D;
using Cad.CyGUI.Base;
using Cad.CyUtil;

namespace Cad.PlugIns.SurfaceEditor.GridElements.Elements
{
    public partial class ElementSurfaceDisplayPropertiesPage : CyUserDialogPage
    {
        private IContainer components;
        private GroupBox grpDrawing;
        private FillPropertiesPreview prvElementFillProps;
        private Label lblFillProps;
        private Cad.CyGUI.Drawing.LinePropertiesPreview prvLineProps;
        private Label lblMountingLineProps;
        private Cad.CyGUI.Drawing.LinePropertiesPreview prvElementLineProps;
        private Label lblElementLineProps;
        private Label label1;
        private Cad.CyGUI.Controls.TextDataControl textDataControl;

        public ElementSurfaceDisplayPropertiesPage() : this(false) { }

        /// <summary>
        /// With preInitialize set, no controls are created here; InitializePage runs later from
        /// PostInitialize.
        /// </summary>
        public ElementSurfaceDisplayPropertiesPage(bool preInitialize)
        {
            if (preInitialize)
            {
                preInitialized = true;

                System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ElementSurfaceDisplayPropertiesPage));
                preInitSize = (Size) resources.GetObject("$this.Size");
                preInitText = resources.GetString("$this.Text");
            }
            else
            {
                InitializePage();
            }
        }

        /// <summary>
        /// Any other data type leaves the controls untouched and skips the base call. Note that
        /// prvElementLineProps receives LineProps while prvLineProps receives ElementLineProps.
        /// </summary>
        protected override void OnInitDialogPage(object sender, CyInitDialogEventArgs e)
        {
            ElementSurfaceProperties data = Data as ElementSurfaceProperties;
            if (data == null)
            {
                return;
            }

            prvElementLineProps.LineProperties = data.LineProps;
            prvElementFillProps.FillProperties = data.ElementFillProps;
            prvLineProps.LineProperties = data.ElementLineProps;
            textDataControl.Data = data.TextData;

            updatingDialogData = false;
            base.OnInitDialogPage(sender, e);
        }

        /// <summary>
        /// Copies no values itself. It returns Ok when asked to update the dialog and DataAdopted
        /// otherwise, and the finally block clears the flag even after a logged exception.
        /// </summary>
        protected override Cad.CyGUI.Base.UpdateDialogDataResult UpdateDialogData(bool updateDialogData)
        {
            if (updatingDialogData)
            {
                return Cad.CyGUI.Base.UpdateDialogDataResult.DataNotAdoptAllowed;
            }

            if (!(Data is ElementSurfaceProperties))
            {
                return Cad.CyGUI.Base.UpdateDialogDataResult.DataClassInvalid;
            }

            UpdateDialogDataResult retValue = UpdateDialogDataResult.UnknownError;

            updatingDialogData = true;

            try
            {
                retValue = updateDialogData ? UpdateDialogDataResult.Ok : UpdateDialogDataResult.DataAdopted;
            }
            catch (Exception ex)
            {
                Logging.Log(this, ex);
            }
            finally
            {
                updatingDialogData = false;
            }

            return retValue;
        }

        /// <summary>
        /// The Controls.Count check keeps the controls from being built twice when both the
        /// constructor and PostInitialize reach this method.
        /// </summary>
        private void InitializePage()
        {
            if (this.Controls.Count == 0)
            {
                this.InitializeComponent();
            }
        }

        public override void PostInitialize()
        {
            base.PostInitialize();
            InitializePage();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds the labels and previews to the group box and applies their sizes, positions and
        /// texts from resources, with layout suspended until everything is in place.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElementSurfaceDisplayPropertiesPage));
            this.grpDrawing = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textDataControl = new Cad.CyGUI.Controls.TextDataControl();
            this.lblFillProps = new System.Windows.Forms.Label();
            this.prvElementFillProps = new Cad.CyCore.Graphics2D.FillPropertiesPreview();
            this.lblMountingLineProps = new System.Windows.Forms.Label();
            this.prvLineProps = new Cad.CyGUI.Drawing.LinePropertiesPreview();
            this.lblElementLineProps = new System.Windows.Forms.Label();
            this.prvElementLineProps = new Cad.CyGUI.Drawing.LinePropertiesPreview();
            this.grpDrawing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // grpDrawing
            // 
            this.grpDrawing.Controls.Add(this.label1);
            this.grpDrawing.Controls.Add(this.textDataControl);
            this.grpDrawing.Controls.Add(this.lblFillProps);
            this.grpDrawing.Controls.Add(this.prvElementFillProps);
            this.grpDrawing.Controls.Add(this.lblMountingLineProps);
            this.grpDrawing.Controls.Add(this.prvLineProps);
            this.grpDrawing.Controls.Add(this.lblElementLineProps);
            this.grpDrawing.Controls.Add(this.prvElementLineProps);
            resources.ApplyResources(this.grpDrawing, "grpDrawing");
            this.grpDrawing.Name = "grpDrawing";
            this.grpDrawing.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textDataControl
            // 
            this.textDataControl.Data = null;
            resources.ApplyResources(this.textDataControl, "textDataControl");
            this.textDataControl.Name = "textDataControl";
            this.textDataControl.TextPositionControlsEnabled = true;
            // 
            // lblFillProps
            // 
            resources.ApplyResources(this.lblFillProps, "lblFillProps");
            this.lblFillProps.Name = "lblFillProps";
            // 
            // prvElementFillProps
            // 
            this.prvElementFillProps.Cursor = System.Windows.Forms.Cursors.Hand;
            this.prvElementFillProps.FillProperties = null;
            resources.ApplyResources(this.prvElementFillProps, "prvElementFillProps");
            this.prvElementFillProps.Name = "prvElementFillProps";
            // 
            // lblMountingLineProps
            // 
            resources.ApplyResources(this.lblMountingLineProps, "lblMountingLineProps");
            this.lblMountingLineProps.Name = "lblMountingLineProps";
            // 
            // prvLineProps
            // 
            this.prvLineProps.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.prvLineProps, "prvLineProps");
            this.prvLineProps.Name = "prvLineProps";
            // 
            // lblElementLineProps
            // 
            resources.ApplyResources(this.lblElementLineProps, "lblElementLineProps");
            this.lblElementLineProps.Name = "lblElementLineProps";
            // 
            // prvElementLineProps
            // 
            this.prvElementLineProps.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.prvElementLineProps, "prvElementLineProps");
            this.prvElementLineProps.Name = "prvElementLineProps";
            // 
            // ElementSurfaceDisplayPropertiesPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpDrawing);
            this.Name = "ElementSurfaceDisplayPropertiesPage";
            this.grpDrawing.ResumeLayout(false);
            this.grpDrawing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
