/*
 * Holds the grid settings of a raster surface element and turns them into its rows, columns and
 * fields. The inherited Width and Height act as the column and row pitch, and the element size is
 * that pitch less the gap. Values are saved through GetObjectData and read back by the
 * deserializing constructor with matching keys. Copies go through CloneValuesTo from both the copy
 * constructor and CopyValuesTo. UpdateGridLayout maps the owner's contour into its own plane,
 * splits the bounding box with DivideLength once across and once up, and builds column elements,
 * row elements and fields from the parts.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Cad.CyAEC;
using Cad.CyAEC.Elements.Surfaces;
using Cad.CyCore;
using Cad.CyCore.Collections;
using Cad.CyCore.Grids;
using Cad.CyGUI.Base;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.PlugIns.SurfaceEditor.GridElements.Elements;

namespace Cad.PlugIns.SurfaceEditor.GridElements.Grid
{
    /// <summary>
    /// Grid settings of a raster element: the drawn area is divided into rows and columns of
    /// elements of the given size and distance, inside the borders, aligned as set.
    /// </summary>
    [Serializable]
    public class SurfaceGridElementProperties : BaseSurfaceProperties
    {
        #region Private Variables

        private double _elementDepth = 0.05;
        private double _elementDistanceX;
        private double _elementDistanceY;
        private double _distanceLeft;
        private double _distanceRight;
        private double _distanceTop;
        private double _distanceBottom;
        private GridAlignment _alignmentX = GridAlignment.LeftToRight;
        private GridAlignment _alignmentY = GridAlignment.BottomToTop;
        private bool _wholeElementsOnly;
        private string _profileFileH = "RailH40.profile";
        private string _profileFileV = "RailV60.profile";
        private bool _useHorizontalProfiles = true;
        private bool _useVerticalProfiles = true;
        private string _texture = string.Empty;
        private bool _ignoreOpenings;
        private bool _rebuildGrid = true;

        #endregion

        #region Constructors

        internal SurfaceGridElementProperties()
            : this(typeof(SurfaceGridElement), 0)
        { }

        /// <summary>
        /// The default material is looked up in AECManager.MaterialDatabase here, so that database
        /// must be available before any instance is made; the parameterless constructor also passes
        /// through here.
        /// </summary>
        internal SurfaceGridElementProperties(Type elementType, int textAlignInitValue)
            : base(elementType, textAlignInitValue, AECManager.MaterialDatabase.GetDefaultMaterialName("aecMatGridCommon"), false)
        { }

        /// <summary>
        /// The base constructor copies the inherited values; CloneValuesTo then copies each field
        /// declared in this class, the same step CopyValuesTo uses.
        /// </summary>
        internal SurfaceGridElementProperties(SurfaceGridElementProperties source)
            : base(source)
        {
            source.CloneValuesTo(this);
        }

        /// <summary>
        /// Reads back every key GetObjectData writes, so the names must stay in step.
        /// SerializationInfo throws SerializationException for a missing key. The alignments come
        /// back from stored int values, so renumbering GridAlignment changes the meaning of saved
        /// data.
        /// </summary>
        public SurfaceGridElementProperties(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _elementDepth = info.GetDouble("elementDepth");
            _elementDistanceX = info.GetDouble("elementDistanceX");
            _elementDistanceY = info.GetDouble("elementDistanceY");
            _distanceLeft = info.GetDouble("distanceLeft");
            _distanceRight = info.GetDouble("distanceRight");
            _distanceTop = info.GetDouble("distanceTop");
            _distanceBottom = info.GetDouble("distanceBottom");
            _alignmentX = (GridAlignment)info.GetInt32("alignmentX");
            _alignmentY = (GridAlignment)info.GetInt32("alignmentY");
            _wholeElementsOnly = info.GetBoolean("wholeElementsOnly");
            _profileFileH = info.GetString("profileFileH");
            _profileFileV = info.GetString("profileFileV");
            _useHorizontalProfiles = info.GetBoolean("useHorizontalProfiles");
            _useVerticalProfiles = info.GetBoolean("useVerticalProfiles");
            _texture = info.GetString("texture");
            _ignoreOpenings = info.GetBoolean("ignoreOpenings");
            _rebuildGrid = info.GetBoolean("rebuildGrid");
        }

        #endregion

        #region Properties

        /// <summary>
        /// Width of an element: the width of a column (Width) less the distance between the elements.
        /// </summary>
        public double ElementWidth { get { return Width - _elementDistanceX; } set { Width = value + _elementDistanceX; } }

        /// <summary>
        /// Height of an element: the height of a row (Height) less the distance between the elements.
        /// </summary>
        public double ElementHeight { get { return Height - _elementDistanceY; } set { Height = value + _elementDistanceY; } }

        public double ElementDepth { get { return _elementDepth; } set { _elementDepth = value; } }

        /// <summary>
        /// Changing the distance keeps the inherited Width and so changes ElementWidth. With Width
        /// 1.0 and distance 0.1 the element is 0.9; with distance 0.2 it becomes 0.8.
        /// </summary>
        public double ElementDistanceX { get { return _elementDistanceX; } set { _elementDistanceX = value; } }

        public double ElementDistanceY { get { return _elementDistanceY; } set { _elementDistanceY = value; } }

        public double DistanceLeft { get { return _distanceLeft; } set { _distanceLeft = value; } }

        public double DistanceRight { get { return _distanceRight; } set { _distanceRight = value; } }

        public double DistanceTop { get { return _distanceTop; } set { _distanceTop = value; } }

        public double DistanceBottom { get { return _distanceBottom; } set { _distanceBottom = value; } }

        public GridAlignment AlignmentX { get { return _alignmentX; } set { _alignmentX = value; } }

        public GridAlignment AlignmentY { get { return _alignmentY; } set { _alignmentY = value; } }

        /// <summary>
        /// Only whole elements are placed; otherwise the remainder gets a smaller field.
        /// </summary>
        public bool WholeElementsOnly { get { return _wholeElementsOnly; } set { _wholeElementsOnly = value; } }

        public string ProfileFileH { get { return _profileFileH; } set { _profileFileH = value; } }

        public string ProfileFileV { get { return _profileFileV; } set { _profileFileV = value; } }

        public bool UseHorizontalProfiles { get { return _useHorizontalProfiles; } set { _useHorizontalProfiles = value; } }

        public bool UseVerticalProfiles { get { return _useVerticalProfiles; } set { _useVerticalProfiles = value; } }

        public string Texture { get { return _texture; } set { _texture = value; } }

        public bool IgnoreOpenings { get { return _ignoreOpenings; } set { _ignoreOpenings = value; } }

        public bool RebuildGrid { get { return _rebuildGrid; } set { _rebuildGrid = value; } }

        #endregion

        #region IDialogData-Members

        /// <summary>
        /// A null destination throws, copying onto itself does nothing, and a destination of
        /// another type throws. Otherwise the base values are copied first, then this class's own
        /// fields.
        /// </summary>
        public override void CopyValuesTo(CyDialogData destination)
        {
            if (destination == null)
                throw new CyUtil.BaseArgumentNullException("destination");
            if (destination == this)
                return;
            SurfaceGridElementProperties properties = destination as SurfaceGridElementProperties;
            if (properties == null)
                throw new CyUtil.BaseArgumentException("Parameter has not type 'SurfaceGridElementProperties'.", "destination");
            base.CopyValuesTo(properties);
            CloneValuesTo(properties);
        }

        /// <summary>
        /// Any field added to this class needs a line here and in both GetObjectData and the
        /// deserializing constructor, or it is lost on clone, copy or save.
        /// </summary>
        private void CloneValuesTo(SurfaceGridElementProperties destination)
        {
            destination._elementDepth = _elementDepth;
            destination._elementDistanceX = _elementDistanceX;
            destination._elementDistanceY = _elementDistanceY;
            destination._distanceLeft = _distanceLeft;
            destination._distanceRight = _distanceRight;
            destination._distanceTop = _distanceTop;
            destination._distanceBottom = _distanceBottom;
            destination._alignmentX = _alignmentX;
            destination._alignmentY = _alignmentY;
            destination._wholeElementsOnly = _wholeElementsOnly;
            destination._profileFileH = _profileFileH;
            destination._profileFileV = _profileFileV;
            destination._useHorizontalProfiles = _useHorizontalProfiles;
            destination._useVerticalProfiles = _useVerticalProfiles;
            destination._texture = _texture;
            destination._ignoreOpenings = _ignoreOpenings;
            destination._rebuildGrid = _rebuildGrid;
        }

        /// <summary>
        /// Goes through the copy constructor, so the clone carries both the base values and this
        /// class's values.
        /// </summary>
        public override object Clone()
        {
            return new SurfaceGridElementProperties(this);
        }

        /// <summary>
        /// Writes the base values first, then each own field under the key the deserializing
        /// constructor reads.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("elementDepth", _elementDepth);
            info.AddValue("elementDistanceX", _elementDistanceX);
            info.AddValue("elementDistanceY", _elementDistanceY);
            info.AddValue("distanceLeft", _distanceLeft);
            info.AddValue("distanceRight", _distanceRight);
            info.AddValue("distanceTop", _distanceTop);
            info.AddValue("distanceBottom", _distanceBottom);
            info.AddValue("alignmentX", (int)_alignmentX);
            info.AddValue("alignmentY", (int)_alignmentY);
            info.AddValue("wholeElementsOnly", _wholeElementsOnly);
            info.AddValue("profileFileH", _profileFileH);
            info.AddValue("profileFileV", _profileFileV);
            info.AddValue("useHorizontalProfiles", _useHorizontalProfiles);
            info.AddValue("useVerticalProfiles", _useVerticalProfiles);
            info.AddValue("texture", _texture);
            info.AddValue("ignoreOpenings", _ignoreOpenings);
            info.AddValue("rebuildGrid", _rebuildGrid);
        }

        #endregion

        #region Grid layout

        /// <summary>
        /// Divides a length into element positions: start and length of each element along the axis,
        /// inside the borders, aligned as given. A remainder that holds no whole element becomes a
        /// smaller element unless only whole elements are placed.
        /// </summary>
        internal static List<double[]> DivideLength(double length, double borderStart, double borderEnd, double element,
                                                    double distance, GridAlignment alignment, bool wholeElementsOnly)
        {
            // Each entry is {start, length}, measured from the beginning of the whole length,
            // borderStart included.
            List<double[]> parts = new List<double[]>();
            double usable = length - borderStart - borderEnd;
            // No usable space or no element size gives an empty list, so no columns or rows are
            // made along that axis.
            if (element <= 0.0 || usable <= 0.0)
                return parts;
            // Whole elements: n elements and n-1 gaps fit when n <= (usable + distance) / (element
            // + distance), and the tiny addition keeps an exact fit from rounding down. Example:
            // length 5.5, borders 0.5 each, element 0.9 and distance 0.1 give usable 4.5 and
            // floor(4.6 / 1.0) = 4.
            int count = (int)Math.Floor((usable + distance) / (element + distance) + 1E-09);
            double used = count * element + Math.Max(count - 1, 0) * distance;
            // Space left after the whole elements and one more gap: in the example 4.5 - 3.9 - 0.1
            // = 0.5. With count 0 (usable 0.5, element 0.9) no gap is taken, and the remainder is
            // the whole 0.5.
            double remainder = usable - used - (count > 0 ? distance : 0.0);
            // Remainders of 1E-05 or less are dropped, which also drops tiny negative values from
            // rounding. With whole elements only there is no remainder field, so an axis with
            // count 0 then yields an empty list.
            bool remainderField = !wholeElementsOnly && remainder > 1E-05;
            if (remainderField)
                used = usable;
            double start = borderStart;
            // Right-to-left and top-to-bottom push the run against the end border, Center splits
            // the free space evenly, and any other value starts at borderStart. Example with whole
            // elements only and usable 4.5: used is 3.9, so Center starts at 0.5 + 0.3 = 0.8.
            if (alignment == GridAlignment.RightToLeft || alignment == GridAlignment.TopToBottom)
                start = length - borderEnd - used;
            else if (alignment == GridAlignment.Center)
                start = borderStart + (usable - used) / 2.0;
            // In the end-aligned cases the smaller field comes first, so whole elements stay
            // against the end border. In the example it lies at 0.5 with length 0.5, and the
            // elements follow at 1.1, 2.1, 3.1 and 4.1, ending at 5.0 = 5.5 - 0.5.
            bool remainderFirst = remainderField && (alignment == GridAlignment.RightToLeft || alignment == GridAlignment.TopToBottom);
            if (remainderFirst)
            {
                parts.Add(new double[] { start, remainder });
                start += remainder + distance;
            }
            for (int i = 0; i < count; i++)
            {
                parts.Add(new double[] { start, element });
                start += element + distance;
            }
            // Otherwise the remainder closes the run: left-to-right places elements at 0.5, 1.5,
            // 2.5 and 3.5 and the remainder at 4.5, again ending at 5.0.
            if (remainderField && !remainderFirst)
                parts.Add(new double[] { start, remainder });
            return parts;
        }

        /// <summary>
        /// Creates the rows, columns and fields of the owning raster element over its contour.
        /// </summary>
        internal void BuildCrossGrid()
        {
            // Passing true means existing rows do not prevent the rebuild.
            UpdateGridLayout(true);
        }

        /// <summary>
        /// Lays the grid out anew over the element's contour: one row element per row, one column element
        /// per column and one field per row and column.
        /// </summary>
        internal void UpdateGridLayout(bool createFields)
        {
            SurfaceGridElement element = Parent as SurfaceGridElement;
            // Without a raster parent or a contour nothing changes. With createFields false the
            // layout is made only when the element has no rows yet, so existing rows and their
            // fields are kept.
            if (element == null || element.Contours.Count == 0 || (!createFields && element.Rows.Count > 0))
                return;
            // Only the first contour is used; a copy of it is mapped by the inverse of the
            // element's transformation, so Width (x) and Depth (y) of the box are measured in the
            // element's own plane.
            Matrix4 toPlane = element.Transformation.Matrix.Inverse();
            Poly3Ex local = new Poly3Ex(element.Contours[0]);
            local.Transform(toPlane);
            BBox3 box = local.GetBBox();
            List<double[]> columns = DivideLength(box.Width, _distanceLeft, _distanceRight, ElementWidth, _elementDistanceX, _alignmentX, _wholeElementsOnly);
            // Column offsets count from box.min.x with DistanceLeft as the start border; row
            // offsets count from box.min.y with DistanceBottom as the start border.
            List<double[]> rows = DivideLength(box.Depth, _distanceBottom, _distanceTop, ElementHeight, _elementDistanceY, _alignmentY, _wholeElementsOnly);
            GridElementProperties fieldProps = element.ElementSurfaceProps as GridElementProperties;
            // The old rows and columns are dropped here, before the new ones are added.
            element.Rows.Clear();
            element.Columns.Clear();
            double[] noDistance = new double[] { 0.0, 0.0 };
            // Columns are built before the rows because the field loop below adds each field to
            // element.Columns[j]. Each column and row element gets its own copy of the field
            // properties.
            for (int j = 0; j < columns.Count; j++)
            {
                GridColumnBase column = new ElementColumn(GridOrientation.Vertical, j, columns.Count);
                column.Width = columns[j][1];
                SurfaceGridColumnElement columnElement = new SurfaceGridColumnElement(element.Document,
                    new BasePropertiesCollList { new SurfaceGridColumnElementProperties(), fieldProps.CreateCopy() },
                    GridOrientation.Vertical, column);
                columnElement.Parent = element;
                element.Columns.Add(columnElement);
            }
            for (int i = 0; i < rows.Count; i++)
            {
                GridRowBase row = new ElementRow();
                for (int j = 0; j < columns.Count; j++)
                {
                    // Field centre in plane coordinates is box minimum + part start + half the
                    // part length. For example, box.min.x 2 and column {0.5, 0.9} give x 2.95; z
                    // is the bottom of the box.
                    Vector3 center = new Vector3(box.min.x + columns[j][0] + columns[j][1] / 2.0,
                                                 box.min.y + rows[i][0] + rows[i][1] / 2.0, box.min.z);
                    SurfaceGridElementField field = new SurfaceGridElementField(fieldProps, columns[j][1], rows[i][1],
                                                                                center, noDistance, noDistance, i, j);
                    row.GridFields.Add(field);
                    // The same field object is held by its row and by its column, so there are
                    // rows × columns fields in all.
                    element.Columns[j].Column.GridFields.Add(field);
                }
                SurfaceGridRowElement rowElement = new SurfaceGridRowElement(element.Document,
                    new BasePropertiesCollList { new FacadeRowElementProperties(), fieldProps.CreateCopy() },
                    GridOrientation.Horizontal, row);
                rowElement.Parent = element;
                element.Rows.Add(rowElement);
            }
        }

        #endregion
    }
}
