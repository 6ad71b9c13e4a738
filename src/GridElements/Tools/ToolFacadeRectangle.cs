/*
 * Two-point rectangle tool for facades that draws on a chosen plane. OnDataReceived stores the
 * plane and source object from a ChosenPlaneResult and constrains input to that plane. Once the
 * base reports Done with two points, TransferPoint builds a rectangle from the two corners around
 * the plane normal. It then finishes with ResultingWallData holding that shape and the source
 * object's GUID.
 */
using Cad.CyAEC;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.Wall;
using Cad.CyCore;
using Cad.CyCore.Cursors;
using Cad.CyCore.Tools;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.CyVisu.Public;
using System.Windows.Forms;
using Cad.PlugIns.SurfaceEditor.GridElements.Elements;
using System;
using System.Collections.Generic;
using Cad.CyCore.Collections;
using Cad.CyMath.Collections;
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;
using PlaneSelection;
using ResultingWallData = Cad.CyAEC.Elements.Wall.MultiWallPlaneTool.ResultingWallData;
using Application = Cad.CyCore.Application;

namespace Cad.PlugIns.SurfaceEditor.GridElements.Tools
{
    public class ToolFacadeRectangle : ToolRectangle
    {
        #region Variablen
        private Plane _referencePlane;

        private BaseObject sourceObject;
        private readonly ElementSurfaceProperties _props;
        #endregion

        #region Constructors
        /// <summary>
        /// Konstruktor
        /// </summary>
        internal ToolFacadeRectangle(Document doc, BFoil foil, string undoText, CyCore.Cursors.Cursor cursor)
            : base(doc, foil, undoText, cursor, Tool.ExclusiveMode.NonExclusive, 2, ToolRectangle.RectType.Arbitrary)
        {
            restrictToWorkingPlane = false;
            this.cursor = new FacadeRectangleCursor(this);
            BasePropertiesCollList props = Application.BaseProps.FindBasePropertiesList(typeof(SurfaceGridElement), 0);

            if (props.Count == 0)
            {
                // Falls back to a default-constructed property set that is not registered in the
                // application list.
                _props = new ElementSurfaceProperties();
            }
            else
                _props = (ElementSurfaceProperties)props[0];

        }
        #endregion

        #region Properties

        /// <summary>
        /// Die Referenzebene
        /// </summary>
        public Plane ReferencePlane
        {
            get
            {
                // Null until a ChosenPlaneResult carrying a plane has been received.
                return _referencePlane;
            }
        }

        public override BasePropertiesCollList Properties
        {
            get
            {
                return new BasePropertiesCollList() { _props };
            }
        }
        #endregion

        #region Public Methods
        #endregion

        #region Overrides

        protected override Result TransferPoint(Vector3 point)
        {
            Result pointResult = base.TransferPoint(point);
            if (pointResult == Result.Done)
            {
                if (Points.Count >= 2)
                {
                    Poly3Ex data = new Poly3Ex();
                    // Without a reference plane, the Poly3Ex stays without contours, yet the tool
                    // still finishes with it.
                    if (Points != null && Points.Count > 1 && _referencePlane != null)
                    {
                        data.Contours.Add(Poly3.CreateShapeRectangular(Points[0], Points[1], _referencePlane.Normal));
                    }

                    var refIDs = new List<Guid>();
                    if (sourceObject != null)
                    {
                        refIDs.Add(sourceObject.ObjectGuid);
                    }

                    Poly3ExList poly3Excollection = new Poly3ExList();
                    poly3Excollection.Add(new Poly3Ex(data));
                    ResultingObject = new ResultingWallData(poly3Excollection, refIDs, false);
                    return Result.Finish;
                }
            }
            return Result.Continue;
        }

        public override void OnDataReceived(Result result)
        {
            // Only chosen-plane results update the plane. A result without a plane keeps the
            // previous one, while the constraint stack is still rebuilt with it.
            if (resultingObject is ChosenPlaneResult)
            {
                ChosenPlaneResult chosenPlane = resultingObject as ChosenPlaneResult;
                if (chosenPlane.ReferencePlane != null)
                {
                    _referencePlane = chosenPlane.ReferencePlane;
                    sourceObject = chosenPlane.SourceObject;
                }

                ToolConstraintStack.Clear();
                ToolConstraintStack.Push(new ToolConstraintPlane(_referencePlane));
            }
            base.OnDataReceived(result);
        }
        #endregion
    }
}
