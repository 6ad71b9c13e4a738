/*
 * Property page for surface element settings: a rabbet width, a switch for creating sub-elements,
 * and the sub-elements' width, thickness and height. UpdateDialogData copies values between the
 * controls and the SurfaceElementsProperties held in Data, in either direction, with a guard
 * against re-entry. The page can also be built pre-initialized, reading only its size and caption
 * from resources, and PostInitialize creates the controls later. Separate view point helpers check
 * names against viewPoints and keep a render settings file name in step with the name; they act
 * only when Data is a ViewPointProperties.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Cad.CyCore;
using Cad.CyCore.Collections;
using Cad.CyCore.Graphics3D;
using Cad.CyCore.Settings;
using Cad.CyGUI.Base;
using Cad.CyGUI.Controls;
using Cad.CyMath;

namespace Cad.PlugIns.SurfaceEditor
{
    public partial class SurfaceElementsPropertiesPage : CyUserDialogPage
    {
        private System.ComponentModel.IContainer components;
        private GroupBox grpElements;
        private NumericEditor numRabbetWidth;
        private Label lblDistance;
        private CheckBox chkCreateSubElements;
        private NumericEditor numSubElementHeight;
        private NumericEditor numSubElementWidth;
        private NumericEditor numSubElementThickness;
        private Label label1;
        private Label label2;
        private Label label3;

        public SurfaceElementsPropertiesPage()
            : this(false)
        {
        }

        /// <summary>
        /// View points checked for name clashes by EnsureUniqueViewPointName and
        /// OnFinishingDialogPage; the list starts empty.
        /// </summary>
        BaseObjectCollList viewPoints = new BaseObjectCollList();

        public SurfaceElementsPropertiesPage(bool preInitialize)
        {
            // Pre-initialized construction reads only the size and caption from resources and
            // returns without creating any controls.
            if (preInitialize)
            {
                preInitialized = true;
                System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SurfaceElementsPropertiesPage));
                preInitSize = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
                preInitText = resources.GetString("$this.Text");
                return;
            }
            InitializeControls();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SurfaceElementsPropertiesPage));
            grpElements = new System.Windows.Forms.GroupBox();
            numRabbetWidth = new NumericEditor();
            lblDistance = new System.Windows.Forms.Label();
            chkCreateSubElements = new System.Windows.Forms.CheckBox();
            numSubElementHeight = new NumericEditor();
            numSubElementWidth = new NumericEditor();
            numSubElementThickness = new NumericEditor();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            grpElements.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(numRabbetWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(numSubElementHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(numSubElementWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(numSubElementThickness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // grpElements
            // 
            grpElements.Controls.Add(this.numRabbetWidth);
            grpElements.Controls.Add(this.lblDistance);
            grpElements.Controls.Add(this.chkCreateSubElements);
            grpElements.Controls.Add(this.numSubElementHeight);
            grpElements.Controls.Add(this.numSubElementWidth);
            grpElements.Controls.Add(this.numSubElementThickness);
            grpElements.Controls.Add(this.label1);
            grpElements.Controls.Add(this.label2);
            grpElements.Controls.Add(this.label3);
            resources.ApplyResources(grpElements, "grpElements");
            grpElements.Name = "grpElements";
            grpElements.TabStop = false;
            // 
            // numRabbetWidth
            // 
            numRabbetWidth.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(numRabbetWidth, "numRabbetWidth");
            numRabbetWidth.Name = "numRabbetWidth";
            numRabbetWidth.Value = 1D;
            numRabbetWidth.ValueType = Cad.CyGUI.Controls.NumericValueType.CyLengthUnit2;
            // 
            // lblDistance
            // 
            resources.ApplyResources(lblDistance, "lblDistance");
            lblDistance.Name = "lblDistance";
            // 
            // chkCreateSubElements
            // 
            resources.ApplyResources(chkCreateSubElements, "chkCreateSubElements");
            chkCreateSubElements.Name = "chkCreateSubElements";
            chkCreateSubElements.UseVisualStyleBackColor = true;
            // 
            // numSubElementHeight
            // 
            numSubElementHeight.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(numSubElementHeight, "numSubElementHeight");
            numSubElementHeight.Name = "numSubElementHeight";
            numSubElementHeight.Value = 1D;
            numSubElementHeight.ValueType = Cad.CyGUI.Controls.NumericValueType.CyLengthUnit2;
            // 
            // numSubElementWidth
            // 
            numSubElementWidth.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(numSubElementWidth, "numSubElementWidth");
            numSubElementWidth.Name = "numSubElementWidth";
            numSubElementWidth.Value = 1D;
            numSubElementWidth.ValueType = Cad.CyGUI.Controls.NumericValueType.CyLengthUnit2;
            // 
            // numSubElementThickness
            // 
            numSubElementThickness.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(numSubElementThickness, "numSubElementThickness");
            numSubElementThickness.Name = "numSubElementThickness";
            numSubElementThickness.Value = 1D;
            numSubElementThickness.ValueType = Cad.CyGUI.Controls.NumericValueType.CyLengthUnit2;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // SurfaceElementsPropertiesPage
            // 
            this.Controls.Add(this.grpElements);
            this.Name = "SurfaceElementsPropertiesPage";
            resources.ApplyResources(this, "$this");
            this.FinishedDialogPage += new CyFinishDialogEventHandler(OnPageFinished);
            grpElements.ResumeLayout(false);
            grpElements.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(numRabbetWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(numSubElementHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(numSubElementWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(numSubElementThickness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// updateDialogData picks the direction: true writes the controls into the properties,
        /// false loads the properties into the controls.
        /// </summary>
        protected override UpdateDialogDataResult UpdateDialogData(bool updateDialogData)
        {
            // Setting control values can raise change events that call back in here; the flag
            // makes such nested calls return Skipped.
            if (updatingDialogData)
            {
                return UpdateDialogDataResult.Skipped;
            }
            updatingDialogData = true;
            SurfaceElementsProperties properties = Data as SurfaceElementsProperties;
            if (properties == null)
            {
                // The flag is cleared on the error path as well; otherwise every later call would
                // be skipped.
                updatingDialogData = false;
                return UpdateDialogDataResult.Error;
            }

            UpdateDialogDataResult retVal;

            if (updateDialogData)
            {
                properties.Rabbet = numRabbetWidth.Value;
                properties.CreateSubElements = chkCreateSubElements.Checked;
                // Dimensions packs width, thickness and height as x, y and z, and the load branch
                // below unpacks them in the same order.
                properties.Dimensions = new Vector3(numSubElementWidth.Value, numSubElementThickness.Value, numSubElementHeight.Value);
                retVal = UpdateDialogDataResult.ApiDataChanged;
            }
            else
            {
                numRabbetWidth.Value = properties.Rabbet;
                chkCreateSubElements.Checked = properties.CreateSubElements;
                numSubElementWidth.Value = properties.Dimensions.x;
                numSubElementThickness.Value = properties.Dimensions.y;
                numSubElementHeight.Value = properties.Dimensions.z;
                retVal = UpdateDialogDataResult.DialogDataChanged;
            }

            updatingDialogData = false;
            return retVal;
        }

        /// <summary>
        /// Any edit in the four numeric editors or the check box reports the page as changing
        /// through OnDialogPageChanging.
        /// </summary>
        private void InitializeControls()
        {
            InitializeComponent();


            numSubElementHeight.ValueChanging +=new System.EventHandler(base.OnDialogPageChanging);
            numSubElementThickness.ValueChanging += new System.EventHandler(base.OnDialogPageChanging);
            numSubElementWidth.ValueChanging += new System.EventHandler(base.OnDialogPageChanging);
            chkCreateSubElements.CheckedChanged += new System.EventHandler(base.OnDialogPageChanging);
            numRabbetWidth.ValueChanging += new System.EventHandler(base.OnDialogPageChanging);
        }


        /// <summary>
        /// With checkOnly, returns false at the first listed view point sharing the current name.
        /// Otherwise each clash renames the properties to the default view point name plus a rising
        /// number (2, 3, ...), and scanning continues with the new name. Returns true when no clash
        /// stops it, including when Data is not a ViewPointProperties.
        /// </summary>
        private bool EnsureUniqueViewPointName(bool checkOnly)
        {
            ViewPointProperties properties = this.Data as ViewPointProperties;
            int num = 1;
            for (int i = 0; i < this.viewPoints.Count; i++)
            {
                BViewPoint point = this.viewPoints[i] as BViewPoint;
                if ((point != null) && ((properties != null) && (point.Props.ObjectName == properties.ObjectName)))
                {
                    if (checkOnly)
                    {
                        return false;
                    }
                    num++;
                    properties.ObjectName = Cad.CyCore.ResourceHelper.GetString("strViewPointDefaultName") + " " + num;
                    i = 0;
                }
            }
            return true;
        }

        /// <summary>
        /// On OK, a name clash asks whether to overwrite. No cancels closing the page; Yes removes
        /// each listed view point with that name from its group. An empty name always cancels, even
        /// after the overwrite question.
        /// </summary>
        protected override void OnFinishingDialogPage(object sender, CyFinishDialogEventArgs e)
        {
            base.OnFinishingDialogPage(sender, e);
            if (e.Result == DialogResult.OK)
            {
                ViewPointProperties data = this.Data as ViewPointProperties;
                if (data != null)
                {
                    if (!this.EnsureUniqueViewPointName(true))
                    {
                        string format = Cad.CyCore.ResourceHelper.GetString("msgViewPointExists");
                        if (MessageBox.Show(string.Format(format, data.ObjectName + "\n"), Cad.CyCore.ResourceHelper.GetString("strOverWriteViewPoint"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            e.Cancel = true;
                        }
                        else
                        {
                            foreach (IBaseObject viewPointObject in this.viewPoints)
                            {
                                // Direct casts: every listed entry must be a BViewPoint whose Foil
                                // is a BGroup, or an InvalidCastException is thrown.
                                BViewPoint point = (BViewPoint)viewPointObject;
                                if (point.Props.ObjectName == data.ObjectName)
                                {
                                    ((BGroup)point.Foil).RemoveBaseObject(point);
                                }
                            }
                        }
                    }
                    if (data.ObjectName == string.Empty)
                    {
                        MessageBox.Show(Cad.CyCore.ResourceHelper.GetString("msgEmptyViewPointName"));
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the controls that pre-initialized construction skipped and wires their change
        /// events.
        /// </summary>
        public override void PostInitialize()
        {
            base.PostInitialize();
            InitializeControls();

        }

        /// <summary>
        /// Keeps the file name of a sibling page's RenderSettings in step with the view point name.
        /// Characters invalid in file names are stripped first, so for example 'Front/Left' becomes
        /// 'FrontLeft'. Only the first sibling node holding RenderSettings is handled; the method
        /// returns after it, leaving later nodes untouched.
        /// </summary>
        private void OnObjectNameChanged(object sender, System.EventArgs e)
        {
            if (updatingDialogData)
            {
                return;
            }
            ViewPointProperties elementProps = this.Data as ViewPointProperties;
            if (elementProps != null)
            {


                string objectName = elementProps.ObjectName;
                List<char> invalidChars = new List<char>(Path.GetInvalidFileNameChars());
                string validFileName = elementProps.ObjectName;
                foreach (char ch in invalidChars)
                {
                    validFileName = validFileName.Replace(ch.ToString(), "");
                }
                foreach (CyPageNode node in base.PageNode.DialogPageContainer.PageNodes)
                {
                    if (node.DialogPage != this)
                    {
                        RenderSettings dataObject = node.DataObject as RenderSettings;
                        if (dataObject != null)
                        {
                            string fileNameWithoutExtension = string.Empty;
                            if (!string.IsNullOrEmpty(dataObject.FileName))
                            {
                                fileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(dataObject.FileName);
                            }
                            // A file name with no stem (empty, or only an extension) receives the
                            // cleaned name, keeping its directory and extension.
                            if (string.IsNullOrEmpty(fileNameWithoutExtension))
                            {
                                string extension = System.IO.Path.GetExtension(dataObject.FileName);
                                dataObject.FileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(dataObject.FileName) ?? string.Empty, validFileName + extension);
                            }
                            else if (fileNameWithoutExtension == objectName)
                            {
                                // A stem equal to the current object name is replaced by the
                                // cleaned name; only this branch calls StartFireUpdateDialog.
                                string extension = System.IO.Path.GetExtension(dataObject.FileName);
                                dataObject.FileName = System.IO.Path.GetDirectoryName(dataObject.FileName);
                                dataObject.FileName = System.IO.Path.Combine(dataObject.FileName, validFileName + extension);
                                dataObject.StartFireUpdateDialog();
                            }
                            // The node caption takes the uncleaned name whichever branch ran,
                            // including when the file name was left alone.
                            node.Text = elementProps.ObjectName;
                            return;
                        }
                    }
                }
            }

        }


    }


}
