/*
 * Binds the grid settings panel to a SurfaceGridElementProperties object in both directions.
 * UpdateControls pushes the property values into the controls while a flag suppresses the change
 * handlers. ValueChanged reads every control back into the properties, mirrors element width and
 * height into the optional element surface properties and raises GridDataChanged. Props must be
 * assigned before UpdateControls runs. The texture path is stored only from the texture picker's
 * click handler.
 */
using System;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;

using Cad.CyAEC;
using Cad.CyCore;
using Cad.CyGUI.Controls;
using Cad.CyUtil;
using Cad.CyUtil.IO;
using Cad.CyUtil.Attributes;
using Cad.CyUtil.Collections;
using Cad.CyCore.Grids;

using Cad.PlugIns.SurfaceEditor;
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;
using Cad.PlugIns.SurfaceEditor.GridElements.Elements;
using Cad.PlugIns.SurfaceEditor.GridElements.Plants;

namespace Cad.PlugIns.SurfaceEditor.GridElements
{
    public partial class SurfaceGridControl : UserControl
    {
        private SurfaceGridElementProperties _Props;
        private ElementSurfaceProperties _ElemSurfaceProps;

        public SurfaceGridElementProperties Props
        {
            get { return _Props; }
            set { _Props = value; }
        }

        public ElementSurfaceProperties ElemSurfaceProps
        {
            get { return _ElemSurfaceProps; }
            set { _ElemSurfaceProps = value; }
        }

        /// <summary>
        /// True only while UpdateControls fills the controls, so the change events those
        /// assignments raise do not write half-updated values back into the properties.
        /// </summary>
        private bool _DisableValueChangedEvent;

        /// <summary>
        /// Raised after every accepted change. It is a public delegate field, so any holder can
        /// also overwrite or clear it.
        /// </summary>
        public EventHandler GridDataChanged;

        public SurfaceGridControl()
        {
            InitializeComponent();

            // Initialisieren
            this.catalogFileSelectorProfileH.FileTypeCategory = IOManager.IOCategories[AECCategoryType.MetallRundrohre];
            // Both profile selectors are limited to the same catalog category.
            this.catalogFileSelectorProfileV.FileTypeCategory = IOManager.IOCategories[AECCategoryType.MetallRundrohre];
            // Event handler initialisieren
            this.txtPlantName.LostFocus += new EventHandler(PropsValueChanged);
        }

        # region Properties Changed

        /// <summary>
        /// Most editors from the designer route here. The plant name box is hooked through
        /// LostFocus instead, so a typed name is taken only when focus leaves it. Passing false
        /// keeps picker text changes from overwriting the stored texture.
        /// </summary>
        private void PropsValueChanged(object sender, EventArgs e)
        {
            ValueChanged(false);
        }

        private void FileChanged(object sender, FileChangedEventArgs e)
        {
            ValueChanged(false);
        }

        /// <summary>
        /// Runs on a click of the texture picker. The path is read and compared with
        /// UseRelativePath switched off. The stored texture changes and ValueChanged runs only when
        /// the path differs, and relative display is switched back on afterwards.
        /// </summary>
        private void RelativeTexturePathChanged(object sender, EventArgs e)
        {
            this.pickTexture.UseRelativePath = false;
            if (String.Compare(_Props.Texture, this.pickTexture.Path) != 0)
            {
                _Props.Texture = this.pickTexture.Path;

                ValueChanged();
            }
            this.pickTexture.UseRelativePath = true;
        }
        # endregion

        /// <summary>
        /// Option index i of optAlignmentX maps to entry i of this array, in both UpdateControls
        /// and ValueChanged.
        /// </summary>
        private static readonly GridAlignment[] AlignmentsX = { GridAlignment.LeftToRight, GridAlignment.Center, GridAlignment.RightToLeft };

