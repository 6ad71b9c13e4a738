// Stand-in for the CAD system (not the real SDK): grids of fields (fields, rows, columns, simple grids) of Cad.CyCore.Grids.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.Surfaces;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;
using Cad.CySolid;
using Cad.CyVisu.Public;

namespace Cad.CyCore
{
    // In Cad.CyCore: the tools that set it import Cad.CyCore but not Cad.CyCore.Grids.
    public enum GridAlignment
    {
        LeftToRight,
        RightToLeft,
        BottomToTop,
        TopToBottom,
        Center
    }
}

namespace Cad.CyCore.Grids
{
    public enum GridOrientation
    {
        Horizontal,
        Vertical
    }

    public enum FieldState
    {
        Active,
        Guideline
    }

    /// <summary>A field of a grid: its size, place (row and column) and state.</summary>
    [Serializable]
    public abstract partial class BaseGridField
    {
        public double Width { get; set; }

        public double Height { get; set; }

        /// <summary>Index of the field's row.</summary>
        public int IndexX { get; set; }

        /// <summary>Index of the field's column.</summary>
        public int IndexY { get; set; }

        public FieldState State { get; set; }
    }

    /// <summary>
    /// A grid field with its surface in the grid's own (local) coordinates: a rectangle of the field's size
    /// around its centre, inside its distances (left/right, bottom/top).
    /// </summary>
    [Serializable]
    public partial class GridField : BaseGridField, ICloneable, ISerializable
    {
        private Vector3 center = new Vector3();
        private double[] distanceX = new double[2];
        private double[] distanceY = new double[2];
        private Poly2Ex mainSurface = new Poly2Ex();
        [NonSerialized]
        private Bitmap fieldTexture;
        [NonSerialized]
        private IGeometryNode visuObject;

        public GridField()
        {
            State = FieldState.Guideline;
        }

        public GridField(double width, double height, Vector3 fieldCenter, double[] distanceX, double[] distanceY, int indexX, int indexY)
        {
            Width = width;
            Height = height;
            IndexX = indexX;
            IndexY = indexY;
            State = FieldState.Guideline;
            center = fieldCenter != null ? new Vector3(fieldCenter) : new Vector3();
            this.distanceX = CopyDistances(distanceX);
            this.distanceY = CopyDistances(distanceY);
            double left = center.x - width / 2.0 + this.distanceX[0];
            double right = center.x + width / 2.0 - this.distanceX[1];
            double bottom = center.y - height / 2.0 + this.distanceY[0];
            double top = center.y + height / 2.0 - this.distanceY[1];
            mainSurface = new Poly2Ex(new BBox2(new Vector2(left, bottom), new Vector2(right, top)).CreatePolygon());
        }

        public GridField(GridField source)
        {
            source.CopyFieldValuesTo(this);
        }

        protected GridField(SerializationInfo info, StreamingContext context)
        {
            Width = info.GetDouble("width");
            Height = info.GetDouble("height");
            IndexX = info.GetInt32("indexX");
            IndexY = info.GetInt32("indexY");
            State = (FieldState)info.GetInt32("state");
            MaterialId = info.GetInt32("materialId");
            center = (Vector3)info.GetValue("center", typeof(Vector3));
            distanceX = (double[])info.GetValue("distanceX", typeof(double[]));
            distanceY = (double[])info.GetValue("distanceY", typeof(double[]));
            mainSurface = (Poly2Ex)info.GetValue("mainSurface", typeof(Poly2Ex));
        }

        private static double[] CopyDistances(double[] distances)
        {
            double[] copy = new double[2];
            if (distances != null)
            {
                for (int i = 0; i < Math.Min(2, distances.Length); i++)
                {
                    copy[i] = distances[i];
                }
            }
            return copy;
        }

        public Vector3 Center => center;

        public double[] DistanceX => distanceX;

        public double[] DistanceY => distanceY;

        public int MaterialId { get; set; }

        /// <summary>The field's surface (local coordinates of the grid).</summary>
        public Poly2Ex MainSurface
        {
            get { return mainSurface; }
            set { mainSurface = value ?? new Poly2Ex(); }
        }

        /// <summary>The surfaces of the field: its main surface.</summary>
        public Poly2ExList Surfaces
        {
            get
            {
                Poly2ExList surfaces = new Poly2ExList();
                if (mainSurface != null && mainSurface.Contours.Count > 0)
                {
                    surfaces.Add(mainSurface);
                }
                return surfaces;
            }
        }

        public Bitmap FieldTexture
        {
            get { return fieldTexture; }
            set { fieldTexture = value; }
        }

        /// <summary>The field's scene node (made on first use, with a material of its own).</summary>
        public IGeometryNode VisuObject
        {
            get
            {
                if (visuObject == null)
                {
                    visuObject = SceneManager.CreateGeometryNode();
                    visuObject.Name = "Field " + IndexX + "." + IndexY;
                    visuObject.Material = SceneManager.CreateBaseMaterial();
                    foreach (Poly2Ex surface in Surfaces)
                    {
                        visuObject.AddPolygon(new Poly3Ex(surface));
                    }
                }
                return visuObject;
            }
            set { visuObject = value; }
        }

