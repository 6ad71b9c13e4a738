/*
 * Polygon tool that draws a planar surface on a plane chosen beforehand and inserts it through
 * SurfaceEditor.InsertSurface. OnDataReceived takes the plane and source object from a
 * ChosenPlaneResult and constrains input to that plane. Finishing by click, by key or through
 * Finish then calls createSurface. That method turns the polygon to face the same way as the
 * reference plane and inserts it, with the source object's GUID as its parent.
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
    public class ToolSurfacePolygon : ToolPolygon
    {
        private BaseObject sourceObject;
        private readonly SurfaceProperties surfaceProperties;

        public ToolSurfacePolygon(Document doc, BFoil foil, string undoText, Cad.CyCore.Cursors.Cursor cursor, Cad.CyCore.Tools.Tool.ExclusiveMode exclusiveMode, Cad.CyCore.Tools.ToolPolygon.PolyType polyType)
            : base(doc, foil, undoText, cursor, exclusiveMode, polyType)
        {
            // Input is not limited to the working plane; the plane constraint pushed in
            // OnDataReceived governs placement instead.
            this.restrictToWorkingPlane = false;
            if (cursor == null)
            {
                base.CreateDefaultCursor(true);
            }
            // Same BaseSurface properties lookup as the plane chooser tools: the first registered
            // entry, or a new default.
            BasePropertiesCollList collection = Cad.CyCore.Application.BaseProps.FindBasePropertiesList(typeof(BaseSurface), 0);
            if (collection.Count == 0)
            {
                this.surfaceProperties = new SurfaceProperties();
            }
            else
            {
                this.surfaceProperties = (SurfaceProperties)collection[0];
            }
            
        }


        public override Tool.Result Finish(bool aborted)
        {
            // The base finish runs first. A finish that is not aborted creates the surface and
            // reports Finished; an aborted one returns the base result.
            Tool.Result result = base.Finish(aborted);
            if (!aborted)
            {
                this.createSurface();
                return Tool.Result.Finished;
            }
            return result;
        }

        protected override Tool.Result TransferPoint(Vector3 point)
        {
            // The surface is created only when the base finishes with two or more points;
            // otherwise the tool keeps running.
            if (base.TransferPoint(point) == Tool.Result.Finished && this.Poly.Points.Count >= 2)
            {
                this.createSurface();
                return Tool.Result.Finished;
            }
            return Tool.Result.Updated;
        }

        public override Tool.Result OnKeyDown(object sender, KeyEventArgs e, IViewMapGeo viewMap)
        {
            Tool.Result result = base.OnKeyDown(sender, e, viewMap);
            if (result == Tool.Result.Finished)
            {
                this.createSurface();
                return Tool.Result.Finished;
            }
            return result;
        }

        public override void OnDataReceived(Tool.Result result)
        {
            // Only a ChosenPlaneResult changes state here; any other result goes straight to the
            // base.
            if (this.resultingObject is ChosenPlaneResult)
            {
                ChosenPlaneResult chosenPlane = this.resultingObject as ChosenPlaneResult;
                // A result without a plane keeps the previous referencePlane and sourceObject, but
                // the constraint below is still rebuilt from referencePlane.
                if (chosenPlane.ReferencePlane != null)
                {
                    this.referencePlane = chosenPlane.ReferencePlane;
                    this.sourceObject = chosenPlane.SourceObject;
                }
                // Clearing first leaves the plane constraint as the only entry on the stack.
                base.ToolConstraintStack.Clear();
                base.ToolConstraintStack.Push(new ToolConstraintSurfacePlane(this.referencePlane, document));
            }

            base.OnDataReceived(result);
        }
        /// <summary>
        /// Builds a plane from the drawn polygon and reverses the polygon when its normal is not
        /// near the reference normal, so the surface faces the same way as the chosen plane. The
        /// polygon goes to InsertSurface as a one-element list, with at most one parent GUID.
        /// </summary>
        private void createSurface()
        {
            //If the polygon is wound in the wrong direction, reverse it
            Plane polyPlane = new Plane(this.Poly);

            if (referencePlane.Normal.NearEqual(polyPlane.Normal) == false)
                this.Poly.Revert();

            List<System.Guid> sourceGuids = new List<System.Guid>();
            if (sourceObject != null)
            {
                sourceGuids.Add(this.sourceObject.ObjectGuid);
            }
            Poly3ExList polyList = new Poly3ExList();
            
            if (this.Poly.Winding != Util.WindingRule.CounterClockwise)
            {
                (new Poly3(this.Poly)).Winding = Util.WindingRule.CounterClockwise;
            }

            polyList.Add(new Poly3Ex(this.Poly));
            SurfaceEditor.InsertSurface(this, polyList, sourceGuids, this.referencePlane);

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
    }
}
