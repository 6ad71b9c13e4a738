/*
 * Rectangle tool that draws a surface on a plane chosen beforehand. OnDataReceived stores the
 * plane and source object from a ChosenPlaneResult and constrains input to that plane. Once two
 * corner points are placed, TransferPoint builds a rectangle from them about the plane normal and
 * inserts it through SurfaceEditor.InsertSurface.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Cad.CyCore;
using Cad.CyCore.Collections;
using Cad.CyCore.Cursors;
using Cad.CyCore.Graphics3D;
using Cad.CyCore.Settings;
using Cad.CyCore.Tools;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo3D;
using PlaneSelection;

namespace Cad.PlugIns.SurfaceEditor.Tools
{
    public class ToolSurfaceRectangle : ToolRectangle
    {
        private Plane surfacePlane;
        private BaseObject sourceObject;
        private SurfaceProperties surfaceProperties;

        public ToolSurfaceRectangle(Document doc, BFoil foil, string undoText, Cad.CyCore.Cursors.Cursor cursor)
            : base(doc, foil, undoText, cursor, Tool.ExclusiveMode.Exclusive, 2, RectType.None)
        {
            this.restrictToWorkingPlane = false;
            // The cursor argument only reaches the base constructor; it is replaced here by
            // SurfaceRectangleCursor.
            base.cursor = new ToolCursors.SurfaceRectangleCursor(this);
            BasePropertiesCollList collection =  Cad.CyCore.Application.BaseProps.FindBasePropertiesList(typeof(BaseSurface), 0);
            if (collection.Count == 0)
            {
                this.surfaceProperties = new SurfaceProperties();
            }
            else
            {
                this.surfaceProperties = (SurfaceProperties)collection[0];
            }
        }

        /// <summary>
        /// Null until OnDataReceived stores a chosen plane.
        /// </summary>
        public Plane ReferencePlane
        {
            get
            {
                return this.surfacePlane;
            }
        }

        public override BasePropertiesCollList Properties
        {
            get
            {
                 return new BasePropertiesCollList() 
                 {
                  this.surfaceProperties                  
                 };
            }
        }

        protected override Tool.Result TransferPoint(Vector3 point)
        {
            // The insert runs only when the base finishes with at least two corner points.
            if (base.TransferPoint(point).Equals(Tool.Result.Finished) && base.Points.Count >= 2)
            {
                Poly3Ex rectangle = new Poly3Ex();
                // The contour is added only when there are two points and a plane; without a
                // plane, the Poly3Ex passed on has no contours.
                if (((this.Points != null) && (this.Points.Count > 1)) && (this.surfacePlane != null))
                {
                    rectangle.Contours.Add(Poly3.CreateShapeRectangular(this.Points[0], this.Points[1], this.surfacePlane.Normal));
                }
                // The source object's GUID, when known, is passed as the only parent.
                var baseIDs = new List<System.Guid>();
                if (this.sourceObject != null)
                {
                    baseIDs.Add(this.sourceObject.ObjectGuid);
                }
                Poly3ExList polyList = new Poly3ExList();
                polyList.Add(new Poly3Ex(rectangle));
                SurfaceEditor.InsertSurface(this, polyList, baseIDs, this.surfacePlane);
                return Tool.Result.Finished;
            }
            return Tool.Result.Updated;
        }

        public override void OnDataReceived(Tool.Result result)
        {
            if (base.ResultingObject is ChosenPlaneResult)
            {
                ChosenPlaneResult chosenPlane = base.ResultingObject as ChosenPlaneResult;
                // A result without a plane keeps the previous surfacePlane and sourceObject, but
                // the constraint below is still rebuilt from surfacePlane.
                if (chosenPlane.ReferencePlane != null)
                {
                    this.surfacePlane = chosenPlane.ReferencePlane;
                    this.sourceObject = chosenPlane.SourceObject;
                }
                base.ToolConstraintStack.Clear();
                // Clearing first leaves the plane constraint as the only entry on the stack.
                base.ToolConstraintStack.Push(new ToolConstraintSurfacePlane(this.surfacePlane, document));
            }
            base.OnDataReceived(result);
        }
    }
}
