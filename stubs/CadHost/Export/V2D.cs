// Stand-in for the CAD system (not the real SDK): 2D views of Cad.CyCore and Cad.CyCore.V2D (2D objects, 2D view managers, the front view with its display items, its map and its control that draws them).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using Cad.CyCore.V2D;
using Cad.CyGUI.Drawing;
using Cad.CyMath;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;
using Cad.CyUtil.Collections;
using Cad.CyVisu.Public;

namespace Cad.CyCore
{
    // Holds the 2D objects that the document's objects insert for a 2D view.
    public partial class ViewMan2D : ViewMan
    {
        private readonly V2DObjectList v2DObjects = new V2DObjectList();

        public ViewMan2D(Document document)
            : base(document)
        {
        }

        // World coordinates → coordinates of the view manager (x, y after Transform).
        public Matrix4 Transform { get; set; } = new Matrix4();

        public V2DRepresentationFlags RepresentationFlags { get; set; }

        public V2DObjectList V2DObjects => v2DObjects;

        public Vector2 WCtoViewManC(Vector3 point)
        {
            return new Vector2(Transform.TransformPoint(point));
        }

        public void InsertV2DObject(BaseObject owner, V2DObject item)
        {
            if (item == null)
            {
                return;
            }
            item.Owner = owner;
            v2DObjects.Add(item);
        }

        public void InsertV2DObjectList(BaseObject owner, V2DObjectList items)
        {
            if (items == null)
            {
                return;
            }
            foreach (V2DObject item in items)
            {
                InsertV2DObject(owner, item);
            }
        }
    }

    // Zoom, screen mapping and drawing of a 2D view: the world's y axis points up on the screen.
    public partial class ViewMap2D
    {
        private Size clientSize;
        private double scale = 1.0;
        private double offsetX;
        private double offsetY;
        private bool zoomAllPending;

        internal event EventHandler ViewChanged;

        // Size of the screen area the view is shown in (kept by the control that shows it).
        public Size ClientSize
        {
            get
            {
                return clientSize;
            }
            set
            {
                clientSize = value;
                if (zoomAllPending)
                {
                    ZoomAll();
                }
            }
        }

        // The box around everything the view shows.
        public virtual BBox2 GetOverallRect()
        {
            return GetV2DObjectsRect() ?? new BBox2();
        }

        // The box around the view manager's 2D objects; null where there are none.
        internal BBox2 GetV2DObjectsRect()
        {
            BBox2 box = null;
            ViewMan2D viewMan = ViewMan as ViewMan2D;
            if (viewMan != null)
            {
                foreach (V2DObject item in viewMan.V2DObjects)
                {
                    box = Union(box, item.GetBBox());
                }
            }
            return box;
        }

        // Scales and moves the view so that everything fits into the screen area.
        public void ZoomAll()
        {
            if (clientSize.Width <= 0 || clientSize.Height <= 0)
            {
                zoomAllPending = true;
                return;
            }
            zoomAllPending = false;
            Fit(GetOverallRect(), clientSize.Width, clientSize.Height, out scale, out offsetX, out offsetY);
            ViewChanged?.Invoke(this, EventArgs.Empty);
        }

        public Vector2 ScreenToWorld(int x, int y)
        {
            return new Vector2((x - offsetX) / scale, (offsetY - y) / scale);
        }

        public virtual void OnMouseDown(object sender, MouseEventArgs e)
        {
        }

        public virtual void UpdateView(ViewUpdateReason reason, object data)
        {
            ViewChanged?.Invoke(this, EventArgs.Empty);
        }

        // A picture of everything the view shows, fitted into width × height pixels.
        public Image GetImage(int width, int height)
        {
            Bitmap bitmap = new Bitmap(Math.Max(1, width), Math.Max(1, height));
            Fit(GetOverallRect(), bitmap.Width, bitmap.Height, out double s, out double ox, out double oy);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                Draw(g, p => new PointF((float)(p.x * s + ox), (float)(oy - p.y * s)));
            }
            return bitmap;
        }

        internal void Paint(Graphics g)
        {
            double s = scale;
            double ox = offsetX;
            double oy = offsetY;
            Draw(g, p => new PointF((float)(p.x * s + ox), (float)(oy - p.y * s)));
        }

        internal virtual void Draw(Graphics g, Func<Vector2, PointF> toScreen)
        {
            ViewMan2D viewMan = ViewMan as ViewMan2D;
            if (viewMan == null)
            {
                return;
            }
            foreach (V2DObject item in viewMan.V2DObjects)
            {
                item.Draw(g, toScreen, false);
            }
        }