        /// <summary>
        /// Shows the values of the properties in the controls.
        /// </summary>
        internal void UpdateControls()
        {
            _DisableValueChangedEvent = true;
            this.txtPlantName.Text = _Props.ObjectName;
            // Total width and height are only displayed: ValueChanged never reads them back, and
            // their editors have no change handler.
            this.numWidthTotal.Value = _Props.Width;
            this.numHeightTotal.Value = _Props.Height;
            this.numElementWidth.Value = _Props.ElementWidth;
            this.numElementHeight.Value = _Props.ElementHeight;
            this.numElementDistanceX.Value = _Props.ElementDistanceX;
            this.numElementDistanceY.Value = _Props.ElementDistanceY;
            this.numDistanceLeft.Value = _Props.DistanceLeft;
            this.numDistanceRight.Value = _Props.DistanceRight;
            this.numDistanceTop.Value = _Props.DistanceTop;
            this.numDistanceBottom.Value = _Props.DistanceBottom;
            this.numElementThickness.Value = _Props.ElementDepth;
            this.numDistanceWall.Value = _Props.Offset;
            // An alignment not in AlignmentsX gives IndexOf -1, which is clamped to 0, so the
            // first option is shown.
            this.optAlignmentX.CheckedIndex = Math.Max(0, Array.IndexOf(AlignmentsX, _Props.AlignmentX));
            // Option 1 stands for whole elements only and option 0 for the other layout, matching
            // the read-back in ValueChanged.
            this.optFieldLayout.CheckedIndex = _Props.WholeElementsOnly ? 1 : 0;
            this.chkUseHorizontalProfiles.Checked = _Props.UseHorizontalProfiles;
            this.chkUseVerticalProfiles.Checked = _Props.UseVerticalProfiles;
            this.chkIgnoreOpenings.Checked = _Props.IgnoreOpenings;
            this.chkRebuildGrid.Checked = _Props.RebuildGrid;
            this.catalogFileSelectorProfileH.FileName = _Props.ProfileFileH;
            this.catalogFileSelectorProfileV.FileName = _Props.ProfileFileV;
            this.pickTexture.Path = _Props.Texture;
            _DisableValueChangedEvent = false;
        }

        /// <summary>
        /// Takes the values of the controls into the properties and reports the change.
        /// </summary>
        private void ValueChanged(bool takeTexture = true)
        {
            // Returns while UpdateControls is filling the controls, or when Props has not been
            // assigned yet.
            if (_DisableValueChangedEvent || _Props == null)
            {
                return;
            }
            _Props.ObjectName = this.txtPlantName.Text;
            _Props.ElementDistanceX = this.numElementDistanceX.Value;
            _Props.ElementDistanceY = this.numElementDistanceY.Value;
            _Props.ElementWidth = this.numElementWidth.Value;
            _Props.ElementHeight = this.numElementHeight.Value;
            _Props.DistanceLeft = this.numDistanceLeft.Value;
            _Props.DistanceRight = this.numDistanceRight.Value;
            _Props.DistanceTop = this.numDistanceTop.Value;
            _Props.DistanceBottom = this.numDistanceBottom.Value;
            _Props.ElementDepth = this.numElementThickness.Value;
            _Props.Offset = this.numDistanceWall.Value;
            // CheckedIndex is -1 when no option is checked; clamping to 0 then selects
            // LeftToRight.
            _Props.AlignmentX = AlignmentsX[Math.Max(0, this.optAlignmentX.CheckedIndex)];
            _Props.WholeElementsOnly = this.optFieldLayout.CheckedIndex == 1;
            _Props.UseHorizontalProfiles = this.chkUseHorizontalProfiles.Checked;
            _Props.UseVerticalProfiles = this.chkUseVerticalProfiles.Checked;
            _Props.IgnoreOpenings = this.chkIgnoreOpenings.Checked;
            _Props.RebuildGrid = this.chkRebuildGrid.Checked;
            _Props.ProfileFileH = this.catalogFileSelectorProfileH.FileName;
            _Props.ProfileFileV = this.catalogFileSelectorProfileV.FileName;
            if (takeTexture)
            {
                _Props.Texture = this.pickTexture.Path;
            }
            // The element surface properties are optional; when they are set, their width and
            // height follow the element width and height.
            if (_ElemSurfaceProps != null)
            {
                _ElemSurfaceProps.Width = _Props.ElementWidth;
                _ElemSurfaceProps.Height = _Props.ElementHeight;
            }
            GridDataChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
