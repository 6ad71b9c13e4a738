/*
 * Single-point tool that tracks which grid field lies under the cursor and builds a preview solid
 * for it. Each mouse move resets the highlight and casts the view ray through the current point
 * against the outline plane of every grid element. It stores the first hit field's bounding
 * polygon in world coordinates. OnHighlightChanged then replaces the preview slab solid, and
 * PolysByView is cleared so that ModifyCursorOnReplace refills it view by view through
 * UpdatePreview. SelectedPoly sets the highlight from outside and runs the same cache clear and
 * rebuild.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Cad.CyAEC;
using Cad.CyAEC.Elements;
using Cad.CyCore;
using Cad.CyCore.Collections;
using Cad.CyMath;
using Cad.CyCore.Tools;
using Cad.CyAEC.Elements.Wall;
using Cad.CyCore.Grids;
using Cad.CySolid;
using Cad.PlugIns.SurfaceEditor.GridElements.Cursors;
using Cad.CyMath.Geo3D;
using Application = Cad.CyCore.Application;

namespace Cad.PlugIns.SurfaceEditor.GridElements.Tools
{
    /// <summary>
    /// Tool zum Editieren eines Surface- oder Plant-Grids
    /// </summary>
    public class ToolEditGridField : ToolOnePoint
    {
        #region Private Members

        private readonly bool _deleteOrAdd;

        private Poly3 _highlightedField3D;
        private GridField _highlightGridField;
        private BaseGridElement _highlightGridElement;

        private Solid _highlightedSolid;
        /// <summary>
        /// Slab thickness in the element's local z. The field polygon is moved down by this amount
        /// and its copy moved back up, so a field at local z 0 gives a solid from z -0.15 to 0.
        /// </summary>
        private const double CExtrusion = 0.15;

        /// <summary>
        /// Per-view preview cache with one entry for each view that has been asked. It holds the
        /// highlighted polygon for 2D views and null for all others.
        /// </summary>
        private readonly IDictionary<IViewMapGeo, Poly3> _highlightedField3DDict = new Dictionary<IViewMapGeo, Poly3>();
        #endregion

        #region Public Constructors

        public ToolEditGridField(Document doc, BFoil foil, bool deleteOrAdd)
            : base(doc, foil, null, null, Tool.ExclusiveMode.Exclusive)
        {
            _deleteOrAdd = deleteOrAdd;
            restrictToWorkingPlane = false;
            _highlightedField3D = null;

            cursor = new CursorChooseGridField(this);
        }
        #endregion
        #region Public Properties

        internal Poly3 SelectedPoly
        {
            get
            {
                return _highlightedField3D;
            }
            set
            {
                // Assigning the same polygon again skips the cache clear and the solid rebuild.
                if (_highlightedField3D == value)
                    return;
                _highlightedField3D = value;
                // The cache is cleared so every view picks up the new polygon, and then the solid
                // is rebuilt.
                PolysByView.Clear();

                OnHighlightChanged();
            }
        }

        internal Solid GridSolid
        {
            get { return _highlightedSolid; }
        }

        internal Vector3 SolidBasePoint
        {
            get
            {
                // Base point of the preview solid: the polygon centre with its z replaced by the
                // solid's minimum z. The zero vector is returned when either the polygon or the
                // solid is missing.
                if (_highlightedField3D != null && _highlightedSolid != null)
                {
                    var center = _highlightedField3D.GetCenter();
                    var bounds = _highlightedSolid.GetBounds();
                    center.z = bounds.BoxMin.z;
                    return center;
                }

                return Vector3.zeroVector;
            }
        }

        internal IDictionary<IViewMapGeo, Poly3> PolysByView
        {
            get { return _highlightedField3DDict; }
        }

        #endregion

        #region Public Methods

        public override void ModifyCursorOnReplace(IViewMapGeo viewMap)
        {
            // Only views not yet in the cache are filled, because UpdatePreview uses
            // Dictionary.Add, which throws on a key already present.
            if (!_highlightedField3DDict.ContainsKey(viewMap))
            {
                UpdatePreview(viewMap);
            }
        }

        public override void SetStatusbarText()
        {
            Application.StatusbarText = CySolid.ResourceHelper.GetString("strStatusToolChooseGridField");
        }

        #endregion

        #region Private Methods

        private void UpdatePreview(IViewMapGeo viewMap)
        {
            ViewMap2D view2Map = viewMap as ViewMap2D;
            ViewMan2D view2Man = viewMap.ViewMan as ViewMan2D;

            // Both the map and its manager must be 2D types. Other views get a null entry, so they
            // are still marked as handled.
            bool bIs2D = view2Map != null && view2Man != null;

            if (_highlightedField3D != null && bIs2D)
            {
                _highlightedField3DDict.Add(viewMap, _highlightedField3D);
            }
            else
            {
                _highlightedField3DDict.Add(viewMap, null);
            }
        }
        private void OnHighlightChanged()
        {
            // The previous solid is disposed first, so a skipped or failed rebuild leaves no stale
            // preview.
            if (_highlightedSolid != null)
            {
                _highlightedSolid.Dispose();
                _highlightedSolid = null;
            }

            // No solid is built when there is no grid element, which is the case when OnMouseMove
            // falls back to highlighting a whole outline.
            if (_highlightGridElement == null || _highlightedField3D == null || !_highlightedField3D.IsValid)
            {
                return;
            }

            try
            {
                // The z offsets are applied in element-local coordinates, so they follow the
                // element's own z axis; both copies are then transformed back to world
                // coordinates.
                Poly3 poly1 = new Poly3(_highlightedField3D);
                poly1.Transform(_highlightGridElement.Transformation.Matrix.Inverse());
                poly1.Translate(0, 0, -CExtrusion);

                Poly3 poly2 = new Poly3(poly1);
                poly2.Translate(0, 0, CExtrusion);

                poly1.Transform(_highlightGridElement.Transformation.Matrix);
                poly2.Transform(_highlightGridElement.Transformation.Matrix);

                _highlightedSolid = new Solid();
                _highlightedSolid.PolyBox(poly1, poly2, Solid.PolyBoxAutoFaceOrientation.None, 0, 0, 0);
            }
            catch
            {
                // Any exception while building the slab leaves no preview solid.
                _highlightedSolid = null;
            }
        }

        public override Result OnMouseMove(object sender, MouseEventArgs e, IViewMapGeo viewMap)
        {
            // The highlight is recomputed from scratch on every move; with no current point it
            // stays empty.
            _highlightedField3D = null;
            _highlightGridField = null;
            _highlightGridElement = null;

            if (currentPoint != null)
            {
                // Hit testing uses the tool's currentViewMap and currentPoint rather than the
                // viewMap argument.
                ViewMapGeo vMap = currentViewMap as ViewMapGeo;
                if (vMap == null)
                {
                    return base.OnMouseMove(sender, e, viewMap);
                }

                Ray viewRay = vMap.GetViewRay(currentPoint);
                if (viewRay == null)
                {
                    return base.OnMouseMove(sender, e, viewMap);
                }


                // Every grid element is tested in the order returned, and the first match ends the
                // search.
                BaseObjectCollList elements = AECManager.GetEnvironment(Document).GetObjects(ObjectSearchScope.All, null, typeof(BaseGridElement), true);

                for (int i = 0; i < elements.Count; i++)
                {
                    BaseGridElement gridElement = (BaseGridElement)elements[i];
                    // Only the first polygon of the first contour serves as the element's outline
                    // and plane.
                    Poly3 poly = gridElement.Contours[0][0];
                    Plane planeOfElement = poly.GetPolygonPlane();
                    if (planeOfElement == null)
                    {
                        continue;
                    }

                    //Ray trifft Surfae
                    IntersectionResult intresult = planeOfElement.Intersection(viewRay);
                    if (intresult.IsIntersecting && intresult.Intersection3 != null)
                    {
                        // A plane hit outside the outline, or inside it but on no field, moves on
                        // to the next element.
                        if (!poly.IsPointInside(intresult.Intersection3, true, true))
                        {
                            continue;
                        }

                        _highlightGridField = gridElement.GetFieldAtPosition(intresult.Intersection3);
                        if (_highlightGridField == null)
                        {
                            continue;
                        }

                        // The bounding box of the field's main surface becomes the highlight,
                        // converted from element space to world space.
                        _highlightedField3D = new Poly3(_highlightGridField.MainSurface.GetBBox().CreatePolygon());
                        _highlightedField3D.Transform(gridElement.Transformation.Matrix);
                        _highlightGridElement = gridElement;
                        break;
                    }
                    else
                    {
                        //Prüfung ob Punkt in einer Poly3
                        IntersectionResult intresult1 = new Plane(viewRay.direction, planeOfElement.GetPointInPlane()).Intersection(planeOfElement);
                        if (intresult1.IsIntersecting && intresult1.IntersectionLine != null)
                        {
                            Vector3 pointOnLine = intresult1.IntersectionLine.Project(currentPoint);

                            if (pointOnLine != null)
                            {
                                if (poly.IsPointInside(pointOnLine, true, true))
                                {
                                    _highlightedField3D = poly;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // The cache is cleared and the solid rebuilt after every move, whether or not the
            // highlight changed.
            PolysByView.Clear();

            OnHighlightChanged();
            return base.OnMouseMove(sender, e, viewMap);
        }
        #endregion
  
    }
}