        internal static BBox2 Union(BBox2 a, BBox2 b)
        {
            if (a == null)
            {
                return b == null ? null : new BBox2(b.min, b.max);
            }
            if (b == null)
            {
                return a;
            }
            return new BBox2(new Vector2(Math.Min(a.min.x, b.min.x), Math.Min(a.min.y, b.min.y)),
                             new Vector2(Math.Max(a.max.x, b.max.x), Math.Max(a.max.y, b.max.y)));
        }

        private static void Fit(BBox2 box, int width, int height, out double s, out double ox, out double oy)
        {
            const double margin = 10.0;
            double w = Math.Max(1.0, width - 2 * margin);
            double h = Math.Max(1.0, height - 2 * margin);
            double bw = box.Width;
            double bh = box.Height;
            if (bw < 1e-9 && bh < 1e-9)
            {
                s = 1.0;
            }
            else
            {
                s = Math.Min(bw < 1e-9 ? double.MaxValue : w / bw, bh < 1e-9 ? double.MaxValue : h / bh);
            }
            Vector2 center = box.GetCenter();
            ox = width / 2.0 - center.x * s;
            oy = height / 2.0 + center.y * s;
        }
    }
}

namespace Cad.CyCore.V2D
{
    [Flags]
    public enum V2DObjectBehaviorFlags
    {
        None = 0,
        Selectable = 1,
        Visible = 2,
        Snappable = 4
    }

    [Flags]
    public enum V2DRepresentationFlags
    {
        None = 0
    }

    // A 2D object of a view.
    public partial class V2DObject
    {
        protected V2DObject(V2DObjectBehaviorFlags behaviorFlags)
        {
            BehaviorFlags = behaviorFlags;
        }

        public V2DObjectBehaviorFlags BehaviorFlags { get; set; }

        public object Tag { get; set; }

        // The document object that inserted it.
        public BaseObject Owner { get; set; }

        internal virtual BBox2 GetBBox()
        {
            return null;
        }

        internal virtual void Draw(Graphics g, Func<Vector2, PointF> toScreen, bool selected)
        {
        }
    }

    public partial class V2DObjectList : List<V2DObject>
    {
    }

    // A filled polygon (with holes) and its outline.
    public partial class V2DPolygon : V2DObject
    {
        public V2DPolygon(Poly2Ex polygon, HatchFillProperties fillProps, LineProperties lineProps, V2DObjectBehaviorFlags behaviorFlags)
            : base(behaviorFlags)
        {
            Polygon = polygon ?? new Poly2Ex();
            FillProps = fillProps;
            LineProps = lineProps;
        }

        public V2DPolygon(Poly2 polygon, HatchFillProperties fillProps, LineProperties lineProps, V2DObjectBehaviorFlags behaviorFlags)
            : this(polygon == null ? new Poly2Ex() : new Poly2Ex(polygon), fillProps, lineProps, behaviorFlags)
        {
        }

        public Poly2Ex Polygon { get; }

        public HatchFillProperties FillProps { get; set; }

        public LineProperties LineProps { get; set; }

        internal override BBox2 GetBBox()
        {
            BBox2 box = null;
            foreach (Poly2 contour in Polygon.Contours)
            {
                if (contour.Points.Count > 0)
                {
                    box = ViewMap2D.Union(box, contour.GetBBox());
                }
            }
            return box;
        }

        internal override void Draw(Graphics g, Func<Vector2, PointF> toScreen, bool selected)
        {
            if ((BehaviorFlags & V2DObjectBehaviorFlags.Visible) == 0)
            {
                return;
            }
            using (GraphicsPath path = new GraphicsPath(FillMode.Alternate))
            {
                foreach (Poly2 contour in Polygon.Contours)
                {
                    if (contour.Points.Count < 2)
                    {
                        continue;
                    }
                    PointF[] points = contour.Points.ConvertAll(p => toScreen(p)).ToArray();
                    path.StartFigure();
                    path.AddLines(points);
                    if (contour.Closed)
                    {
                        path.CloseFigure();
                    }
                }
                using (Brush brush = FillProps?.CreateBrush())
                {
                    if (brush != null)
                    {
                        g.FillPath(brush, path);
                    }
                }
                Color color = selected ? Color.OrangeRed : (LineProps == null || LineProps.LineColor.IsEmpty ? Color.Black : LineProps.LineColor);
                using (Pen pen = new Pen(color, selected ? 3f : 1f))
                {
                    g.DrawPath(pen, path);
                }
            }
        }
    }