        /// <summary>The field's surface extruded by the given vector.</summary>
        public Solid GetSolid(Vector3 extrusion)
        {
            Poly3 bottom = new Poly3(mainSurface[0]);
            bottom.Closed = true;
            Poly3 top = new Poly3(bottom);
            top.Translate(extrusion);
            Solid solid = new Solid();
            solid.PolyBox(bottom, top);
            return solid;
        }

        private void CopyFieldValuesTo(GridField destination)
        {
            destination.Width = Width;
            destination.Height = Height;
            destination.IndexX = IndexX;
            destination.IndexY = IndexY;
            destination.State = State;
            destination.MaterialId = MaterialId;
            destination.center = new Vector3(center);
            destination.distanceX = CopyDistances(distanceX);
            destination.distanceY = CopyDistances(distanceY);
            destination.mainSurface = new Poly2Ex(mainSurface);
            destination.fieldTexture = fieldTexture;
        }

        public virtual void CopyValuesTo(GridField destination)
        {
            if (destination == null)
            {
                throw new ArgumentNullException(nameof(destination));
            }
            if (destination != this)
            {
                CopyFieldValuesTo(destination);
            }
        }

        public virtual void CopyValuesFrom(GridField source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            if (source != this)
            {
                source.CopyValuesTo(this);
            }
        }

        public virtual object Clone()
        {
            return new GridField(this);
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("width", Width);
            info.AddValue("height", Height);
            info.AddValue("indexX", IndexX);
            info.AddValue("indexY", IndexY);
            info.AddValue("state", (int)State);
            info.AddValue("materialId", MaterialId);
            info.AddValue("center", center);
            info.AddValue("distanceX", distanceX);
            info.AddValue("distanceY", distanceY);
            info.AddValue("mainSurface", mainSurface);
        }
    }

    /// <summary>A row or column of grid fields.</summary>
    [Serializable]
    public abstract partial class GridArrayBase : ICloneable, ISerializable
    {
        private List<GridField> gridFields = new List<GridField>();
        [NonSerialized]
        private BConstructionalElement element;

        protected GridArrayBase(GridOrientation orientation)
        {
            Orientation = orientation;
        }

        protected GridArrayBase(GridOrientation orientation, BConstructionalElement element, int spacingIndex, int spacing)
        {
            Orientation = orientation;
            this.element = element;
            SpacingIndex = spacingIndex;
            Spacing = spacing;
        }

        protected GridArrayBase(GridArrayBase source)
        {
            Orientation = source.Orientation;
            Width = source.Width;
            Height = source.Height;
            SpacingIndex = source.SpacingIndex;
            Spacing = source.Spacing;
            element = source.element;
            foreach (GridField field in source.gridFields)
            {
                gridFields.Add((GridField)field.Clone());
            }
        }

        protected GridArrayBase(SerializationInfo info, StreamingContext context)
        {
            Orientation = (GridOrientation)info.GetInt32("orientation");
            Width = info.GetDouble("width");
            Height = info.GetDouble("height");
            SpacingIndex = info.GetInt32("spacingIndex");
            Spacing = info.GetInt32("spacing");
            gridFields = (List<GridField>)info.GetValue("gridFields", typeof(List<GridField>));
        }

        public List<GridField> GridFields => gridFields;

        public GridOrientation Orientation { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public int SpacingIndex { get; set; }

        public int Spacing { get; set; }

        public BConstructionalElement Element
        {
            get { return element; }
            set { element = value; }
        }

        /// <summary>
        /// The borders between the fields along the array: the lower and upper edge of each field of a
        /// horizontal array (row), the left and right edge of each field of a vertical one (column).
        /// </summary>
        public List<Line3> FieldBorders
        {
            get
            {
                List<Line3> lines = new List<Line3>();
                foreach (GridField gridField in gridFields)
                {
                    if (gridField.MainSurface == null || gridField.MainSurface.Contours.Count == 0)
                    {
                        continue;
                    }
                    BBox2 box = gridField.MainSurface.GetBBox();
                    if (Orientation == GridOrientation.Horizontal)
                    {
                        lines.Add(new Line3(new Vector3(box.min.x, box.min.y, 0.0), new Vector3(box.max.x, box.min.y, 0.0)));
                        lines.Add(new Line3(new Vector3(box.min.x, box.max.y, 0.0), new Vector3(box.max.x, box.max.y, 0.0)));
                    }
                    else
                    {
                        lines.Add(new Line3(new Vector3(box.min.x, box.min.y, 0.0), new Vector3(box.min.x, box.max.y, 0.0)));
                        lines.Add(new Line3(new Vector3(box.max.x, box.min.y, 0.0), new Vector3(box.max.x, box.max.y, 0.0)));
                    }
                }
                return lines;
            }
        }

        /// <summary>The outer border of all fields: [0] left, [1] lower, [2] right, [3] upper line.</summary>
        public List<Line3> BorderLines
        {
            get
            {
                List<Vector2> points = gridFields.Where(f => f.MainSurface != null && f.MainSurface.Contours.Count > 0)
                                                 .SelectMany(f => f.MainSurface.Contours.SelectMany(c => c.Points)).ToList();
                BBox2 box = points.Count > 0 ? BBox2.FromPoints(points) : new BBox2();
                return new List<Line3>
                {
                    new Line3(new Vector3(box.min.x, box.min.y, 0.0), new Vector3(box.min.x, box.max.y, 0.0)),
                    new Line3(new Vector3(box.min.x, box.min.y, 0.0), new Vector3(box.max.x, box.min.y, 0.0)),
                    new Line3(new Vector3(box.max.x, box.min.y, 0.0), new Vector3(box.max.x, box.max.y, 0.0)),
                    new Line3(new Vector3(box.min.x, box.max.y, 0.0), new Vector3(box.max.x, box.max.y, 0.0)),
                };
            }
        }

        public abstract object Clone();

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("orientation", (int)Orientation);
            info.AddValue("width", Width);
            info.AddValue("height", Height);
            info.AddValue("spacingIndex", SpacingIndex);
            info.AddValue("spacing", Spacing);
            info.AddValue("gridFields", gridFields);
        }
    }

