/*
 * Polygon drawing tool for facades that draws on a plane chosen beforehand and passes on wall
 * data. OnDataReceived takes the reference plane and source object from a ChosenPlaneResult and
 * replaces all constraints with one plane constraint. The polygon is completed through
 * TransferPoint, OnKeyDown or a non-aborted Finish. Each of these calls PostProcessPolygon, which
 * aligns the polygon's orientation with the reference plane and stores it, with the source
 * object's GUID, as ResultingWallData in resultingObject.
 */
using Cad.CyAEC;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.Wall;
using Cad.CyCore;
using Cad.CyCore.Cursors;
using Cad.CyCore.Tools;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.CyVisu;
using Cad.CyVisu.Public;
using System.Windows.Forms;
using Cad.PlugIns.SurfaceEditor.GridElements.Elements;
using System;
using Cad.CyCore.Collections;
using System.Collections.Generic;
using Cad.CyMath.Collections;
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;
using PlaneSelection;
using ResultingWallData = Cad.CyAEC.Elements.Wall.MultiWallPlaneTool.ResultingWallData;
using Application = Cad.CyCore.Application;
using static Cad.CyMath.Util;

namespace Cad.PlugIns.SurfaceEditor.GridElements.Tools
{
    public class ToolFacadePolygon : ToolPolygon
    {
        #region Variablen
        private BaseObject sourceObject;
        private readonly ElementSurfaceProperties _props;
        #endregion

        #region Constructors

        public ToolFacadePolygon(Document doc, BFoil foil, string undoText, CyCore.Cursors.Cursor cursor,
            Tool.ExclusiveMode exclusiveMode, ToolPolygon.PolyType polyType)
            : base(doc, foil, undoText, cursor, exclusiveMode, polyType)
        {
            restrictToWorkingPlane = false;
            // Without a supplied cursor, a default one is created.
            if (cursor == null)
            {
                CreateDefaultCursor(true);
            }

            BasePropertiesCollList props = Application.BaseProps.FindBasePropertiesList(typeof(SurfaceGridElement), 0);

            // When no properties are registered, a new ElementSurfaceProperties is used by this
            // tool only, without being added to the application list.
            if (props.Count == 0)
            {
                _props = new ElementSurfaceProperties(typeof(SurfaceGridElement), 0, ElementSurfaceProperties.ElementUsage.OnElement);
            }
            else
                _props = (ElementSurfaceProperties)props[0];

        }
        #endregion

        #region Overrides

        public override Result Finish(bool aborted)
        {
            Result toolResult = base.Finish(aborted);
            // A non-aborted finish always post-processes and reports Done, whatever the base
            // returned; an abort passes the base result through.
            if (!aborted)
            {
                PostProcessPolygon();
                return Result.Done;
            }
            return toolResult;
        }

        protected override Result TransferPoint(Vector3 point)
        {
            Result pointResult = base.TransferPoint(point);
            // Base results other than Done, and Done with fewer than two points, both keep the
            // tool running.
            if (pointResult == Result.Done)
            {
                if (Poly.Points.Count >= 2)
                {
                    PostProcessPolygon();
                    return Result.Finish;
                }
            }
            return Result.Continue;
        }

        public override void OnDataReceived(Result result)
        {
            //Flächenbefehl vorher ausführen um Fläche als Referenzobjekt zu bekommen
            ChosenPlaneResult newObj = resultingObject as ChosenPlaneResult;
            if (newObj != null)
            {
                // A result without a plane keeps the previous referencePlane and source object,
                // but the constraint stack is still reset to that plane.
                if (newObj.ReferencePlane != null)
                {
                    referencePlane = newObj.ReferencePlane;
                    sourceObject = newObj.SourceObject;
                }

                ToolConstraintStack.Clear();
                ToolConstraintStack.Push(new ToolConstraintPlane(referencePlane));
            }
            base.OnDataReceived(result);
        }

        public override Result OnKeyDown(object sender, KeyEventArgs e, IViewMapGeo viewMap)
        {
            Result toolResult = base.OnKeyDown(sender, e, viewMap);
            if (toolResult == Result.Done)
            {
                PostProcessPolygon();
                return Result.Finish;
            }
            return toolResult;
        }
        #endregion

        #region Private Methods

        private void PostProcessPolygon()
        {
            Plane polyPlane = new Plane(Poly);

            // Reverses the point order when the drawn polygon's normal differs from the reference
            // plane's normal, so the output faces the same way as the chosen plane. This requires
            // referencePlane to be set.
            if (!referencePlane.Normal.NearEqual(polyPlane.Normal))
            {
                Poly.Revert();
            }

            Poly3ExList poly3Excollection = new Poly3ExList();
            if (Poly.Winding != WindingRule.NegativeOrientation)
            {
                new Poly3(Poly).Winding = WindingRule.NegativeOrientation;
            }
            poly3Excollection.Add(new Poly3Ex(Poly));

            // The reference list stays empty when no source object was picked.
            List<Guid> referenceGuids = new List<Guid>();
            if (sourceObject != null)
            {
                referenceGuids.Add(sourceObject.ObjectGuid);
            }

            resultingObject = new ResultingWallData(poly3Excollection, referenceGuids, false);
        }
        #endregion
        #region Properties

        public override BasePropertiesCollList Properties
        {
            get
            {
                // Each access returns a new list wrapping the same properties object.
                return new BasePropertiesCollList() { _props };
            }
        }
        #endregion
    }


}