    // The 2D representation of a scene node (not drawn by the stand-in: there is no scene).
    public partial class V2DMeshObject : V2DObject
    {
        public V2DMeshObject(ISceneNode node, Vector3 position, Matrix4 transform, LineProperties lineProps, V2DObjectBehaviorFlags behaviorFlags, V2DRepresentationFlags representationFlags)
            : base(behaviorFlags)
        {
            Node = node;
            Position = position;
            Transform = transform;
            LineProps = lineProps;
            RepresentationFlags = representationFlags;
        }

        public ISceneNode Node { get; }

        public Vector3 Position { get; }

        public Matrix4 Transform { get; }

        public LineProperties LineProps { get; set; }

        public HatchFillProperties FillProps { get; set; }

        public V2DRepresentationFlags RepresentationFlags { get; }
    }

    // An item of a 2D view's display list; Index is its place in that list.
    public partial class DisplayItem
    {
        public int Index { get; set; } = -1;

        public object Tag { get; set; }
    }

    // A 2D object shown in the front view.
    public partial class FrontViewDisplayItem : DisplayItem
    {
        public FrontViewDisplayItem(V2DObject item, bool showFrontLine)
        {
            Item = item;
            ShowFrontLine = showFrontLine;
        }

        public V2DObject Item { get; }

        public bool ShowFrontLine { get; set; }
    }

    // A dimension line of the front view from Start to End.
    public partial class MeasureDisplayItem
    {
        public MeasureDisplayItem(Vector2 start, Vector2 end)
        {
            Start = start;
            End = end;
        }

        public Vector2 Start { get; }

        public Vector2 End { get; }

        public double Length => (End - Start).Length;
    }

    // An object that the front view can show.
    public partial interface IFrontViewRepresentable
    {
        List<FrontViewDisplayItem> GetDisplayList(ViewManFrontView viewMan);

        BBox3 DisplaySize { get; }

        List<MeasureDisplayItem> MeasureDisplayList { get; }

        BaseObject InsertionObject { get; set; }

        string PlaneName { get; }

        BViewFront2D ViewFoil { get; set; }
    }

    // The foil of a front view.
    [Serializable]
    public partial class BViewFront2D
    {
    }

    // Shows a given display list in the front view.
    public partial class DefaultFrontViewObject : BaseObject, IFrontViewRepresentable
    {
        public DefaultFrontViewObject(Document document)
        {
            objectDocument = document;
        }

        public List<FrontViewDisplayItem> DisplayList { get; set; } = new List<FrontViewDisplayItem>();

        public BBox3 DisplaySize { get; set; }

        public List<MeasureDisplayItem> MeasureDisplayList { get; set; } = new List<MeasureDisplayItem>();

        public BaseObject InsertionObject { get; set; }

        public string PlaneName { get; set; }

        public BViewFront2D ViewFoil { get; set; }

        public List<FrontViewDisplayItem> GetDisplayList(ViewManFrontView viewMan)
        {
            return DisplayList ?? new List<FrontViewDisplayItem>();
        }
    }

    public partial class ViewManFrontView : ViewMan2D
    {
        public ViewManFrontView(Document document)
            : base(document)
        {
        }
    }

    // The map of a front view: its display list (with the selected items) and dimension lines.
    public partial class FrontViewMap2D : ViewMap2D
    {
        protected List<FrontViewDisplayItem> displayList = new List<FrontViewDisplayItem>();
        protected List<MeasureDisplayItem> measureList = new List<MeasureDisplayItem>();
        protected List<DisplayItem> selectedSubItems = new List<DisplayItem>();

        public FrontViewMap2D(IView view, ViewMan2D viewMan)
            : base(view, viewMan)
        {
        }

        // Adds the display list and the dimension lines of the object.
        public void Insert(IFrontViewRepresentable item)
        {
            if (item == null)
            {
                return;
            }
            List<FrontViewDisplayItem> items = item.GetDisplayList(ViewMan as ViewManFrontView);
            if (items != null)
            {
                foreach (FrontViewDisplayItem displayItem in items)
                {
                    displayItem.Index = displayList.Count;
                    displayList.Add(displayItem);
                }
            }
            if (item.MeasureDisplayList != null)
            {
                measureList.AddRange(item.MeasureDisplayList);
            }
        }

