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

        private bool _DisableValueChangedEvent;

        public EventHandler GridDataChanged;

        public SurfaceGridControl()
        {
            InitializeComponent();

            // Initialisieren
            this.catalogFileSelectorProfileH.FileTypeCategory = IOManager.IOCategories[AECCategoryType.MetallRundrohre];
            this.catalogFileSelectorProfileV.FileTypeCategory = IOManager.IOCategories[AECCategoryType.MetallRundrohre];
            // Event handler initialisieren
            this.txtPlantName.LostFocus += new EventHandler(PropsValueChanged);
        }

        # region Properties Changed

        private void PropsValueChanged(object sender, EventArgs e)
        {
            ValueChanged(false);
        }

        private void FileChanged(object sender, FileChangedEventArgs e)
        {
            ValueChanged(false);
        }

        private void RelativeTexturePathChanged(object sender, EventArgs e)
        {
            this.pickTexture.UseRelativePath = false;
            if (String.Compare(_Props.Texture, this.pickTexture.Path) != 0)
            {
                _Props.Texture = this.pickTexture.Path;

                ValueChanged();
                return;
            }
            this.pickTexture.UseRelativePath = true;
        }
        # endregion

        private void ValueChanged()
        {
        }
    }
}
