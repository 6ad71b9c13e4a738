/*
 * Extends the plane-picking tool so that a pick also reports which document object was hit. After
 * the base tool handles the point, TransferPoint walks the current snap entries and resolves the
 * first snapped 3D object to a document object, climbing scene-graph parents when the node itself
 * is not one. It then finishes with a ChosenPlaneResult that pairs the plane with that object and
 * an empty polygon list. The constructor makes sure the properties list returned by Properties
 * holds at least one entry.
 */
using Cad.CyCore;
using Cad.CyCore.Collections;
using Cad.CyCore.Tools;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.PlugIns.SurfaceEditor.GridElements.Elements;
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Cad.CyVisu.Public;
using PlaneSelection;
using Application = Cad.CyCore.Application;

namespace Cad.PlugIns.SurfaceEditor.GridElements.Tools
{
    public class ToolChoosePlaneAndElement : ToolChoosePlane
    {
        protected List<Guid> parentElements = new List<Guid>();
        BasePropertiesCollList _props;
        public ToolChoosePlaneAndElement(Document doc, BFoil foil, string undoText)
            : base(doc, foil, undoText)
        {
            // Looks up the application-wide properties list for SurfaceGridElement at index 0; an
            // empty list gets one ElementSurfaceProperties entry with OnElement usage, so the list
            // has an entry when Properties returns it.
            _props = Application.BaseProps.FindBasePropertiesList(typeof(SurfaceGridElement), 0);

            if (_props.Count == 0)
            {
                _props.Add(new ElementSurfaceProperties(typeof(SurfaceGridElement), 0, ElementSurfaceProperties.ElementUsage.OnElement, false));
            }
        }

        protected override Result TransferPoint(Vector3 point)
        {
            base.TransferPoint(point);

            SnapInfo snapInfo = SnapInfo;

            BaseObject sourceObject = null;

            // Any snap entry finishes the tool, even when no entry resolves to a document object;
            // sourceObject then stays null.
            if (snapInfo != null && snapInfo.Count > 0)
            {
                for (int i = 0; i < snapInfo.Count; i++)
                {
                    if (snapInfo[i].SnapObject3D != null)
                    {
                        sourceObject = document.FindBaseObjectByGuid(snapInfo[i].SnapObject3D.GUID);

                        // The snapped scene node may have no document object of its own, so its
                        // parents are tried upward until one matches or the root is passed.
                        if (sourceObject == null)
                        {
                            ISceneNode node = snapInfo[i].SnapObject3D.Parent;
                            while (node != null)
                            {
                                sourceObject = document.FindBaseObjectByGuid(node.GUID);

                                if (sourceObject != null)
                                    break;
                                node = node.Parent;
                            }
                        }
                        // The first entry that resolves wins and later snap entries are ignored;
                        // an entry that resolves to nothing lets the loop try the next one.
                        if (sourceObject != null)
                            break;
                    }
                }

                // ResultingObject is cast to Plane; if it holds anything else, the result carries
                // a null plane.
                ResultingObject = new ChosenPlaneResult(ResultingObject as Plane, sourceObject, new Poly3ExList());
                return Result.Finish;
            }

            // Without snap entries, a chosen plane alone still finishes the tool, and the source
            // object is always null on this path.
            if (ChosenPlane != null)
            {
                ResultingObject = new ChosenPlaneResult(ResultingObject as Plane, sourceObject, new Poly3ExList());
                return Result.Finish;
            }

            return Result.Continue;
        }

        public override BasePropertiesCollList Properties
        {
            get
            {
                return _props;
            }
        }
    }

}
