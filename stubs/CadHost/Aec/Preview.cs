// Stand-in for the CAD system (not the real SDK): the 3D preview control, a plain control holding its scene (no rendering).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Cad.CyVisu.Public;

namespace Cad.Preview
{
    public enum AntialiasMode
    {
        None,
        Standard,
        High
    }

    /// <summary>The objects shown in a preview.</summary>
    public partial class PreviewScene
    {
        private readonly List<ISceneNode> objects = new List<ISceneNode>();

        public IList<ISceneNode> Objects => objects;

        public void AddObject(ISceneNode node)
        {
            if (node != null && !objects.Contains(node))
            {
                objects.Add(node);
            }
        }
    }

    public partial class CadPreview : UserControl
    {
        private readonly PreviewScene scene = new PreviewScene();

        public PreviewScene Scene => scene;

        public ISceneNode CurrentObject { get; set; }

        /// <summary>Fits the view to the scene's objects (no rendering here: the control is redrawn).</summary>
        public void ShowAll()
        {
            Invalidate();
        }

        public bool AllowCadTransfer { get; set; }
        public Color BackgroundBottomColor { get; set; }
        public Color BackgroundColor { get; set; }
        public Color BackgroundHighColor { get; set; }
        public Color BackgroundLowColor { get; set; }
        public BackgroundMode BackgroundMode { get; set; }
        public Color BackgroundTopColor { get; set; }
        public string BackpicURL { get; set; }
        public DisplayMode DisplayMode { get; set; }
        public bool DrawSnapGhost { get; set; }
        public Color FixedLineColor { get; set; }
        public bool FixedLines { get; set; }
        public bool InternalLightsOn { get; set; }
        public string MaterialBasePath { get; set; }
        public double MeasurementFactor { get; set; }
        public string MeasurementLabel { get; set; }
        public bool MeasurementsVisible { get; set; }
        public bool MenuEnabled { get; set; }
        public string ObjectBasePath { get; set; }
        public bool ObjectsLightsOn { get; set; }
        public string ObjectURL { get; set; }
        public bool Ortho { get; set; }
        public bool PhiPsiLocked { get; set; }
        public double PickRadius { get; set; }
        public AntialiasMode RayAntialias { get; set; }
        public bool ShowFaceNormals { get; set; }
        public bool ShowVertexNormals { get; set; }
        public bool SnapEditing { get; set; }
        public bool SnapEnabled { get; set; }
        public Color SnapPointColor { get; set; }
        public Color SnapPointHighlightColor { get; set; }
        public int SnapPointRadius { get; set; }
        public bool SnapPointsVisible { get; set; }
        public double SnapPointTransparency { get; set; }
        public double SnapRadius { get; set; }
        public SnapFlags SnapsOn { get; set; }
        public string TextureBasePath { get; set; }
        public bool UIEnabled { get; set; }
        public bool ViewLocked { get; set; }
        public double Zoom { get; set; }
    }
}
