/*
 * Inserts a surface grid element on polygons handed over from a preceding tool. OnDataReceived
 * accepts either ResultingWallData from the facade tools or a ChosenPlaneResult, and takes the
 * reference plane from the first polygon. It then calls Initialize, which prepares the properties,
 * builds a preview SurfaceGridElement and creates the options control. RebuildGrid refreshes the
 * views and can rebuild the preview, and Properties exposes the preview's properties. OnDeactivate
 * inserts the real grid through SurfaceGridInserter only when the tool finished, and disposes the
 * preview in any case.
 */
using Cad.CyAEC;
using Cad.CyAEC.Elements.Wall;
using Cad.CyCore;
using Cad.CyCore.Cursors;
using Cad.CyCore.Tools;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.CyUtil;
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;
using Cad.PlugIns.SurfaceEditor.GridElements.Elements;
using Cad.PlugIns.SurfaceEditor.Resources;
using System;
using System.Windows.Forms;
using Cad.CyVisu.Public;
using Cad.CyCore.Collections;
using Cad.CyAEC.Elements.Surfaces;
using Cad.CyAEC.Model;
using Cad.CyAEC.Materials;
using Cad.CyMath.Collections;
using SurfaceInsertion;
using PlaneSelection;
using ResultingWallData = Cad.CyAEC.Elements.Wall.MultiWallPlaneTool.ResultingWallData;
using Application = Cad.CyCore.Application;

namespace Cad.PlugIns.SurfaceEditor.GridElements.Tools
{
    public class ToolInsertGridElement : ToolNPoints
    {
        #region Variables

        private Plane _referencePlane;
        private BasePropertiesCollList _props;
        private ChosenPlaneResult _result;


        private SurfaceGridElement _element;

        /// <summary>
        /// Set in OnDataReceived to the inverse of the received ResultingWallData.WithOpenings and
        /// passed to the preview element.
        /// </summary>
        private bool _withOpenings;
        #endregion

        #region Constructor

        public ToolInsertGridElement(Document doc, BFoil foil, string undoText)
            : base(doc, foil, undoText, null, Tool.ExclusiveMode.Exclusive, 1)
        {
            cursor = new InsertGridElementCursor(this);
        }
        #endregion

        #region Overrides

        public override Tool.Result OnKeyDown(object sender, KeyEventArgs e, IViewMapGeo viewMap)
        {
            Result toolResult = base.OnKeyDown(sender, e, viewMap);
            if (toolResult == Result.Done)
            {
                return Result.Done;
            }

            return toolResult;
        }

        #endregion

        #region Properties

        internal Plane GridPlane
        {
            get { return _referencePlane; }
        }

        internal BConstructionalElement GridElement
        {
            get { return _element; }
        }

        /// <summary>
        /// Before Initialize, no preview exists and _props may still be null.
        /// </summary>
        public override BasePropertiesCollList Properties => _element != null ? _element.Properties : _props;

        #endregion

        #region Methods

        public override void SetStatusbarText()
        {
            Application.StatusbarText = ResourceHelper.GetString("strStatusToolChoosePlane") + " " + Strings.strStatusToolChooseMultiPlane;
        }

        /// <summary>
        /// Views are notified of the change before the optional rebuild and redrawn after it.
        /// </summary>
        internal void RebuildGrid(bool rebuildElement)
        {
            UpdateAllViews(ViewUpdateReason.Change);
            if (rebuildElement)
            {
                _element.Rebuild(false);
            }
            UpdateAllViews(ViewUpdateReason.Redraw);
        }

