/*
 * Lets the user pick one or several planar faces in the model and hands the chosen plane, the
 * model object behind it and any combined outline on to a surface tool. PlaneChooserTool resolves
 * the first snapped scene node to a document object. When the node itself is not one, it walks up
 * the scene parents. It then stores a ChosenPlaneResult as ResultingObject and returns
 * FinishedAndDataPending. ToolChooseMultiPlane gathers faces lying on the same plane as the first
 * one into a dictionary keyed by scene node. Its CollectSelectedArea then merges their triangles,
 * in the plane's own 2D frame, into one outline with cutouts. Depending on updateToolData, that
 * outline either goes straight to SurfaceEditor.InsertSurface or is returned as a
 * ChosenPlaneResult.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Cad.CyAEC.Elements;
using Cad.CyCore;
using Cad.CyCore.Collections;
using Cad.CyCore.Cursors;
using Cad.CyCore.Tools;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;
using Cad.PlugIns.SurfaceEditor;

namespace PlaneSelection
{

    /// <summary>
    /// Special tool used to choose an item with original geometry data and return the data to the new surface tool.
    /// </summary>
    internal class PlaneChooserTool : ToolChoosePlane
    {
        /// <summary>
        /// Guids of the document objects behind the chosen faces; ToolChooseMultiPlane replaces
        /// this list on every CollectSelectedArea call.
        /// </summary>
        protected List<Guid> parentElements;
        /// <summary>
        /// Exposed through Properties, so edits made through the property UI act on this object
        /// itself.
        /// </summary>
        private readonly SurfaceProperties surfaceProperties;

        internal PlaneChooserTool(Document document, BFoil foil, string undoText)
            : base(document, foil, undoText)
        {
            parentElements = new List<Guid>();
            // Looks up the registered properties for BaseSurface and uses entry 0 of the returned
            // list. An empty list falls back to a default SurfaceProperties.
            BasePropertiesCollList baseCollection =  Cad.CyCore.Application.BaseProps.FindBasePropertiesList(typeof(BaseSurface), 0);
            if (baseCollection.Count == 0)
            {
                surfaceProperties = new SurfaceProperties();
            }
            else
            {
                surfaceProperties = (SurfaceProperties) baseCollection[0]; 
            }
        }
 
        protected override Tool.Result TransferPoint(Vector3 point)
        {
            // The base call runs first so that SnapInfo, ChosenPlane and ResultingObject are read
            // only after it has handled this point; its own return value is discarded.
            base.TransferPoint(point);
            SnapInfo snapInfo = SnapInfo;
            BaseObject snappedObject = null;
            if ((snapInfo != null) && snapInfo.Count > 0)
            {
                // Scans the snaps in order and stops at the first one whose 3D scene node resolves
                // to a document object.
                for (int i = 0; i < snapInfo.Count; i++)
                {
                    if (snapInfo[i].SnapObject3D != null)
                    {
                        snappedObject = document.FindBaseObjectByGuid(snapInfo[i].SnapObject3D.GUID) as BaseObject;
                        if (snappedObject == null)
                        {
                            // The node's own GUID matched nothing, so its parents are tried in
                            // turn; if none matches up to the root, snappedObject stays null.
                            for (Cad.CyVisu.Public.ISceneNode parent = snapInfo[i].SnapObject3D.Parent; parent != null; parent = parent.Parent)
                            {
                                snappedObject = document.FindBaseObjectByGuid(parent.GUID) as BaseObject;
                                if (snappedObject != null)
                                {
                                    break;
                                }
                            }
                        }
                        if (snappedObject != null)
                        {
                            break;
                        }
                    }
                }
                // Any non-empty snap list ends the pick, even when no object was resolved. The
                // plane is whatever ResultingObject holds after the base call, and the polygon
                // list is empty because a single pick carries no outline.
                base.ResultingObject = new ChosenPlaneResult(base.ResultingObject as Plane, snappedObject, new Poly3ExList());
                
                // FinishedAndDataPending leaves ResultingObject for the caller; the OnDataReceived
                // handlers of ToolSurfacePolygon and ToolSurfaceRectangle read it as a
                // ChosenPlaneResult.
                return Tool.Result.FinishedAndDataPending;
            }
            else if (base.ChosenPlane != null)
            {
                // With no snaps but a chosen plane, the result carries the plane with a null
                // source object.
                base.ResultingObject = new ChosenPlaneResult(base.ResultingObject as Plane, snappedObject, new Poly3ExList());
                return Tool.Result.FinishedAndDataPending;
            }
            

            // Neither a snap nor a chosen plane: the tool keeps running.
            return Tool.Result.Updated;
        }

        public override BasePropertiesCollList Properties
        {
            get
            {
                // A new list is built on each read, but it always holds the same surfaceProperties
                // instance.
                return new BasePropertiesCollList() 
                 {
                   this.surfaceProperties
                  
                 };
            }
        }

    }


    /// <summary>
    /// Data returned from our special choose plane tool.
    /// </summary>
    internal class ChosenPlaneResult
    {
        private readonly Plane plane;
        private readonly BaseObject sourceObject;
        /// <summary>
        /// Set only by the second constructor; a result made with the first constructor returns
        /// null from ParentElements.
        /// </summary>
        private readonly List<Guid> parentElements;
        private readonly Poly3ExList polygons;

        
        /// <summary>
        /// Single-pick form: ParentElements stays null.
        /// </summary>
        internal ChosenPlaneResult(Plane plane, BaseObject sourceObject, Poly3ExList polygons)
        {
            this.plane = plane;
            this.sourceObject = sourceObject;
            this.polygons = polygons;
        }

        /// <summary>
        /// Multi-pick form used by CollectSelectedArea. Here SourceObject stays null and the
        /// parents are passed as GUIDs instead.
        /// </summary>
        internal ChosenPlaneResult(Plane plane, List<Guid> parentElements, Poly3ExList polygons)
        {
            this.plane = plane;
            this.parentElements = parentElements;
            this.polygons = polygons;
        }

        internal BaseObject SourceObject
        {
            get
            {
                return this.sourceObject;
            }
        }

        internal Plane ReferencePlane
        {
            get
            {
                return this.plane;
            }
        }

        internal Poly3ExList Polygons
        {
            get
            {
                return this.polygons;
            }
        }

        public List<Guid> ParentElements
        {
            get
            {
                return this.parentElements;
            }
        }


    }
    /// <summary>
    /// Special tool used to choose an item with original geometry data and return the data to the new surface tool.
    /// Similar to PlaneChooserTool
    /// </summary>
    internal class ToolChooseMultiPlane : PlaneChooserTool
    {
        /// <summary>
        /// Faces picked so far, keyed by scene node so each face is held once. Each value pairs a
        /// copy of the face's plane with the 3D triangles read from its snap.
        /// </summary>
        private readonly Dictionary<Cad.CyVisu.Public.ISceneNode, KeyValuePair<Plane, Triangle3List>> planeTriangles;

        /// <summary>
        /// Plane of the first face picked. Later snaps count only when their SnapPlane is == to it,
        /// and nothing in this class resets it.
        /// </summary>
        private Plane currentPlane;
        /// <summary>
        /// True: CollectSelectedArea inserts the surface itself and the tool reports Finished.
        /// False: the outline goes back as a ChosenPlaneResult and the tool reports
        /// FinishedAndDataPending.
        /// </summary>
        private bool updateToolData;



        internal ToolChooseMultiPlane(Document document, BFoil foil, string undoText, bool updateToolData)
            : base(document, foil, undoText)
        {
            this.updateToolData = updateToolData;
            this.planeTriangles = new Dictionary<Cad.CyVisu.Public.ISceneNode, KeyValuePair<Plane, Triangle3List>>();
            cursor = new ToolCursors.SnapPlaneCursor(this);
            flags = ToolFlags.NoOpenGLForThisTool;
        }

        protected override Tool.Result TransferPoint(Vector3 point)
        {

            base.TransferPoint(point);

            // ModifierKeys must be exactly Shift, exactly Control or none. A combination such as
            // Shift+Control makes the click do nothing and returns Updated.
            if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Shift || System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control || System.Windows.Forms.Control.ModifierKeys == Keys.None)
            {
                SnapInfo snapInfo = base.SnapInfo;
                for (int i = 0; i < snapInfo.Count; i++)
                {
                    if (snapInfo[i].SnapPlane != null)
                    {

                        // The first snapped plane fixes currentPlane for the whole selection;
                        // snaps on any other plane are skipped below.
                        if (currentPlane == null)
                            currentPlane = snapInfo[i].SnapPlane;
                        
                        //Ignore if is not of the same plane as the first one
                        if (currentPlane == snapInfo [i].SnapPlane)
                        { 
                            // For a face on currentPlane, a new face is added whatever allowed
                            // modifier is held. A face already present is removed only when
                            // Control is held, and kept with Shift or no key. So Control toggles a
                            // face, while Shift only adds.
                            Triangle3List triangles3D = snapInfo[i].GetSnapTriangles3D();

                            //Use a dictionary before adding to the polygonlist, so we don't add multiple times
                            if (planeTriangles.ContainsKey(snapInfo[i].SnapObject3D))
                            {
                                //Remove if we're holding down the "antiModifierKey" while choosing
                                if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
                                    planeTriangles.Remove(snapInfo[i].SnapObject3D);
                            }
                            else
                            {

                                //Add the item if we haven't already gotten this part
                                planeTriangles.Add(snapInfo[i].SnapObject3D, new KeyValuePair<Plane, Triangle3List>(new Plane(snapInfo[i].SnapPlane), triangles3D)); 
                                
                            }
                        }
                    }
                }

                // A click with no modifier closes the selection: its face has just been added, and
                // the outline is built from all gathered faces. Shift and Control clicks leave the
                // tool open so more faces can be gathered.
                if ((System.Windows.Forms.Control.ModifierKeys == Keys.None))
                {
                    CollectSelectedArea();

                    // Without updateToolData the caller still needs ResultingObject, so the data
                    // is left pending; otherwise the surface has already been inserted.
                    if (!this.updateToolData)
                        return Tool.Result.FinishedAndDataPending;

                    return Tool.Result.Finished;                    
                }
                
            }
            // Ignored modifier combinations and Shift or Control clicks keep the tool running.
            return Tool.Result.Updated;

        }

        /// <summary>
        /// Done replays the last cursor point through TransferPoint, which collects the area when
        /// no modifier is held. When updateToolData is false, the tool is then popped with
        /// FinishedAndDataPending so the caller receives the result; when it is true, nothing is
        /// popped here.
        /// </summary>
        public override void Menu_DoneClick(object sender, EventArgs e)
        {
                        
            if (this.planeTriangles != null)
                this.TransferPoint(base.currentPoint);
                        
            base.UpdateAllViews(ViewUpdateReason.EndInput);
            ToolStack toolStack = document.ToolStack;
            if (toolStack != null)
            {
                // Updated only marks the updateToolData case and is never passed to the stack.
                Tool.Result result = this.updateToolData ? Tool.Result.Updated : Tool.Result.FinishedAndDataPending;
                if (result != Tool.Result.Updated)
                {
                    toolStack.Pop(result);
                }
            }
       
        }

        


        /// <summary>
        /// Merges all picked faces into one planar outline. Each face's triangles are moved into
        /// its plane's local frame by the inverse plane matrix, turned into 2D polygons and united
        /// with a Poly2Clipper Or. The merged contours are then lifted back into 3D. Returns at
        /// once when no face was picked, leaving parentElements and ResultingObject unchanged.
        /// </summary>
        private void CollectSelectedArea()
        {
            if (planeTriangles.Count == 0)
                return;

            Matrix4 matrix = new Matrix4();

            //Create a surface with the combined plane
            Poly3Ex poly3Ex = new Poly3Ex();

            //Used for cutouts
            Poly3Ex cutoutPoly = new Poly3Ex();

            // Rebuilt on each call, so repeated collections do not pile up GUIDs.
            this.parentElements = new List<Guid>();

            Poly2Ex poly2Ex = new Poly2Ex();

            foreach (KeyValuePair<Cad.CyVisu.Public.ISceneNode, KeyValuePair<Plane, Triangle3List>> keyValuePair in this.planeTriangles)
            {
                for (int i = 0; i < keyValuePair.Value.Value.Count; i++)
                {
                    Triangle3 triangle = keyValuePair.Value.Value[i];

                    // Recomputed for each triangle from its face's plane. After the loop, matrix
                    // holds the value for the last face visited, and the lifting step below reuses
                    // it.
                    matrix = keyValuePair.Value.Key.CreateInverseMatrix();
                    triangle.Transform(matrix);

                    Poly2Ex trianglePoly = new Poly2Ex(new Poly2(triangle));
                    // Unites the triangle with the running outline; for example, two triangles
                    // sharing an edge merge into a single quadrilateral contour.
                    poly2Ex = Poly2Clipper.Clip(Poly2Clipper.OperationType.Or, trianglePoly, poly2Ex);

                }

                // Tries the node's own GUID as an AECElement first, then any BaseObject among its
                // scene parents. A node with no match adds no GUID.
                BaseObject baseObject = document.FindBaseObjectByGuid(keyValuePair.Key.GUID) as AECElement;
                if (baseObject == null)
                {
                    for (Cad.CyVisu.Public.ISceneNode parent = keyValuePair.Key.Parent; parent != null; parent = parent.Parent)
                    {
                        baseObject = (document.FindBaseObjectByGuid(parent.GUID) as BaseObject);
                        if (baseObject != null)
                        {
                            break;
                        }
                    }
                }
                if (baseObject != null)
                {
                    this.parentElements.Add(baseObject.ObjectGuid);
                }
            }


            // The clipper's contour order decides the roles: index 0 is kept as the outline, and
            // every later contour becomes a cutout.
            for (int j = 0; j < poly2Ex.Contours.Count; j++)
            {
                Poly2 poly2 = poly2Ex.Contours[j];
                Poly3 poly3 = new Poly3();
                foreach (Vector2 vector in poly2.Points)
                {
                    // Points in the plane's local frame lie at z = 0, so the 2D points are lifted
                    // to that height before transforming back.
                    poly3.Points.Add(new Vector3(vector.x, vector.y, 0.0));
                }
                poly3.RemoveUnnecessaryPoints();
                if (j == 0)
                {
                    poly3Ex.Contours.Add(poly3);
                    // matrix.Inverse() undoes the inverse plane matrix and returns the contour to
                    // model coordinates.
                    poly3Ex[poly3Ex.Contours.Count - 1].Transform(matrix.Inverse());
                }
                else
                {
                    poly3.Transform(matrix.Inverse());

                    cutoutPoly.Contours.Add(poly3);

                }
            }

            // Cutouts are appended after the outline, so the outline stays the first contour.
            if(cutoutPoly.Contours.Count > 0)
                poly3Ex.Contours.AddRange(cutoutPoly.Contours);

            
            

            var list = new Poly3ExList();
            list.Add(poly3Ex);

            // Only a positive area produces output; otherwise neither a surface nor
            // ResultingObject is set.
            if (list.Area > 0)
            {
                if(updateToolData)
                    SurfaceEditor.InsertSurface(this, list, this.parentElements, currentPlane);
                else
                    this.ResultingObject = new ChosenPlaneResult(currentPlane, this.parentElements, list);
            }

        }

        public override Tool.Result OnKeyDown(object sender, KeyEventArgs e, IViewMapGeo viewMap)
        {
            Tool.Result result = base.OnKeyDown(sender, e, viewMap);
            // When the base reports Finished, the area is collected only once. Return already runs
            // TransferPoint, which collects the area and returns a finished result when no
            // modifier is held. So CollectSelectedArea runs here only for other keys, or when that
            // transfer returned Updated.
            if (result == Tool.Result.Finished)
            {
                // a plain Return transfers the point, which collects the selected area itself
                if (e.KeyCode != Keys.Return || this.TransferPoint(base.currentPoint) == Tool.Result.Updated)
                {
                    CollectSelectedArea();
                }

                if (!this.updateToolData)
                    return Tool.Result.FinishedAndDataPending;

                return Tool.Result.Finished;
            }
            return result;
        }


        

        /// <summary>
        /// Live dictionary of picked faces, not a copy.
        /// </summary>
        internal Dictionary<Cad.CyVisu.Public.ISceneNode, KeyValuePair<Plane, Triangle3List>> PlaneTriangles
        {
            get
            {
                return this.planeTriangles;
            }
        }

        internal Plane CurrentPlane
        {
            get
            {
                return this.currentPlane;
            }
        }

        public override void SetStatusbarText()
        {
            // Joins the generic plane-choosing prompt with the multi-plane hint from the plug-in's
            // own resources.
            Cad.CyCore.Application.StatusbarText = Cad.CyCore.ResourceHelper.GetString("strStatusToolChoosePlane") + " " + Cad.PlugIns.SurfaceEditor.ResourceHelper.GetString("strStatusToolChooseMultiPlane");
        }

    }

}