        public void Clear()
        {
            displayList.Clear();
            measureList.Clear();
            selectedSubItems.Clear();
            (ViewMan as ViewMan2D)?.V2DObjects.Clear();
        }

        public override BBox2 GetOverallRect()
        {
            BBox2 result = GetV2DObjectsRect();
            foreach (FrontViewDisplayItem item in displayList)
            {
                result = Union(result, item.Item?.GetBBox());
            }
            foreach (MeasureDisplayItem measure in measureList)
            {
                result = Union(result, new BBox2(new Vector2(Math.Min(measure.Start.x, measure.End.x), Math.Min(measure.Start.y, measure.End.y)),
                                                 new Vector2(Math.Max(measure.Start.x, measure.End.x), Math.Max(measure.Start.y, measure.End.y))));
            }
            return result ?? new BBox2();
        }

        // A click selects the topmost selectable polygon under the mouse (none where none is hit).
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            Vector2 point = ScreenToWorld(e.X, e.Y);
            selectedSubItems.Clear();
            for (int i = displayList.Count - 1; i >= 0; i--)
            {
                V2DPolygon polygon = displayList[i].Item as V2DPolygon;
                if (polygon != null && (polygon.BehaviorFlags & V2DObjectBehaviorFlags.Selectable) != 0 && polygon.Polygon.IsPointInside(point))
                {
                    selectedSubItems.Add(displayList[i]);
                    break;
                }
            }
            UpdateView(ViewUpdateReason.Redraw, null);
        }

        internal override void Draw(Graphics g, Func<Vector2, PointF> toScreen)
        {
            base.Draw(g, toScreen);
            foreach (FrontViewDisplayItem item in displayList)
            {
                item.Item?.Draw(g, toScreen, selectedSubItems.Contains(item));
            }
            using (Pen pen = new Pen(Color.DimGray))
            using (Font font = new Font(FontFamily.GenericSansSerif, 8f))
            {
                foreach (MeasureDisplayItem measure in measureList)
                {
                    PointF a = toScreen(measure.Start);
                    PointF b = toScreen(measure.End);
                    g.DrawLine(pen, a, b);
                    string text = measure.Length.ToString("0.###", CultureInfo.CurrentCulture);
                    g.DrawString(text, font, Brushes.DimGray, (a.X + b.X) / 2f, (a.Y + b.Y) / 2f);
                }
            }
        }
    }

    // A control that shows objects in a front view: it draws their display items' polygons and dimension lines.
    public partial class FrontViewForm : UserControl
    {
        private ViewMap2D viewMap;

        public FrontViewForm()
        {
            BackColor = Color.White;
            DoubleBuffered = true;
        }

        public string ViewName { get; set; }

        public Document Document { get; set; }

        public BFoil ActiveFoil { get; set; }

        public ViewMap2D ViewMap
        {
            get
            {
                return viewMap;
            }
            set
            {
                if (viewMap != null)
                {
                    viewMap.ViewChanged -= ViewMap_ViewChanged;
                }
                viewMap = value;
                if (viewMap != null)
                {
                    viewMap.ClientSize = ClientSize;
                    viewMap.ViewChanged += ViewMap_ViewChanged;
                }
                Invalidate();
            }
        }

        // Shows the objects (after those shown already); zoomAll fits the view to everything shown.
        public void Insert(BaseList<IFrontViewRepresentable> objects, bool zoomAll = true)
        {
            FrontViewMap2D map = viewMap as FrontViewMap2D;
            if (map == null)
            {
                map = new FrontViewMap2D(null, new ViewManFrontView(Document));
                ViewMap = map;
            }
            if (objects != null)
            {
                foreach (IFrontViewRepresentable item in objects)
                {
                    map.Insert(item);
                }
            }
            if (zoomAll)
            {
                map.ZoomAll();
            }
            Invalidate();
        }

        // Removes everything shown.
        public void ClearView()
        {
            (viewMap as FrontViewMap2D)?.Clear();
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (viewMap != null)
            {
                viewMap.ClientSize = ClientSize;
                viewMap.ZoomAll();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            viewMap?.OnMouseDown(this, e);
            base.OnMouseDown(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (viewMap != null)
            {
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                viewMap.Paint(e.Graphics);
            }
        }

        private void ViewMap_ViewChanged(object sender, EventArgs e)
        {
            Invalidate();
        }
    }
}