        public void Initialize(string fileName)
        {
            // Reuses the application-wide properties list, adding a SurfaceGridElementProperties
            // entry when it is empty. If either typed entry is then missing, nothing is built.
            _props = Application.BaseProps.FindBasePropertiesList(typeof(SurfaceGridElement), 0);

            if (_props.Count == 0)
            {
                _props.Add(new SurfaceGridElementProperties());
            }
            SurfaceGridElementProperties gridElementSurfaceProperties = _props.GetTypedObject(typeof(SurfaceGridElementProperties)) as SurfaceGridElementProperties;
            ElementSurfaceProperties elementSurfaceProperties = _props.GetTypedObject(typeof(ElementSurfaceProperties)) as ElementSurfaceProperties;

            if (gridElementSurfaceProperties == null || elementSurfaceProperties == null)
                return;

            BEnvironment env = AECManager.GetEnvironment(document);

            gridElementSurfaceProperties.Height = env.CurrentBuilding.CurrentStory.Props.Height;
            // Width is the story height capped at 2: a story of 3.0 gives 2, and one of 1.5 gives
            // 1.5.
            gridElementSurfaceProperties.Width = env.CurrentBuilding.CurrentStory.Props.Height >= 2 ? 2 : env.CurrentBuilding.CurrentStory.Props.Height;
            gridElementSurfaceProperties.AlignmentY = GridAlignment.BottomToTop;
            #region GUID
            gridElementSurfaceProperties.ObjectName = Strings.strGridArea;
            // Finds the largest trailing number among existing grid element names so the new name
            // gets the next one. For names ending in 2 and 5 plus one without a number,
            // maxNameIndex is 5 and the new name ends in 6. Single-word names and non-numeric last
            // words are skipped.
            int maxNameIndex = 0;
            foreach (SurfaceGridElement gridElement in base.Document.FindBaseObjectsByType<SurfaceGridElement>(false, null))
            {
                string[] nameParts = gridElement.ElementProps.ObjectName.Split(' ');

                int nameIndex;

                if (nameParts.Length >= 2 && int.TryParse(nameParts[nameParts.Length - 1], out nameIndex))
                {
                    if (maxNameIndex < nameIndex)
                    {
                        maxNameIndex = nameIndex;
                    }
                }
            }
            gridElementSurfaceProperties.ObjectName += " " + (maxNameIndex + 1).ToString();
            // The plain element surface properties are taken out of the list and added back
            // wrapped in GridElementProperties, after their size has been copied from the grid's
            // element dimensions.
            _props.Remove(elementSurfaceProperties);
            #endregion

            elementSurfaceProperties.Width = gridElementSurfaceProperties.ElementWidth;
            elementSurfaceProperties.Height = gridElementSurfaceProperties.ElementHeight;

            elementSurfaceProperties.CreateParts(true, null);

            GridElementProperties gridElementProps = new GridElementProperties(elementSurfaceProperties);

            // The wrapper gets a cloned material, and its visual material is loaded on that clone.
            gridElementProps.Material = (IAECMaterial)gridElementProps.Material.Clone();
            ((AECMaterial)gridElementProps.Material).LoadVisuMaterial();

            _props.Add(gridElementProps);

            SurfaceGridElement newElement = new SurfaceGridElement(document, _result.Polygons, _props, _result.ParentElements, _referencePlane, SurfaceType.Plane, false, _withOpenings);

            _element = newElement;

            newElement.ElementSurfaceProps.CreateParts(true, null);

            // After construction, the parts are recreated, the cross grid is built and the element
            // is rebuilt; RebuildGrid(false) then only refreshes the views.
            newElement.ElementProps.BuildCrossGrid();

            newElement.Rebuild(true);

            _element = newElement;

            cursor = new InsertGridElementCursor(this);

            RebuildGrid(false);

            optionsControl = new GridOptionsControl(this);
        }

        public override void OnDataReceived(Result result)
        {
            if (ResultingObject is ResultingWallData)
            {
                ResultingWallData data = (ResultingWallData)ResultingObject;
                // An empty polygon list returns before any result is set, so the tool neither
                // builds a preview nor finishes.
                if (data.Polys.Count == 0)
                {
                    return;
                }
                _withOpenings = !data.WithOpenings;
                // Wall data is turned into a ChosenPlaneResult, using the plane of the first
                // polygon and the wall GUIDs as parent elements.
                _result = new ChosenPlaneResult(data.Polys[0].GetPolygonPlane(), data.WallGuids, data.Polys);
            }
            else
            {
                _result = ResultingObject as ChosenPlaneResult;
            }

            // Only a result with at least one polygon starts the preview and is passed on to the
            // base tool.
            if (_result != null && _result.Polygons != null && _result.Polygons.Count > 0)
            {
                _referencePlane = _result.Polygons[0].GetPolygonPlane();

                Initialize("");

                base.OnDataReceived(result);
            }

            // Receiving no object at all aborts the tool.
            if (ResultingObject == null)
            {
                Finish(true);
            }
        }

        public override void OnDeactivate(Result result)
        {
            base.OnDeactivate(result);
            // The grid is inserted only on a finished run that has a result; on any other outcome,
            // only the preview is removed.
            if (result == Result.Finished && _result != null)
                SurfaceGridInserter.InsertSurfaceGrid(this, _result.Polygons, _result.ParentElements, _referencePlane, SurfaceType.Plane);

            if (_element != null)
            {
                _element.Dispose();
                _element = null;

                base.Document.UpdateAllViews(ViewUpdateReason.Change);
            }
        }

        /// <summary>
        /// Mouse moves are not passed to the base tool.
        /// </summary>
        public override CyCore.Tools.Tool.Result OnMouseMove(object sender, MouseEventArgs e, IViewMapGeo viewMap)
        {
            return Result.Continue;
        }

        #endregion

    }
}