    [Serializable]
    public partial class GridRowBase : GridArrayBase
    {
        public GridRowBase() : base(GridOrientation.Horizontal)
        {
        }

        public GridRowBase(GridRowBase source) : base(source)
        {
        }

        protected GridRowBase(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override object Clone()
        {
            return new GridRowBase(this);
        }
    }

    [Serializable]
    public partial class GridColumnBase : GridArrayBase
    {
        public GridColumnBase() : base(GridOrientation.Vertical)
        {
        }

        public GridColumnBase(GridOrientation orientation, BConstructionalElement element, int spacingIndex, int spacing)
            : base(orientation, element, spacingIndex, spacing)
        {
        }

        public GridColumnBase(GridColumnBase source) : base(source)
        {
        }

        protected GridColumnBase(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override object Clone()
        {
            return new GridColumnBase(this);
        }
    }

    /// <summary>A grid of rows of fields; the columns are built from the rows.</summary>
    [Serializable]
    public partial class SimpleGrid : ISerializable
    {
        private List<GridRowBase> rows = new List<GridRowBase>();
        private List<GridColumnBase> columns = new List<GridColumnBase>();

        public SimpleGrid()
        {
        }

        public SimpleGrid(SimpleGrid source)
        {
            CopyGrid(source, this);
        }

        protected SimpleGrid(SerializationInfo info, StreamingContext context)
        {
            rows = (List<GridRowBase>)info.GetValue("rows", typeof(List<GridRowBase>));
            columns = (List<GridColumnBase>)info.GetValue("columns", typeof(List<GridColumnBase>));
        }

        public List<GridRowBase> Rows => rows;

        public List<GridColumnBase> Columns => columns;

        /// <summary>The surfaces of all fields.</summary>
        public Poly3ExList Contour
        {
            get
            {
                Poly3ExList contour = new Poly3ExList();
                foreach (GridRowBase row in rows)
                {
                    foreach (GridField gridField in row.GridFields)
                    {
                        if (gridField.MainSurface != null && gridField.MainSurface.Contours.Count > 0)
                        {
                            contour.Add(new Poly3Ex(gridField.MainSurface));
                        }
                    }
                }
                return contour;
            }
        }

        /// <summary>Builds the columns anew from the rows.</summary>
        public void Rebuild()
        {
            columns.Clear();
            BuildColumns();
        }

        protected virtual void BuildColumns()
        {
            for (int row = 0; row < rows.Count; row++)
            {
                for (int column = 0; column < rows[row].GridFields.Count; column++)
                {
                    if (column >= columns.Count)
                    {
                        columns.Add(new GridColumnBase { Width = rows[row].GridFields[column].Width });
                    }
                    columns[column].GridFields.Add(rows[row].GridFields[column]);
                }
            }
        }

        private static void CopyGrid(SimpleGrid source, SimpleGrid destination)
        {
            destination.rows.Clear();
            foreach (GridRowBase row in source.rows)
            {
                destination.rows.Add((GridRowBase)row.Clone());
            }
            destination.Rebuild();
        }

        public virtual void CopyValuesTo(SimpleGrid destination)
        {
            if (destination == null)
            {
                throw new ArgumentNullException(nameof(destination));
            }
            if (destination != this)
            {
                CopyGrid(this, destination);
            }
        }

        public virtual void CopyValuesFrom(SimpleGrid source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            if (source != this)
            {
                source.CopyValuesTo(this);
            }
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("rows", rows);
            info.AddValue("columns", columns);
        }
    }
}
