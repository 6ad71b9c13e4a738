/*
 * Connects the element surface page to its ElementSurfaceProperties. UpdateUI copies the element's
 * values into the controls and redraws the front-view preview. UpdateDialogData and the change
 * handlers write control values back and rebuild the parts through CreateParts. The
 * updatingDialogData flag is set while values flow either way, so handlers reached in the meantime
 * return early. The field controls show only the first part, yet borders typed in are applied to
 * every part. A click in the preview picks a part, and the material selector then changes that
 * part's material.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Cad.CyAEC.Materials;
using Cad.CyCore.Grids;
using Cad.CyCore.V2D;
using Cad.CyGUI.Base;
using Cad.CyMath;
using Cad.CyMath.Geo2D;
using Cad.CyUtil.Collections;

namespace Cad.PlugIns.SurfaceEditor.GridElements.Elements
{
    public partial class ElementSurfacePropertiesPage
    {
        /// <summary>
        /// The part last hit by a click in the front view. Each click resets it, so a click outside
        /// every part surface leaves it null, and a material change then only redraws.
        /// </summary>
        private ElementPartField m_selectedPart;

        protected override void OnInitDialogPage(object sender, CyInitDialogEventArgs e)
        {
            // Data of another type leaves the field null; UpdateUI then returns early and
            // UpdateDialogData reports failure.
            m_elementSurfaceProperties = Data as ElementSurfaceProperties;
            UpdateUI();
            base.OnInitDialogPage(sender, e);
        }

        protected override UpdateDialogDataResult UpdateDialogData(bool updateDialogData)
        {
            if (this.updatingDialogData)
            {
                return UpdateDialogDataResult.Nothing;
            }
            if (m_elementSurfaceProperties == null)
            {
                return UpdateDialogDataResult.Failed;
            }
            if (!updateDialogData)
            {
                UpdateUI();
                return UpdateDialogDataResult.UpdateDialog;
            }
            // Width, height and offset are written first so that the parts rebuilt by
            // UpdateElementRowsCount span the new size. The finally clears the guard even when a
            // setter throws.
            this.updatingDialogData = true;
            try
            {
                m_elementSurfaceProperties.Width = numWidth.Value;
                m_elementSurfaceProperties.Height = numHeight.Value;
                m_elementSurfaceProperties.Offset = numOffset.Value;
                UpdateElementRowsCount(false);
            }
            finally
            {
                this.updatingDialogData = false;
            }
            return UpdateDialogDataResult.UpdateParent;
        }

        /// <summary>
        /// Shows the element's values in the page's controls and redraws the previews.
        /// </summary>
        private void UpdateUI()
        {
            if (this.Controls.Count == 0)
            {
                InitializeComponent();
            }
            if (m_elementSurfaceProperties == null)
            {
                return;
            }
            // The previous guard value is restored at the end rather than cleared, so a call from
            // inside a guarded update keeps the guard set.
            bool updating = this.updatingDialogData;
            this.updatingDialogData = true;
            numWidth.Value = m_elementSurfaceProperties.Width;
            numHeight.Value = m_elementSurfaceProperties.Height;
            numOffset.Value = m_elementSurfaceProperties.Offset;
            // The area is shown to two decimals; for example 1.234 × 2.0 = 2.468 is shown as 2.47.
            numArea.Value = Util.Round(m_elementSurfaceProperties.Width * m_elementSurfaceProperties.Height, 2);
            numRowsCount.Value = m_elementSurfaceProperties.RowsCount;
            numColumnsCount.Value = m_elementSurfaceProperties.ColumnsCount;
            if (m_elementSurfaceProperties.PartsGrid.Rows.Count == 0)
            {
                m_elementSurfaceProperties.CreateParts(false, null);
            }
            // The field controls reflect the first part only; its width and height are the cell
            // size before the borders are taken off.
            ElementPartField part = FirstPart();
            if (part != null)
            {
                numFieldWidth.Value = part.Width;
                numFieldHeight.Value = part.Height;
                numFieldBorderLeft.Value = part.PartFieldProperties.BorderX;
                numFieldBorderRight.Value = part.PartFieldProperties.BorderRight;
                numFieldBorderTop.Value = part.PartFieldProperties.BorderY;
                numFieldBorderBottom.Value = part.PartFieldProperties.BorderBottom;
            }
            if (m_elementSurfaceProperties.Materials.Count > 0)
            {
                aecFieldMaterialSelector.InitializeSelection(m_elementSurfaceProperties.Materials, part != null ? part.MaterialId : 0);
            }
            if (m_elementSurfaceProperties.TextureTransformList.Count > 0)
            {
                fieldTextureTransformSelector.TextureTransform = m_elementSurfaceProperties.TextureTransformList[part != null ? part.MaterialId : 0];
            }
            this.updatingDialogData = updating;
            UpdateFrontView();
        }

        /// <summary>
        /// Returns the top-left part, or null where the grid is empty or that field is not an
        /// ElementPartField.
        /// </summary>
        private ElementPartField FirstPart()
        {
            ElementPartsGrid grid = m_elementSurfaceProperties.PartsGrid;
            return grid.Rows.Count > 0 && grid.Rows[0].GridFields.Count > 0 ? grid.Rows[0].GridFields[0] as ElementPartField : null;
        }

        private void UpdateFrontView()
        {
            // A fresh preview object is made each time, and the view is cleared before it is
            // inserted, so only the current state is shown.
            m_previewFrontView = new DefaultFrontViewObject(null);
            m_previewFrontView.DisplayList = m_elementSurfaceProperties.BuildDisplayItems(Vector2.zeroVector, null, m_previewFrontView, System.Drawing.Color.SteelBlue, false);
            m_previewFrontView.MeasureDisplayList = m_elementSurfaceProperties.CreateFrontViewElementRepresentation(true, false);
            frontViewForm.ClearView();
            frontViewForm.Insert(new BaseList<IFrontViewRepresentable> { m_previewFrontView }, true);
        }

        /// <summary>
        /// Takes the rows and columns of the element's parts over and builds the parts anew, each with the field borders.
        /// </summary>
        private void UpdateElementRowsCount(bool updateView)
        {
            m_elementSurfaceProperties.RowsCount = Math.Max(1, (int)numRowsCount.Value);
            m_elementSurfaceProperties.ColumnsCount = Math.Max(1, (int)numColumnsCount.Value);
            // This first pass builds the new rows and columns and keeps the properties of parts at
            // the same row and column. Parts that are new here start with no borders until
            // ApplyFieldBorders sets them.
            m_elementSurfaceProperties.CreateParts(true, null);
            ApplyFieldBorders();
            if (updateView)
            {
                UpdateUI();
            }
        }

        /// <summary>
        /// A field width or height typed in gives the columns or rows that the element holds of it.
        /// </summary>
        private void UpdateElementFieldWidthHeight(bool width)
        {
            // The count is the element size over the field size, rounded and at least 1. For
            // example, width 5.0 with field width 1.2 gives 4.17, so 4 columns, and the rebuilt
            // parts are 1.25 wide. A size of 0 or less changes no count, but the parts are still
            // rebuilt.
            if (width && numFieldWidth.Value > 0.0)
            {
                numColumnsCount.Value = Math.Max(1, Math.Round(m_elementSurfaceProperties.Width / numFieldWidth.Value));
            }
            else if (!width && numFieldHeight.Value > 0.0)
            {
                numRowsCount.Value = Math.Max(1, Math.Round(m_elementSurfaceProperties.Height / numFieldHeight.Value));
            }
            UpdateElementRowsCount(true);
        }

        /// <summary>
        /// Sets the field borders on every part and builds the parts with them.
        /// </summary>
        private void ApplyFieldBorders()
        {
            // Setting the borders does not move the part surfaces by itself; the CreateParts call
            // below copies each part's properties and recomputes its rectangle. For example, a
            // cell from 0 to 1.0 with left 0.05 and right 0.1 gets a surface from 0.05 to 0.9.
            foreach (GridRowBase row in m_elementSurfaceProperties.PartsGrid.Rows)
            {
                foreach (GridField field in row.GridFields)
                {
                    ElementPartField part = field as ElementPartField;
                    if (part != null)
                    {
                        part.PartFieldProperties.BorderX = numFieldBorderLeft.Value;
                        part.PartFieldProperties.BorderRight = numFieldBorderRight.Value;
                        part.PartFieldProperties.BorderY = numFieldBorderTop.Value;
                        part.PartFieldProperties.BorderBottom = numFieldBorderBottom.Value;
                    }
                }
            }
            m_elementSurfaceProperties.CreateParts(true, null);
        }

        private void FieldProperties_Changed(object sender, EventArgs e)
        {
            if (this.updatingDialogData || m_elementSurfaceProperties == null)
            {
                return;
            }
            // The guard is held while the parts are rebuilt, so a handler reached in the meantime
            // returns early; the view is redrawn afterwards.
            this.updatingDialogData = true;
            ApplyFieldBorders();
            this.updatingDialogData = false;
            UpdateFrontView();
        }

        private void ValueChanged(object sender, EventArgs e)
        {
            OnDialogPageChanged(sender, e);
        }

        private void aecFieldMaterialSelector_MaterialChanged(object sender, EventArgs e)
        {
            if (this.updatingDialogData || m_elementSurfaceProperties == null)
            {
                return;
            }
            // The selector's index is taken as the material id, the index into the element's
            // Materials that filled the selector; a negative index is ignored.
            int materialId = aecFieldMaterialSelector.SelectedIndex;
            if (m_selectedPart != null && materialId >= 0)
            {
                m_selectedPart.MaterialId = materialId;
            }
            UpdateFrontView();
        }

        /// <summary>
        /// A click in the front view selects the part under the mouse; its material is shown.
        /// </summary>
        private void OnFrontViewForm_MouseDown(object sender, MouseEventArgs e)
        {
            m_mouseX = e.X;
            m_mouseY = e.Y;
            if (m_elementSurfaceProperties == null)
            {
                return;
            }
            Vector2 point = frontViewForm.ViewMap.ScreenToWorld(e.X, e.Y);
            m_selectedPart = null;
            // All parts are tested without stopping, so where surfaces overlap the last hit wins.
            // A click in the gap between bordered surfaces selects nothing.
            foreach (GridRowBase row in m_elementSurfaceProperties.PartsGrid.Rows)
            {
                foreach (GridField field in row.GridFields)
                {
                    if (field is ElementPartField part && part.MainSurface.IsPointInside(point))
                    {
                        m_selectedPart = part;
                    }
                }
            }
            // The selector shows the part's material only when its id is a valid index of
            // Materials. The guard keeps the material handler from running meanwhile.
            if (m_selectedPart != null && m_elementSurfaceProperties.Materials.Count > m_selectedPart.MaterialId)
            {
                this.updatingDialogData = true;
                aecFieldMaterialSelector.InitializeSelection(m_elementSurfaceProperties.Materials, m_selectedPart.MaterialId);
                this.updatingDialogData = false;
            }
        }
    }
}
