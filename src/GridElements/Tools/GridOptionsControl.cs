using System;
using System.Windows.Forms;
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;

namespace Cad.PlugIns.SurfaceEditor.GridElements.Tools
{
    /// <summary>
    /// Tool options of the raster element insertion: the grid settings of the element being inserted;
    /// a change lays the grid out anew and rebuilds the preview.
    /// </summary>
    internal class GridOptionsControl : UserControl
    {
        private readonly ToolInsertGridElement _tool;
        private readonly SurfaceGridControl _gridControl = new SurfaceGridControl();

        internal GridOptionsControl(ToolInsertGridElement tool)
        {
            _tool = tool;
            // Throws if the tool's element is not a SurfaceGridElement.
            SurfaceGridElement element = (SurfaceGridElement)tool.GridElement;
            _gridControl.Props = element.ElementProps;
            _gridControl.ElemSurfaceProps = element.ElementSurfaceProps;
            _gridControl.UpdateControls();
            _gridControl.GridDataChanged += OnGridDataChanged;
            _gridControl.Dock = DockStyle.Fill;
            // The panel starts at the grid control's size.
            Size = _gridControl.Size;
            Controls.Add(_gridControl);
        }

        internal SurfaceGridControl GridControl => _gridControl;

        private void OnGridDataChanged(object sender, EventArgs e)
        {
            SurfaceGridElement element = (SurfaceGridElement)_tool.GridElement;
            // On every change, the surface parts are rebuilt first, then the cross grid, then the
            // tool's preview; last, the controls are refreshed from the changed properties.
            element.ElementSurfaceProps.CreateParts(true, null);
            element.ElementProps.BuildCrossGrid();
            _tool.RebuildGrid(true);
            _gridControl.UpdateControls();
        }
    }
}
